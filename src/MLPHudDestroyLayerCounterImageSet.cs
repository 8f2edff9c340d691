using System;
using UnityEngine;

/// <summary>
/// The images of the layers in the goals HUD, by layer type and colour.
/// </summary>
[Serializable]
public class MLPHudDestroyLayerCounterImageSet : ScriptableObject
{
	public MLPHudDestroyLayerCounterData[] imagesData;

	public MLPHudDestroyLayerCounterData GetImage(Match3ElementLayerType layerType, TileColorType layerColor)
	{
		MLPHudDestroyLayerCounterData result = null;

		if (imagesData != null)
		{
			for (int i = 0; i < imagesData.Length && result == null; i++)
			{
				MLPHudDestroyLayerCounterData data = imagesData[i];
				if (data != null && data.LayerType == layerType && data.LayerColor == layerColor)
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
			foreach (MLPHudDestroyLayerCounterData data in imagesData)
			{
				if (data != null && data.Image == null && !string.IsNullOrEmpty(data.ImageName))
				{
					data.Image = Singleton<MLPSpriteProvider>.Instance.GetAtlasSprite(SpriteAtlas.Goals, data.ImageName);
				}
			}
		}
	}
}
