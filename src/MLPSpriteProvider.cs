using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives the sprites of the game's atlases by name, loading each atlas once from Resources.
/// </summary>
public class MLPSpriteProvider : Singleton<MLPSpriteProvider>
{
	public const string ATLAS_RESOURCES_PATH = "Atlas/";

	protected Dictionary<string, Dictionary<string, Sprite>> atlases = new Dictionary<string, Dictionary<string, Sprite>>();

	public Sprite GetAtlasSprite(SpriteAtlas atlas, string spriteName)
	{
		return GetSprite(ATLAS_RESOURCES_PATH + atlas.ToString(), spriteName);
	}

	/// <summary>
	/// The image of a board text (a combo or power-up text), from the atlas the text names: the last of its images
	/// for a super combo, one of the others at random for a combo.
	/// </summary>
	public Sprite GetAtlasSprite(MLPUIBoardTextsImageData textData, bool isSuperCombo)
	{
		if (textData == null || textData.ImageIds == null || textData.ImageIds.Length == 0)
		{
			return null;
		}
		int last = textData.ImageIds.Length - 1;
		int index = isSuperCombo || last == 0 ? last : UnityEngine.Random.Range(0, last);
		// Each text image is a sprite of its own in the atlas folder.
		return Resources.Load<Sprite>(textData.AtlasPath + "/" + textData.ImageIds[index]);
	}

	protected Sprite GetSprite(string atlasPath, string spriteName)
	{
		Dictionary<string, Sprite> sprites;
		if (!atlases.TryGetValue(atlasPath, out sprites))
		{
			sprites = new Dictionary<string, Sprite>();
			Sprite[] loaded = Resources.LoadAll<Sprite>(atlasPath);
			if (loaded != null)
			{
				foreach (Sprite sprite in loaded)
				{
					if (sprite != null)
					{
						sprites[sprite.name] = sprite;
					}
				}
			}
			atlases[atlasPath] = sprites;
		}

		Sprite result = null;
		if (spriteName == null || !sprites.TryGetValue(spriteName, out result))
		{
			Debug.LogWarning("[MLPSpriteProvider] No sprite " + spriteName + " in " + atlasPath);
		}
		return result;
	}
}
