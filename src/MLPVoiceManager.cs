using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the characters' voice lines, one at a time. A line is an AudioClip in
/// Resources "Voices/&lt;voice type&gt;/&lt;text key&gt;"; a key without a clip has no voice.
/// </summary>
public class MLPVoiceManager : Singleton<MLPVoiceManager>
{
	protected const string VOICES_PATH = "Voices/";

	/// <summary>
	/// Raised when a voice line ends or is stopped.
	/// </summary>
	public static event Action OnVoiceEnded;

	protected AudioSource voiceSource;
	protected Coroutine voiceCoroutine;

	protected MLPVoiceManager()
	{
	}

	/// <summary>
	/// Plays the voice line of a text key.
	/// </summary>
	/// <returns><c>true</c> if the line is playing.</returns>
	public bool PlayVoice(string key, MLPVoiceType type)
	{
		if (string.IsNullOrEmpty(key) || !Singleton<SoundManager>.Instance.SoundEffectsEnabled)
		{
			return false;
		}

		AudioClip clip = Resources.Load<AudioClip>(VOICES_PATH + type.ToString() + "/" + key);
		if (clip == null)
		{
			return false;
		}

		StopCurrentVoice();

		if (voiceSource == null)
		{
			voiceSource = gameObject.AddComponent<AudioSource>();
		}
		voiceSource.clip = clip;
		voiceSource.Play();
		voiceCoroutine = StartCoroutine(WaitVoiceEnd(clip.length));
		return true;
	}

	/// <summary>
	/// Stops the voice line playing, if any.
	/// </summary>
	public void StopCurrentVoice()
	{
		if (voiceCoroutine != null)
		{
			StopCoroutine(voiceCoroutine);
			voiceCoroutine = null;
			voiceSource.Stop();
			RaiseOnVoiceEnded();
		}
	}

	protected IEnumerator WaitVoiceEnd(float length)
	{
		yield return new WaitForSeconds(length);
		voiceCoroutine = null;
		RaiseOnVoiceEnded();
	}

	protected void RaiseOnVoiceEnded()
	{
		if (OnVoiceEnded != null)
		{
			OnVoiceEnded();
		}
	}
}
