using UnityEngine;

/// <summary>
/// Takes a particle effect out of its parent, at its place, so the effect lives on when its parent
/// (a tile) is destroyed.
/// </summary>
public class UnparentParticle : MonoBehaviour
{
	void Start()
	{
		transform.parent = null;
	}
}
