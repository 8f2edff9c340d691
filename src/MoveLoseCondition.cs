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

	public override bool IsLost()
	{
		return MovesLeft <= 0;
	}

	public override void NewMove()
	{
		MovesLeft = UnityEngine.Mathf.Max(0, MovesLeft - 1);
		base.NewMove();
	}

	public override void Tweak(int value)
	{
		MaxMoves = value;
		MovesLeft = value;
	}
}
