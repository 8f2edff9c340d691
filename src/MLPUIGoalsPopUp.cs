/*
 * Goals popup that pauses the game, disables tile input, initializes the win-conditions HUD and
 * shows the watch only for a time lose condition, then closes itself after timeInScreen seconds.
 * Its close resumes the game, re-enables input and dismisses once the close animation ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class MLPUIGoalsPopUp : MLPUIManager
{
	public GameObject watch;
	public MLPHudWinConditionsController winConditionController;
	public float timeInScreen = 2f;
	protected override void OnEnable()
	{
		base.OnEnable();
		
		Init();
	}

	public override void Init()
	{
		base.Init();
		MLPGameManager.Instance.PauseGame(null);
		AbstractTileInput.Instance.DisableInput();

		int levelId = 0;
		
		LoadWinConditions(levelId);
		
		CheckLoseCondition(Match3BoardGameLogic.Instance.LoseConditions);
		// Invoke calls QuitGoals by name, so renaming that method stops the automatic close.
		Invoke( "QuitGoals",timeInScreen);
		
	}

	public override void BackButtonAction(bool thereArePopUpsInQueue)
	{
		// The back button is ignored, so the popup closes only through its timer or QuitGoals.
		Debug.LogWarning("[MLPUIGoalsPopUp] Ignoring BackButton");
	}
	
	protected override MLPPopUpType GetPortraitType()
    {
        return MLPPopUpType.Goals;
    }
    
    protected override MLPPopUpType GetLandscapeType()
    {
        return MLPPopUpType.GoalsLandscape;
    }


	public virtual void LoadWinConditions(int levelId)
	{
		
		if (winConditionController != null)
		{
			winConditionController.Init();
		}
		


	}

	public void QuitGoals()
	{
		ClosePopUp();
	}
	
	public override void ClosePopUp()
	{
		base.ClosePopUp();
		
		// Resume and input re-enable wait for the close animation, so the board stays locked while
		// the popup animates out.
		AnimationFinishedCallback = (uimanager) =>
		{
			MLPGameManager.Instance.ResumeGame(null);
			AbstractTileInput.Instance.EnableInput();
			Dismiss(true);

		};
	}
	public void CheckLoseCondition(AbstractLoseCondition mainLoseCondition)
	{
		if (mainLoseCondition != null)
		{
			bool isTimeLoseCondition = mainLoseCondition is TimeLoseCondition;

			watch.SetActive(isTimeLoseCondition);
		}
	}
}
