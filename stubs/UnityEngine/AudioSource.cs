// Stand-in for Unity's engine (UnityEngine): plays sounds silently; it only keeps time of what plays.
namespace UnityEngine
{
	/// <summary>A clip plays for its length (a blank clip lasts no time); a looping one until Stop. One-shots play alongside.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool mute;

		private bool playing;
		private float playStart;
		private float oneShotsEnd;

		public bool isPlaying
		{
			get
			{
				if (playing && !loop && (clip == null || Time.time - playStart >= clip.length))
				{
					playing = false;
				}
				return playing || Time.time < oneShotsEnd;
			}
		}

		public void Play()
		{
			playing = true;
			playStart = Time.time;
		}

		public void Stop()
		{
			playing = false;
			oneShotsEnd = 0f;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null)
			{
				oneShotsEnd = Mathf.Max(oneShotsEnd, Time.time + clip.length);
			}
		}
	}
}
