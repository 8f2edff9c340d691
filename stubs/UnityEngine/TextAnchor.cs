// Stand-in for Unity's engine (UnityEngine): where text sits in its box.
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft,
		UpperRight
	}
}
