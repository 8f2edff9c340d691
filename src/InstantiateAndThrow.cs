/*
 * Spawns a prefab loaded from Resources at this object's position plus positionOffset and copies
 * this object's scale onto it. If the spawned object has a Rigidbody2D, it is pushed with a random
 * force between minForce and maxForce on each axis. Each throw also activates the optional
 * particle object for one second, after which it is destroyed or deactivated. The loaded prefab is
 * cached after the first successful load.
 */
using UnityEngine;
using System.Collections.Generic;

public class InstantiateAndThrow : MonoBehaviour
{

	/// <summary>
	/// 
	/// It instantiate and object and add to it a force in X and Y. 
	/// 
	/// </summary>
	public string pathToInstantiate;
	/// <summary>
	/// Cache filled by GetPrefab on its first successful load.
	/// </summary>
	private GameObject prefabInstantiated;
	public Vector3 positionOffset;
	
	private List<GameObject> gameObjectInstantiated = new List<GameObject>(); 

    public GameObject ParticlesToShow;
    public bool DestroyParticlesOnFinish;
	
	public void Throw(){
		GameObject bull = (GameObject) Instantiate(this.GetPrefab(),transform.position + positionOffset, new Quaternion(0,0,0,0));
		gameObjectInstantiated.Add(bull);
		bull.transform.localScale = transform.localScale;
		Rigidbody2D rigibody2D = bull.GetComponent<Rigidbody2D>();
		if(rigibody2D != null){
			// Index 0 is x and 1 is y; with the defaults, each axis gets a value between 1 and
			// 200.
			rigibody2D.AddForce(new Vector2(Random.Range(minForce[0], maxForce[0]), Random.Range(minForce[1], maxForce[1])));
		}

        ReparentParticlesAndShow();
	}

	/// <summary>
	/// Fires objects when called by an external script 
	/// </summary>
	public void fire(){
		Throw();
	}
	
	public Vector2 maxForce = Vector2.one * 200;
	public Vector2 minForce = Vector2.one * 1;



    public void ReparentParticlesAndShow()
    {

        if (ParticlesToShow != null)
        {
            ParticlesToShow.SetActive(true);
            // Several throws within one second queue several DestroyParticles calls. With
            // DestroyParticlesOnFinish set, the first call destroys the object and later calls see
            // null and do nothing.
            Invoke("DestroyParticles", 1f);
        }
    }

    protected void DestroyParticles()
    {
        if (ParticlesToShow != null)
        {
            if (DestroyParticlesOnFinish)
            {
                Destroy(ParticlesToShow);
            }
            else
            {
                ParticlesToShow.SetActive(false);
            }
        }
    }

    public GameObject GetPrefab()
    {
		if(prefabInstantiated == null)
		{
			// Resources.Load returns null for a missing path, and because the cache stays null,
			// loading is retried on the next call.
			prefabInstantiated = (GameObject)Resources.Load(pathToInstantiate);
		}

		return prefabInstantiated;

    }
}
