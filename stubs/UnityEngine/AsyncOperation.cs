// Stand-in for Unity's engine (UnityEngine): a load that finishes at the end of the next frame.
using System;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		internal float progressValue;
		Action activate;

		public bool allowSceneActivation = true;
		public int priority;

		public bool isDone
		{
			get { return done; }
		}

		public float progress
		{
			get { return done ? 1f : progressValue; }
		}

		/// <summary>The operation waits one frame; then (once activation is allowed) runs its action and is done.</summary>
		internal AsyncOperation(Action onActivate)
		{
			activate = onActivate;
			int startFrame = PlayerLoop.frameCount;
			bool startedInFrame = PlayerLoop.inFrame;
			PlayerLoop.AddEndOfFrameTask(delegate
			{
				if (startedInFrame && PlayerLoop.frameCount == startFrame)
				{
					return false;
				}
				progressValue = 0.9f;
				if (!allowSceneActivation)
				{
					return false;
				}
				if (activate != null)
				{
					activate();
				}
				done = true;
				return true;
			});
		}
	}
}
