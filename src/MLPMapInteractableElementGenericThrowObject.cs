/*
 * Spawns a Resources prefab as a child of this element on each tap and pushes it with a random
 * force. Spawned objects that carry a DestroyStoryObject are tracked in a static dictionary keyed
 * by the clone's name. Because the dictionary is shared by all instances, elements throwing the
 * same prefab share one cap. Once a list already holds more than maxThrowObjectInScene entries,
 * the oldest one is destroyed before the new one is added. Enabling any instance empties all lists
 * without destroying the objects in them.
 */
using UnityEngine;
using System.Collections.Generic;

public class MLPMapInteractableElementGenericThrowObject : MLPMapInteractableElementGeneric
{
    public string pathToInstantiate;
    private GameObject prefabInstantiated;
    public Vector3 positionOffset;
    public Vector2 maxForce = Vector2.one * 200;
    public Vector2 minForce = Vector2.one * 1;
    public Vector3 localScale = Vector3.one;
    public int maxThrowObjectInScene = 25;

    /// <summary>
    /// The key is the instantiated object's name, which Unity forms from the prefab name with
    /// "(Clone)" appended.
    /// </summary>
    private static Dictionary<string, List<DestroyStoryObject>> gameObjectCreated = new Dictionary<string, List<DestroyStoryObject>>();
    
    public void OnEnable()
    {
        gameObjectCreated.Clear();
    }
    public void Throw()
    {
        GameObject objectCreated = (GameObject)Instantiate(this.GetPrefab(), transform.position + positionOffset, new Quaternion(0, 0, 0, 0));

        if (objectCreated != null)
        {
            // Parenting happens before localScale is set, so the scale is relative to this
            // element.
            objectCreated.transform.parent = this.transform;

            List<DestroyStoryObject> toDestroy = null;

            string objectCreatedName = objectCreated.name;

            if (gameObjectCreated.ContainsKey(objectCreatedName))
            {

                toDestroy = gameObjectCreated[objectCreatedName];
            }
            else
            {
                toDestroy = new List<DestroyStoryObject>();
                gameObjectCreated.Add(objectCreated.name, toDestroy);
            }
            


            // The check runs before adding, so a list settles at cap plus one. With a cap of 25,
            // the 27th throw finds 26 entries and removes the first. A cap of zero or less turns
            // removal off.
            if (toDestroy.Count > maxThrowObjectInScene && maxThrowObjectInScene > 0)
            {
                DestroyStoryObject first = toDestroy[0];
                // An entry may already have been destroyed elsewhere; Destroy is then skipped, but
                // the entry is still removed.
                if (first != null)
                {
                    Destroy(first.gameObject);
                }

                toDestroy.RemoveAt(0);
            }

            // Objects without a DestroyStoryObject are never tracked, so they do not count toward
            // the cap.
            DestroyStoryObject destroyStoryObject = objectCreated.GetComponent<DestroyStoryObject>();

            if (destroyStoryObject != null)
            {
                toDestroy.Add(destroyStoryObject);
            }

            
        }


        
        objectCreated.transform.localScale = localScale;        

        Rigidbody2D rigidbody2s = objectCreated.GetComponent<Rigidbody2D>();
        if (rigidbody2s != null)
        {
            rigidbody2s.AddForce(new Vector2(Random.Range(minForce[0], maxForce[0]), Random.Range(minForce[1], maxForce[1])));
        }
    }

    public override void ExecuteAction( TapGesture gesture)
    {
        Debug.Log("MLPMapInteractableElementGenericThrowObject ExecuteAction");
        this.Throw();       
    }  

    public GameObject GetPrefab()
    {
        if (prefabInstantiated == null)
        {
            // A missing path leaves the cache null, so loading is retried on each throw.
            prefabInstantiated = (GameObject)Resources.Load(pathToInstantiate);
        }

        return prefabInstantiated;

    }
}
