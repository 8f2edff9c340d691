using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One animation of a map element: a trigger or a state name, with the sounds played with it (one at random).
/// </summary>
[Serializable]
public class InteractableAnimation
{
	public bool IsTrigger;
	public string Name;
	public List<AudioClip> RandomSounds;
}
