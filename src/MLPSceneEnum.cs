/// <summary>
/// Build indexes of the game scenes.
/// </summary>
public enum MLPSceneEnum
{
	SplashScreens = 0,
	MapMenu = 1,
	GamePlay = 2,
	IN_GAME_SCENE = GamePlay
}
