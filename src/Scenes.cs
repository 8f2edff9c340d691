/// <summary>
/// Scene build indexes as ints, for Application.loadedLevel and MLPLoadingManager.SwitchScene.
/// </summary>
public static class Scenes
{
	public const int MAP_SCENE = (int)MLPSceneEnum.MapMenu;
	public const int LEVEL = (int)MLPSceneEnum.GamePlay;
}
