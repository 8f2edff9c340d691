using System;
using UnityEngine;

/// <summary>
/// The images of the tiles in the goals HUD, by tile type and colour.
/// </summary>
[Serializable]
public class MLPHudDestroyTileCounterImageSet : ScriptableObject
{
	public MLPHudDestroyTileCounterData[] imagesData;

	public MLPHudDestroyTileCounterData GetImage(TileType tileType, TileColorType tileColor)
	{
		MLPHudDestroyTileCounterData result = null;

		if (imagesData != null)
		{
			for (int i = 0; i < imagesData.Length && result == null; i++)
			{
				MLPHudDestroyTileCounterData data = imagesData[i];
				if (data != null && data.TileType == tileType && data.TileColor == tileColor)
				{
					result = data;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Loads, from the goals atlas, the image of every entry that names one and has none yet.
	/// </summary>
	public void LoadAll()
	{
		if (imagesData != null)
		{
			foreach (MLPHudDestroyTileCounterData data in imagesData)
			{
				if (data != null && data.Image == null && !string.IsNullOrEmpty(data.ImageName))
				{
					data.Image = Singleton<MLPSpriteProvider>.Instance.GetAtlasSprite(SpriteAtlas.Goals, data.ImageName);
				}
			}
		}
	}
}
