// Stand-in for Unity's engine (UnityEngine.Events): an event whose Invoke calls its listeners in order.
namespace UnityEngine.Events
{
	[System.Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			AddDelegate(call);
		}

		public void Invoke()
		{
			InvokePersistent(null, null);
			foreach (System.Delegate d in Snapshot())
			{
				((UnityAction)d)();
			}
		}
	}

	[System.Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			AddDelegate(call);
		}

		public void Invoke(T0 arg0)
		{
			InvokePersistent(arg0, typeof(T0));
			foreach (System.Delegate d in Snapshot())
			{
				((UnityAction<T0>)d)(arg0);
			}
		}
	}
}
