// Stand-in for Unity's engine (UnityEngine.Events): the listener list shared by every UnityEvent, and the persistent
// listeners a scene or prefab saved (m_PersistentCalls, called first, as in Unity).
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[System.Serializable]
	public abstract class UnityEventBase
	{
		private readonly List<System.Delegate> listeners = new List<System.Delegate>();

		[SerializeField]
		private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		protected void AddDelegate(System.Delegate call)
		{
			if (call != null)
			{
				listeners.Add(call);
			}
		}

		/// <summary>Removes the listeners added by scripts (the persistent ones stay, as in Unity).</summary>
		public void RemoveAllListeners()
		{
			listeners.Clear();
		}

		/// <summary>A copy of the listeners, so a listener may add or remove listeners while the event runs.</summary>
		protected System.Delegate[] Snapshot()
		{
			return listeners.ToArray();
		}

		protected void InvokePersistent(object argument, System.Type argumentType)
		{
			foreach (PersistentCall call in m_PersistentCalls.ToArray())
			{
				call.Invoke(argument, argumentType);
			}
		}

		/// <summary>Instantiate's copy: the persistent listeners only, their targets mapped onto the copied objects.</summary>
		internal UnityEventBase CopyPersistent(Dictionary<Object, Object> map)
		{
			UnityEventBase copy = (UnityEventBase)System.Activator.CreateInstance(GetType(), true);
			foreach (PersistentCall call in m_PersistentCalls)
			{
				Object target;
				if (call.m_Target == null || !map.TryGetValue(call.m_Target, out target))
				{
					target = call.m_Target;
				}
				copy.m_PersistentCalls.Add(call.CopyFor(target));
			}
			return copy;
		}
	}
}
