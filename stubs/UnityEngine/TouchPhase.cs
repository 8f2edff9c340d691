// Stand-in for Unity's engine (UnityEngine): where a touch is in its life.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Ended
	}
}
