/*
 * At Start, moves this particle system's renderer to the "foreground" sorting layer and gives it
 * the inspector's sorting order.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticlesSortingOrder : MonoBehaviour
{
    public int sortingOrder = 2;

    void Start()
    {
        var p = GetComponent<ParticleSystem>();

        if (p != null)
        {
            p.GetComponent<Renderer>().sortingLayerName = "foreground";
            p.GetComponent<Renderer>().sortingOrder = sortingOrder;
        }
    }
}
