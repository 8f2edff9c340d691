/*
 * A game-over row for the "continue with extra moves or time" item, showing the icon and amount
 * that match the level's lose condition.
 */
using System;
using UnityEngine;

public class MLPGameOverElementTimeMoves : MLPGameOverElement
{
	public GameObject TimeImage;

	public GameObject MovesImage;

	public override void Init(MLPStoreItemData data)
	{
		if (this.TimeImage != null)
		{
			this.TimeImage.SetActive(false);
		}
		if (this.MovesImage != null)
		{
			this.MovesImage.SetActive(false);
		}
		// Other item types leave both icons hidden and the counter untouched.
		if (data.Type == MLPStoreItemType.ContinueMovesTime)
		{
			// CustomData holds the moves first and the time second. For "5,30", a time level shows
			// 30 and any other level shows 5. A value with no comma changes nothing.
			string[] array = data.CustomData.Split(new char[]
			{
				','
			});
			if (Match3BoardGameLogic.Instance.LoseConditions != null && Match3BoardGameLogic.Instance.LoseConditions is TimeLoseCondition)
			{
				if (this.TimeImage != null)
				{
					this.TimeImage.SetActive(true);
				}
				if (array != null && array.Length > 1)
				{
					this.Counter.text = array[1];
				}
			}
			else
			{
				if (this.MovesImage != null)
				{
					this.MovesImage.SetActive(true);
				}
				if (array != null && array.Length > 1)
				{
					this.Counter.text = array[0];
				}
			}
		}
	}
}
