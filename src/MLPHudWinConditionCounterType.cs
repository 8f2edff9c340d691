/// <summary>
/// The kinds of HUD counter for the win conditions, one for each kind of win condition.
/// </summary>
public enum MLPHudWinConditionCounterType
{
	None,
	RemoveTile,
	RemoveTilePrefab,
	DestroyBoardPieceLayer,
	DestroyTile,
	DestroyTileLayer,
	DestroyTilePrefab,
	Rescue,
	Score,
	DestroyLayer
}
