/*
 * At Start, applies the inspector's sorting order and sorting layer ID to this object's renderer,
 * and does nothing if it has no renderer.
 */
using UnityEngine;


public class MeshSortingOrder : MonoBehaviour
{
    public int SortLayer;                //by default it has SortLayer to 0, for BG
    public int SortingLayerID = SortingLayer.GetLayerValueFromName("Default");

    void Start( ) {
        Renderer triggerMeshRenderer = gameObject.GetComponent<Renderer>( );

        if (triggerMeshRenderer != null) {
            triggerMeshRenderer.sortingOrder = SortLayer;
            triggerMeshRenderer.sortingLayerID = SortingLayerID;
        }
    }
}
