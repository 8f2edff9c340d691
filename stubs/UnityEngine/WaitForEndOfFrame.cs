// Stand-in for Unity's engine (UnityEngine): a coroutine waits for the end of the frame.
namespace UnityEngine
{
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
