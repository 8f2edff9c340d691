// Stand-in for Unity's engine (UnityEngine): a data object that lives outside scenes (asset sets, configuration).
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		/// <summary>A new instance; Awake and OnEnable run at once.</summary>
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = CreateBlank(type);
			Messages.Call(so, "Awake");
			Messages.Call(so, "OnEnable");
			return so;
		}

		internal static ScriptableObject CreateBlank(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.objectName = "";
			return so;
		}
	}
}
