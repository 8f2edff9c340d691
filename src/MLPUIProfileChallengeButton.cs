/*
 * Opens the daily challenge pop-up through the inherited ShowPopUp, passing both the portrait and
 * the landscape pop-up types.
 */
using UnityEngine;
using SmartLocalization;

using JsonFx.Json;

public class MLPUIProfileChallengeButton : MLPUIManager 
{
	public void VisitProfile()
	{
        MLPPopUpType popUpPortraitType = MLPPopUpType.DailyChallenge;
        MLPPopUpType popUpLandscapeType = MLPPopUpType.DailyChallengeLandscape;
        ShowPopUp(popUpPortraitType, popUpLandscapeType, true, false, GM3ScreenOrientation.None, false);
    }
}
