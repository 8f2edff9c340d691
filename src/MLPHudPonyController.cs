using UnityEngine;


/// <summary>
/// This Script spawns the HUD pony bust, either the default one or the one of a power up
/// </summary>
public class MLPHudPonyController : MonoBehaviour 
{
	/// <summary>
	/// Spawned when Init receives no power-up.
	/// </summary>
	public MLPHudPony DefaultPony;
	/// <summary>
	/// The current pony - no matter the source
	/// </summary>
	public MLPHudPony CurrentPony;

	/// <summary>
	/// The current power up identifier.
	/// </summary>
	public string CurrentPowerUpID;

	private MLPHudPony[] ShieldsPonys;
	
	/// <summary>
	/// The head.
	/// </summary>
	private GameObject head;

	void Start (){
	}

	/// <summary>
	/// Inits the pony bust depending on the provided power up. If none is sent will use the default pony
	/// </summary>
	/// <param name="powerUp">Power up.</param>
	public void Init(MLPRechargeablePowerUp powerUp = null){
		// The bust is created only once; later Init calls do nothing while head exists, even with
		// a different power-up.
		if(head == null){
			if(powerUp == null && DefaultPony != null)
				head = Instantiate(DefaultPony.gameObject) as GameObject;
			else
				head = Instantiate(powerUp.HudPony.gameObject) as GameObject;
		
			if(head != null){
				// Parent first, then zero the local position, so the bust sits exactly on this
				// transform.
				head.transform.parent = transform;
				head.transform.localPosition = Vector3.zero;
			}
		}
	}
}
