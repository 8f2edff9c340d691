/// <summary>
/// Scene build indexes as ints, for MLPLoadingManager.SwitchScene.
/// </summary>
public static class eScenes
{
	public const int SplashScreens = (int)MLPSceneEnum.SplashScreens;
}
