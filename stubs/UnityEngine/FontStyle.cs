// Stand-in for Unity's engine (UnityEngine): the style of a font.
namespace UnityEngine
{
	public enum FontStyle
	{
		Normal
	}
}
