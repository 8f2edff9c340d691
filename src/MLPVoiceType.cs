/// <summary>
/// Where a voice line is played from; picks the voice folder.
/// </summary>
public enum MLPVoiceType
{
	Adventure,
	InGame,
	Tutorial
}
