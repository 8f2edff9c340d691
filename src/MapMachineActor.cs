/*
 * Spawns particle effects under a pivot on each StartEvent, keeping at most MaxActiveParticles
 * copies. Below the cap a new copy is instantiated; at the cap, the oldest copy is turned off and
 * on again and moved to the end of the list. Each event resets a countdown of
 * TimeToDestroyParticles seconds, and when Update sees it run out, every copy is destroyed and the
 * list is emptied.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapMachineActor : MonoBehaviour
{
    public GameObject ParticlesToShow;
    public Transform ParticlesPivot;

    public float TimeToDestroyParticles = 5;
    protected float currenTimeToDestroy;

    public float MaxActiveParticles = 10;
    protected List<GameObject> particles;
    protected bool isEnabled;

    public void StartEvent()
    {
        if (ParticlesToShow != null && ParticlesPivot != null)
        {
            if (particles == null)
            {
                particles = new List<GameObject>();
            }

            // With MaxActiveParticles at 10, events 1 to 10 create copies and event 11 reuses the
            // first copy.
            if (particles.Count < MaxActiveParticles)
            {
                GameObject go = Instantiate(ParticlesToShow) as GameObject;
                go.transform.parent = ParticlesPivot;
                go.transform.localPosition = Vector3.zero;
                go.SetActive(true);
                particles.Add(go);
            }
            else
            {
                // Reuses the oldest copy as the newest instead of creating another object.
                GameObject first = particles[0];
                first.SetActive(false);
                particles.RemoveAt(0);
                particles.Add(first);
                first.SetActive(true);
            }

            // Every event restarts the full countdown, so copies live until TimeToDestroyParticles
            // seconds after the last event.
            currenTimeToDestroy = TimeToDestroyParticles;

            isEnabled = true;
        }
    }

    void Update()
    {
        if (isEnabled)
        {
            // The countdown runs on frame time; destruction happens on the first frame where it is
            // at or below zero.
            if (currenTimeToDestroy > 0)
            {
                currenTimeToDestroy -= Time.deltaTime;
            }
            else
            {
                DestroyParticles();
            }
        }
    }

    protected void DestroyParticles()
    {
        if (particles != null && particles.Count > 0)
        {
            foreach (GameObject g in particles)
            {
                Destroy(g);
            }

            // Clearing the list lets the next StartEvent start again from zero copies.
            particles.Clear();

            isEnabled = false;
        }
    }
}
