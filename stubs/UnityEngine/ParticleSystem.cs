// Stand-in for Unity's engine (UnityEngine): a particle emitter with no particles; it only keeps time of when it plays.
namespace UnityEngine
{
	/// <summary>
	/// It plays from when it is made if playOnAwake, else from Play; a looping system plays until Stop,
	/// another one for its duration. It is alive while it plays and for a particle's lifetime after that.
	/// </summary>
	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		public bool loop = true;
		public float duration = 5f;
		public float startLifetime = 5f;

		private bool started;
		private bool playing;
		private bool emitted;
		private float playStart;
		private float stopTime;

		public ParticleSystem()
		{
			playStart = Time.time;
		}

		private bool Playing()
		{
			if (!started)
			{
				started = true;
				playing = playOnAwake;
				emitted = playOnAwake;
			}
			if (playing && !loop && Time.time - playStart >= duration)
			{
				playing = false;
				stopTime = playStart + duration;
			}
			return playing;
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			started = true;
			playing = true;
			emitted = true;
			playStart = Time.time;
			if (withChildren)
			{
				foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
				{
					if (child != this)
					{
						child.Play(false);
					}
				}
			}
		}

		public void Stop()
		{
			if (Playing())
			{
				playing = false;
				stopTime = Time.time;
			}
		}

		public bool IsAlive()
		{
			return Playing() || (emitted && Time.time - stopTime < startLifetime);
		}
	}
}
