// Stand-in for Unity's engine (UnityEngine): a running coroutine (nested routines kept on a stack).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object waitFor;
		internal int resumeFrame;
		internal float resumeTime;

		internal Coroutine()
		{
		}
	}
}
