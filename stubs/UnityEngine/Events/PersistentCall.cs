// Stand-in for Unity's engine (UnityEngine.Events): a listener saved with a scene or prefab (target object, method name,
// and the argument chosen by m_Mode). In a prefab: {"m_Target": {"$ref": "", "$component": "X"}, "m_MethodName": "M"},
// with "m_Mode": "Bool", "m_Arguments": {"m_BoolArgument": true} for a method taking a fixed bool.
using System;
using System.Reflection;

namespace UnityEngine.Events
{
	[Serializable]
	public class PersistentCall
	{
		public Object m_Target;
		public string m_MethodName;
		public PersistentListenerMode m_Mode = PersistentListenerMode.Void;
		public ArgumentCache m_Arguments = new ArgumentCache();

		internal PersistentCall CopyFor(Object target)
		{
			PersistentCall copy = (PersistentCall)MemberwiseClone();
			copy.m_Target = target;
			return copy;
		}

		/// <summary>Calls the method on the target; EventDefined passes the event's own argument.</summary>
		internal void Invoke(object eventArgument, Type eventArgumentType)
		{
			if (!m_Target || string.IsNullOrEmpty(m_MethodName))
			{
				return;
			}
			Type argumentType = null;
			object argument = null;
			switch (m_Mode)
			{
			case PersistentListenerMode.EventDefined:
				argumentType = eventArgumentType;
				argument = eventArgument;
				break;
			case PersistentListenerMode.Object:
				argumentType = typeof(Object);
				argument = m_Arguments.m_ObjectArgument;
				break;
			case PersistentListenerMode.Int:
				argumentType = typeof(int);
				argument = m_Arguments.m_IntArgument;
				break;
			case PersistentListenerMode.Float:
				argumentType = typeof(float);
				argument = m_Arguments.m_FloatArgument;
				break;
			case PersistentListenerMode.String:
				argumentType = typeof(string);
				argument = m_Arguments.m_StringArgument;
				break;
			case PersistentListenerMode.Bool:
				argumentType = typeof(bool);
				argument = m_Arguments.m_BoolArgument;
				break;
			}
			foreach (MethodInfo method in m_Target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
			{
				ParameterInfo[] parameters = method.GetParameters();
				bool fits = argumentType == null ? parameters.Length == 0 : parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(argumentType);
				if (method.Name == m_MethodName && fits)
				{
					try
					{
						method.Invoke(m_Target, argumentType == null ? null : new object[] { argument });
					}
					catch (TargetInvocationException e)
					{
						Debug.LogException(e.InnerException);
					}
					return;
				}
			}
			Debug.LogError("UnityEvent: " + m_Target.GetType().Name + " has no method " + m_MethodName);
		}
	}
}
