using UnityEngine;

/// <summary>
/// Stops a particle effect and deactivates its object once its last particles are gone.
/// </summary>
public class DisableParticleAfterAlive : MonoBehaviour
{
	protected ParticleSystem particles;
	protected bool deactivating;

	void Awake()
	{
		particles = GetComponent<ParticleSystem>();
	}

	/// <summary>
	/// Stops emitting; the object is deactivated when no particle is alive.
	/// </summary>
	public void Deactivate()
	{
		if (particles != null)
		{
			particles.Stop();
		}
		deactivating = true;
	}

	void Update()
	{
		if (deactivating && (particles == null || !particles.IsAlive()))
		{
			deactivating = false;
			gameObject.SetActive(false);
		}
	}
}
