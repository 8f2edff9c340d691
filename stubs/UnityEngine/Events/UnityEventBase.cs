// Stand-in for Unity's engine (UnityEngine.Events): the listener list shared by every UnityEvent.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[System.Serializable]
	public abstract class UnityEventBase
	{
		private readonly List<System.Delegate> listeners = new List<System.Delegate>();

		protected void AddDelegate(System.Delegate call)
		{
			if (call != null)
			{
				listeners.Add(call);
			}
		}

		/// <summary>A copy of the listeners, so a listener may add or remove listeners while the event runs.</summary>
		protected System.Delegate[] Snapshot()
		{
			return listeners.ToArray();
		}
	}
}
