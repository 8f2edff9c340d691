/*
 * Describes one sound tied to a pony HUD animation: where to load its clip from, and whether it
 * may play again after its first play.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationsSounds
{
	[SerializeField]
	public HUDAnimationType KeyAnimation;

	[SerializeField]
	public string SoundPath;

	[SerializeField]
	public string ValueSound;

	[SerializeField]
	public bool AllowMultipleShots;

	[HideInInspector]
	public bool WasPlayed;

	[HideInInspector]
	public AudioClip ValueClip;

	/// <summary>
	/// This is true for repeatable entries. It is also true for one-shot entries that have not been
	/// marked as played yet.
	/// </summary>
	public bool CanPlaySound()
	{
		return this.AllowMultipleShots || (!this.AllowMultipleShots && !this.WasPlayed);
	}
}
