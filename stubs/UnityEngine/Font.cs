// Stand-in for Unity's engine (UnityEngine): a font asset (no glyphs are kept).
namespace UnityEngine
{
	public class Font : Object
	{
	}
}
