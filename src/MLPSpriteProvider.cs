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
	/// The image of a board text (a combo or power-up text), from the atlas the text names.
	/// </summary>
	public Sprite GetAtlasSprite(MLPUIBoardTextsImageData textData, bool isSuperCombo)
	{
		throw new NotImplementedException();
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
