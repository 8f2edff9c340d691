using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sound effects and music. Sounds are registered under an id; one music
/// plays at a time, and stopping a temporary music brings the main music back.
/// Music and sound effects are muted as the player's settings say.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	/// <summary>
	/// Raised when sound effects are enabled or disabled.
	/// </summary>
	public static event Action<bool> OnSoundEffectsEnabledChanged;

	protected Dictionary<string, SoundEffect> sounds = new Dictionary<string, SoundEffect>();
	protected AudioSource effectsSource;
	protected SoundEffect currentMusic;
	protected SoundEffect mainMusic;

	protected bool settingsLoaded;
	protected bool musicEnabled = true;
	protected bool soundEffectsEnabled = true;

	protected SoundManager()
	{
	}

	#region Properties

	public bool MusicEnabled
	{
		get
		{
			LoadSettings();
			return musicEnabled;
		}
	}

	public bool SoundEffectsEnabled
	{
		get
		{
			LoadSettings();
			return soundEffectsEnabled;
		}
	}

	/// <summary>
	/// The sound registered under that id, or null.
	/// </summary>
	public SoundEffect this[string id]
	{
		get
		{
			SoundEffect sound = null;
			if (id != null)
			{
				sounds.TryGetValue(id, out sound);
			}
			return sound;
		}
	}

	#endregion

	#region Sound effects

	/// <summary>
	/// Registers a sound under its id.
	/// </summary>
	/// <param name="sound">The sound.</param>
	/// <param name="replace">Replace a sound already registered under that id.</param>
	public void RegisterSound(SoundEffect sound, bool replace)
	{
		if (sound == null || sound.id == null)
		{
			return;
		}

		SoundEffect registered = this[sound.id];
		if (registered != null)
		{
			if (!replace || registered == sound)
			{
				return;
			}
			registered.Stop();
		}

		sound.Attach(gameObject);
		sound.SetMute(sound.isMusic ? !MusicEnabled : !SoundEffectsEnabled);
		sounds[sound.id] = sound;
	}

	public void Play(AudioClip clip)
	{
		PlayOneShot(clip, 1f);
	}

	public void PlayOneShot(AudioClip clip, float volume)
	{
		if (clip != null && SoundEffectsEnabled)
		{
			GetEffectsSource().PlayOneShot(clip, volume);
		}
	}

	/// <summary>
	/// Plays the sound registered under that id.
	/// </summary>
	public void Play(string id)
	{
		SoundEffect sound = this[id];
		if (sound != null)
		{
			sound.SetVolume(1f);
			sound.Play();
		}
		else
		{
			Debug.LogWarning("[SoundManager] No sound registered as " + id);
		}
	}

	public void Stop(string id)
	{
		SoundEffect sound = this[id];
		if (sound != null)
		{
			sound.Stop();
		}
	}

	#endregion

	#region Music

	/// <summary>
	/// Plays the sound registered under that id as the music, fading out the music playing.
	/// </summary>
	/// <param name="id">Id of a registered sound.</param>
	/// <param name="isMainMusic">The music to come back to when a temporary music stops.</param>
	/// <param name="fadeInTime">Seconds to fade the new music in.</param>
	/// <param name="fadeOutTime">Seconds to fade the music playing out.</param>
	public void PlayMusic(string id, bool isMainMusic, float fadeInTime, float fadeOutTime)
	{
		SoundEffect music = this[id];
		if (music == null)
		{
			Debug.LogWarning("[SoundManager] No music registered as " + id);
			return;
		}

		if (isMainMusic)
		{
			mainMusic = music;
		}

		if (currentMusic == music && music.IsPlaying)
		{
			return;
		}

		if (currentMusic != null)
		{
			StartCoroutine(Fade(currentMusic, 1f, 0f, fadeOutTime, true));
		}

		currentMusic = music;
		music.isMusic = true;
		music.SetMute(!MusicEnabled);
		music.SetVolume(0f);
		music.Play();
		StartCoroutine(Fade(music, 0f, 1f, fadeInTime, false));
	}

	/// <summary>
	/// Fades the music playing out; a temporary music gives way to the main music.
	/// </summary>
	public void StopMusic(float fadeOutTime)
	{
		SoundEffect stopped = currentMusic;
		currentMusic = null;
		if (stopped != null)
		{
			StartCoroutine(Fade(stopped, 1f, 0f, fadeOutTime, true));
		}

		if (mainMusic != null && stopped != mainMusic)
		{
			PlayMusic(mainMusic.id, true, fadeOutTime, 0f);
		}
	}

	protected IEnumerator Fade(SoundEffect sound, float from, float to, float time, bool stopAtEnd)
	{
		float elapsed = 0f;
		while (elapsed < time)
		{
			sound.SetVolume(Mathf.Lerp(from, to, elapsed / time));
			yield return null;
			elapsed += Time.deltaTime;
		}
		sound.SetVolume(to);

		if (stopAtEnd && sound != currentMusic)
		{
			sound.Stop();
		}
	}

	#endregion

	#region Volume

	public void SetVolumeEnabledForMusic(bool isEnabled)
	{
		settingsLoaded = true;
		musicEnabled = isEnabled;
		UpdateMute();
	}

	public void SetVolumeEnabledForSoundEffects(bool isEnabled)
	{
		settingsLoaded = true;
		soundEffectsEnabled = isEnabled;
		UpdateMute();
		if (OnSoundEffectsEnabledChanged != null)
		{
			OnSoundEffectsEnabledChanged(isEnabled);
		}
	}

	protected void UpdateMute()
	{
		GetEffectsSource().mute = !soundEffectsEnabled;
		foreach (SoundEffect sound in sounds.Values)
		{
			sound.SetMute(sound.isMusic ? !musicEnabled : !soundEffectsEnabled);
		}
	}

	/// <summary>
	/// Takes the music and sound on/off from the player's settings the first time they are needed.
	/// </summary>
	protected void LoadSettings()
	{
		if (!settingsLoaded)
		{
			settingsLoaded = true;
			MLPSettingsData settings = Singleton<MLPPlayerManager>.Instance.GetSettings();
			musicEnabled = settings.MusicEnabled;
			soundEffectsEnabled = settings.SoundEnabled;
			UpdateMute();
		}
	}

	protected AudioSource GetEffectsSource()
	{
		if (effectsSource == null)
		{
			effectsSource = gameObject.AddComponent<AudioSource>();
		}
		return effectsSource;
	}

	#endregion
}
