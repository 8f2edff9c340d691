using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One line of a score ranking: position, name, avatar and score of a player.
/// </summary>
public class MLPUILevelScoresElement : MLPUIScrollElementController<LevelScoreElementData>
{
	public Text PositionText;
	public Text NameText;
	public Text ScoreText;
	public MLPFriendAvatarController Avatar;

	public override void Init(LevelScoreElementData data)
	{
		base.Init(data);

		if (data == null || data.Player == null)
		{
			return;
		}

		if (PositionText != null)
		{
			PositionText.text = (data.ElementIndex + 1).ToString();
		}

		if (NameText != null)
		{
			// The player's own line reads "You", as the beat friend popup says it; a friend's shows the friend's name.
			NameText.text = data.IsCurrentPlayer ? SmartLocalization.LanguageManager.Instance.GetTextValue(MLPFakeNetworkController.YOU_KEY) : data.Player.FirstName;
		}

		if (ScoreText != null)
		{
			ScoreText.text = MLPUIUtils.GetUINumber(data.Score);
		}

		if (Avatar != null)
		{
			Avatar.Init(data.Player);
		}
	}
}
