/// <summary>
/// The game's sprite atlases, each a Resources folder of sprites (see MLPSpriteProvider).
/// </summary>
public enum SpriteAtlas
{
	CardBanner,
	PartyText,
	Goals
}
