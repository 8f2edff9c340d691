// Stand-in for Unity's engine (UnityEngine.Events): which argument a persistent listener is called with.
namespace UnityEngine.Events
{
	public enum PersistentListenerMode
	{
		EventDefined,
		Void,
		Object,
		Int,
		Float,
		String,
		Bool
	}
}
