/*
 * Keeps a looping sound object hidden until the element goes idle, then restarts its audio from
 * the beginning on every idle.
 */
using UnityEngine;

/// <summary>
/// Map interactable element. Rainbow dash rainbow loop sound Management
/// </summary>
public class MLPRainbowDashMapInteractableElement : MLPMapInteractableElement {
	
	public MLPMutableSoundController LoopSoundObject;

	public override void Init() {
        // Hidden before base Init, whose setup may start an idle that reactivates it.
        if (LoopSoundObject != null) {
            LoopSoundObject.gameObject.SetActive(false);
        }
        base.Init();
    }

    
    public override void PlayIdle() {
        base.PlayIdle();
        if (LoopSoundObject != null) {
            LoopSoundObject.gameObject.SetActive(true);

            if (LoopSoundObject.MutableAudioSource != null && LoopSoundObject.MutableAudioSource.enabled) {
                LoopSoundObject.MutableAudioSource.Stop();
                LoopSoundObject.MutableAudioSource.Play();
            }
        }
    }
}
