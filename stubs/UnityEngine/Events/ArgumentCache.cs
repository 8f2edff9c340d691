// Stand-in for Unity's engine (UnityEngine.Events): the fixed argument a persistent listener is called with.
namespace UnityEngine.Events
{
	[System.Serializable]
	public class ArgumentCache
	{
		public Object m_ObjectArgument;
		public int m_IntArgument;
		public float m_FloatArgument;
		public string m_StringArgument;
		public bool m_BoolArgument;
	}
}
