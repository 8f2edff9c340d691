// Stand-in for Unity's engine (UnityEngine): finds and calls a script's message methods (Awake, Update, ...) by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		static Dictionary<Type, Dictionary<string, MethodInfo>> cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		/// <summary>An instance method of that name (public or not, declared on the type or a base), preferring one taking argCount arguments.</summary>
		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			Dictionary<string, MethodInfo> methods;
			if (!cache.TryGetValue(type, out methods))
			{
				methods = new Dictionary<string, MethodInfo>();
				cache[type] = methods;
			}
			string key = name + "/" + argCount;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
			{
				return found;
			}
			MethodInfo fallback = null;
			for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
					{
						continue;
					}
					int count = m.GetParameters().Length;
					if (count == argCount)
					{
						found = m;
						break;
					}
					if (count == 0 && fallback == null)
					{
						fallback = m;
					}
				}
			}
			if (found == null)
			{
				found = fallback;
			}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls the message if the target has it; an exception is logged and the caller goes on.</summary>
		internal static object Call(Object target, string name, params object[] args)
		{
			MethodInfo m = Find(target.GetType(), name, args.Length);
			if (m == null)
			{
				return null;
			}
			try
			{
				object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
				MonoBehaviour mb = target as MonoBehaviour;
				if (mb != null && result is System.Collections.IEnumerator && IsCoroutineMessage(name))
				{
					mb.StartCoroutine((System.Collections.IEnumerator)result);
				}
				return result;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException != null ? e.InnerException : e, target);
			}
			catch (Exception e)
			{
				Debug.LogException(e, target);
			}
			return null;
		}

		/// <summary>Messages Unity runs as a coroutine when they return IEnumerator.</summary>
		static bool IsCoroutineMessage(string name)
		{
			return name == "Start" || name == "OnLevelWasLoaded";
		}
	}
}
