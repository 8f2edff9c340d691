// Stand-in for Unity's engine (UnityEngine): the base of what a coroutine can wait for.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
