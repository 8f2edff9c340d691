/// <summary>
/// Kind of a layer laid over a board piece or a tile (the goal of the destroy layer win conditions).
/// </summary>
public enum Match3ElementLayerType
{
}
