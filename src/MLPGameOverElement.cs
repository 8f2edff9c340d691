/*
 * Fills a game-over row with a store item's amount and its sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class MLPGameOverElement : MonoBehaviour
{
	public Text Counter;

	public Image ElementImage;

	public virtual void Init(MLPStoreItemData data)
	{
		if (this.Counter != null && data != null)
		{
			this.Counter.text = data.Amount.ToString();
		}
		if (this.ElementImage != null)
		{
			this.ElementImage.sprite = data.ItemImage;
		}
	}
}
