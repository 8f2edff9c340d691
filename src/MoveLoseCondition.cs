/// <summary>
/// Lose condition: a number of moves.
/// </summary>
public class MoveLoseCondition : AbstractLoseCondition
{
	public int MaxMoves;

	[UnityEngine.HideInInspector]
	public int MovesLeft;

	protected virtual void Awake()
	{
		MovesLeft = MaxMoves;
	}

	public override void Tweak(int value)
	{
		MaxMoves = value;
		MovesLeft = value;
	}
}
