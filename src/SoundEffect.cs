using UnityEngine;

/// <summary>
/// A sound registered in the SoundManager under an id (the clip name by default).
/// It gets its own AudioSource when registered.
/// </summary>
public class SoundEffect
{
	public string id;
	public AudioClip audioClip;
	public bool loop;

	/// <summary>
	/// Played as music (muted with the music) rather than as a sound effect.
	/// </summary>
	public bool isMusic;

	protected AudioSource source;

	public SoundEffect(AudioClip audioClip) : this(audioClip, (audioClip != null) ? audioClip.name : null)
	{
	}

	public SoundEffect(AudioClip audioClip, string id)
	{
		this.audioClip = audioClip;
		this.id = id;
	}

	public virtual bool IsPlaying
	{
		get
		{
			return source != null && source.isPlaying;
		}
	}

	/// <summary>
	/// Gives the sound its AudioSource on the owner object.
	/// </summary>
	public virtual void Attach(GameObject owner)
	{
		if (source == null)
		{
			source = owner.AddComponent<AudioSource>();
		}
		source.clip = audioClip;
	}

	public virtual void Play()
	{
		if (source != null)
		{
			source.loop = loop;
			source.Play();
		}
	}

	public virtual void Stop()
	{
		if (source != null)
		{
			source.Stop();
		}
	}

	public virtual void SetMute(bool mute)
	{
		if (source != null)
		{
			source.mute = mute;
		}
	}

	public virtual void SetVolume(float volume)
	{
		if (source != null)
		{
			source.volume = volume;
		}
	}
}
