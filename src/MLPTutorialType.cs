/// <summary>
/// How the player goes on from a tutorial step: with its continue button (Default) or by touching the board pieces the step shows.
/// </summary>
public enum MLPTutorialType
{
	Default,
	TouchBoardPiece
}
