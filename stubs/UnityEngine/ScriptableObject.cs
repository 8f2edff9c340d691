// Stand-in for Unity's engine (UnityEngine): a data object that lives outside scenes (asset sets, configuration).
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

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

		/// <summary>As Unity does, a set whose class declares only constructors with parameters is made without running them.</summary>
		internal static ScriptableObject CreateBlank(Type type)
		{
			ScriptableObject so;
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				so = (ScriptableObject)Activator.CreateInstance(type, true);
			}
			else
			{
				so = (ScriptableObject)RuntimeHelpers.GetUninitializedObject(type);
				typeof(Object).GetConstructor(Type.EmptyTypes).Invoke(so, null);
			}
			so.objectName = "";
			return so;
		}
	}
}
