using System;

/// <summary>
/// A store item that can be given as a reward, with its weight in the draw,
/// the first level it can be won at and its slot in the daily reward spinner.
/// </summary>
[Serializable]
public class MLPRewardableFilterItem
{
	public string itemId;
	public float weight;
	public int levelMin;
	public int prizeInSpinner;
}
