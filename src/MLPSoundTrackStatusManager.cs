using UnityEngine;

/// <summary>
/// A level's (or zone's, or adventure's) sound track: plays as the main music while it is
/// active in the level, until stopped.
/// </summary>
public class MLPSoundTrackStatusManager : MonoBehaviour
{
	public AudioClip SoundTrack;
	public float FadeInTime = 0.5f;
	public float FadeOutTime = 0.5f;

	protected SoundEffect soundEffect;

	protected void OnEnable()
	{
		if (SoundTrack != null)
		{
			soundEffect = new SoundEffect(SoundTrack);
			soundEffect.loop = true;
			Singleton<SoundManager>.Instance.RegisterSound(soundEffect, true);
			Singleton<SoundManager>.Instance.PlayMusic(soundEffect.id, true, FadeInTime, FadeOutTime);
		}
	}

	/// <summary>
	/// Stops the sound track.
	/// </summary>
	public void Stop()
	{
		if (soundEffect != null)
		{
			Singleton<SoundManager>.Instance.StopMusic(FadeOutTime);
			soundEffect = null;
		}
	}
}
