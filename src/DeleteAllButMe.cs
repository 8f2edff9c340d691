/*
 * Hides the map player while this object is active: on enable, the first MLPMapPlayer found has
 * its whole game object deactivated, and nothing happens if none is found.
 */
using UnityEngine;

public class DeleteAllButMe : MonoBehaviour
{

    public void OnEnable()
    {
        MLPMapPlayer mapPlayer = FindObjectOfType<MLPMapPlayer>();
        if(mapPlayer != null)
        {
            mapPlayer.gameObject.SetActive(false);
        }
    }
}
