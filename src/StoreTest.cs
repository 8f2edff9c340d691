/*
 * Store test screen: Start initialises MLPStoreManager, and OnGUI draws one button that logs each
 * in-app item's iOS store id and another that buys a fixed product id.
 */
using UnityEngine;
using Prime31;

public class StoreTest : MonoBehaviourGUI
{

	void Start(){
		Singleton<MLPStoreManager>.Instance.Init(true);
	}

	private void OnGUI()
	{
		beginColumn();

		if( GUILayout.Button( "Get InApp products local" ) )
		{
			var  items = Singleton<MLPStoreManager>.Instance.GetInAppItems();

			foreach (var item in items) {
				Debug.Log("-> " + item.IOSStoreId);
			}
		}

		if( GUILayout.Button( "Purchase Product " ) )
		{
			Singleton<MLPStoreManager>.Instance.BuyItem("Coins_Pack_01");
		}

		endColumn();
	}

}
