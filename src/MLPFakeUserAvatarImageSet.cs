using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The avatars (pony pictures by name) a player without a network picture can have.
/// </summary>
[Serializable]
public class MLPFakeUserAvatarImageSet : ScriptableObject
{
	public MLPFakeAvatarImageData[] avatarsData;

	public List<string> GetIds()
	{
		List<string> result = null;
		if (avatarsData != null && avatarsData.Length > 0)
		{
			result = new List<string>();
			foreach (MLPFakeAvatarImageData avatar in avatarsData)
			{
				result.Add(avatar.Id);
			}
		}
		return result;
	}

	public Sprite GetAvatar(string id)
	{
		Sprite result = null;
		if (id != null && avatarsData != null)
		{
			foreach (MLPFakeAvatarImageData avatar in avatarsData)
			{
				if (avatar != null && id.Equals(avatar.Id))
				{
					result = avatar.Avatar;
					break;
				}
			}
		}
		return result;
	}
}
