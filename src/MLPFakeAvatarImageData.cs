using System;
using UnityEngine;

[Serializable]
public class MLPFakeAvatarImageData
{
	public string Id;
	public Sprite Avatar;
}
