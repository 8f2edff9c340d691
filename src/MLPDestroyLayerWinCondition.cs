/// <summary>
/// The game's destroy layer win condition: the layers of a type and/or colour.
/// </summary>
public class MLPDestroyLayerWinCondition : DestroyLayerWinCondition
{
	public bool CheckLayerType;
	public Match3ElementLayerType LayerType;

	public bool CheckLayerColor;
	public TileColorType LayerColor;
}
