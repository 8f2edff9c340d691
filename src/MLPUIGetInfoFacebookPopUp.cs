/*
 * Popup that initializes on enable and asks the social manager for the Facebook player when
 * ChargeGameFromFB runs.
 */
using UnityEngine;

public class MLPUIGetInfoFacebookPopUp : MLPUIManager {

	// Use this for initialization
	protected override void OnEnable () {
		base.OnEnable ();
		Init();
	}
	
   public void ChargeGameFromFB(){
    Singleton<MLPSocialManager>.Instance.GetPlayer(MLPSocialNetwork.Facebook);
   }
	

}
