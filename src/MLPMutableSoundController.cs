using UnityEngine;

/// <summary>
/// An object's own looping sound, muted while the player has sound effects off.
/// </summary>
public class MLPMutableSoundController : MonoBehaviour
{
	public AudioSource MutableAudioSource;

	protected void OnEnable()
	{
		SoundManager.OnSoundEffectsEnabledChanged += HandleOnSoundEffectsEnabledChanged;
		HandleOnSoundEffectsEnabledChanged(Singleton<SoundManager>.Instance.SoundEffectsEnabled);
	}

	protected void OnDisable()
	{
		SoundManager.OnSoundEffectsEnabledChanged -= HandleOnSoundEffectsEnabledChanged;
	}

	protected void HandleOnSoundEffectsEnabledChanged(bool isEnabled)
	{
		if (MutableAudioSource != null)
		{
			MutableAudioSource.mute = !isEnabled;
		}
	}
}
