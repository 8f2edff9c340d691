// Stand-in for Unity's engine (UnityEngine): a script's serialized fields, and the blank values a scene or prefab would have given them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class SerializedFields
	{
		static Dictionary<Type, List<FieldInfo>> cache = new Dictionary<Type, List<FieldInfo>>();

		internal static bool IsEngineType(Type t)
		{
			string ns = t.Namespace;
			return ns != null && (ns == "UnityEngine" || ns.StartsWith("UnityEngine."));
		}

		/// <summary>Public fields and [SerializeField] ones of the game's own classes in the type's chain (not the engine's base classes).</summary>
		internal static List<FieldInfo> Of(Type type)
		{
			List<FieldInfo> fields;
			if (cache.TryGetValue(type, out fields))
			{
				return fields;
			}
			fields = new List<FieldInfo>();
			for (Type t = type; t != null && !IsEngineType(t) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (IsSerialized(f))
					{
						fields.Add(f);
					}
				}
			}
			cache[type] = fields;
			return fields;
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			return f.IsPublic ? !f.IsNotSerialized && !f.IsInitOnly : f.IsDefined(typeof(SerializeField), true);
		}

		/// <summary>
		/// Fills the null serialized fields of a script as a scene would: an engine object field gets a blank one named
		/// after the field (a GameObject or a component on a new child object, or a blank asset such as a Sprite); strings,
		/// arrays, lists and the engine's data classes get empty values. Fields of the game's own types (scripts and
		/// [Serializable] data classes) stay null: the host's scene table or the prefab file sets them.
		/// </summary>
		internal static void FillPlaceholders(Object target)
		{
			Component owner = target as Component;
			if (IsEngineType(target.GetType()))
			{
				return;
			}
			foreach (FieldInfo f in Of(target.GetType()))
			{
				if (f.GetValue(target) != null)
				{
					continue;
				}
				object value = Blank(f.FieldType, f.Name, owner);
				if (value != null)
				{
					f.SetValue(target, value);
				}
			}
		}

		static object Blank(Type type, string name, Component owner)
		{
			if (type == typeof(string))
			{
				return "";
			}
			if (type.IsArray)
			{
				return type.GetArrayRank() == 1 ? Array.CreateInstance(type.GetElementType(), 0) : null;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return Activator.CreateInstance(type);
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				return IsEngineType(type) ? BlankEngineObject(type, name, owner) : null;
			}
			if (type.IsValueType || type.IsAbstract || type.IsInterface || typeof(Delegate).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
			{
				return null;
			}
			return IsEngineType(type) ? Activator.CreateInstance(type) : null;
		}

		/// <summary>A blank engine object: a child object (or a component on one) of the owner, or a blank asset.</summary>
		internal static Object BlankEngineObject(Type type, string name, Component owner)
		{
			if (type.IsAbstract)
			{
				return null;
			}
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				if (owner == null)
				{
					return null;
				}
				GameObject child = new GameObject(name, owner.gameObject.isAsset);
				PlayerLoop.Reparent(child.transform, owner.transform, false);
				if (type == typeof(GameObject))
				{
					return child;
				}
				return child.AddComponent(type);
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type) || typeof(TextAsset).IsAssignableFrom(type))
			{
				return null;
			}
			try
			{
				Object blank = (Object)Activator.CreateInstance(type, true);
				blank.name = name;
				return blank;
			}
			catch (MissingMethodException)
			{
				return null;
			}
		}
	}
}
