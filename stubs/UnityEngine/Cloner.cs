// Stand-in for Unity's engine (UnityEngine): Instantiate's copy of an object and its hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		/// <summary>
		/// A GameObject (or a component's GameObject) is copied with its children and components; the components' fields
		/// are copied, references into the copied hierarchy pointing at the copies. Awake/OnEnable run once the copy is placed.
		/// Any other object (ScriptableObject, asset) is copied field by field, its lists and data classes deep.
		/// </summary>
		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if (!original)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject sourceObject = original as GameObject;
			if (original is Component)
			{
				sourceObject = ((Component)original).gameObject;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			if (sourceObject == null)
			{
				Object copy = original.CloneMembers();
				copy.name = original.name + "(Clone)";
				CopyFields(original, copy, map);
				return copy;
			}
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyTree(sourceObject, map, pairs);
			root.activeSelfFlag = false;
			foreach (KeyValuePair<Component, Component> p in pairs)
			{
				CopyFields(p.Key, p.Value, map);
				Behaviour b = p.Key as Behaviour;
				if (b != null)
				{
					((Behaviour)p.Value).enabledFlag = b.enabledFlag;
				}
			}
			root.name = sourceObject.name + "(Clone)";
			PlayerLoop.Reparent(root.transform, parent, worldPositionStays);
			if (position.HasValue)
			{
				root.transform.position = position.Value;
				root.transform.rotation = rotation.Value;
			}
			root.SetActive(sourceObject.activeSelfFlag);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.objectName, false);
			copy.activeSelfFlag = false;
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			Transform from = source.transform;
			Transform to = copy.transform;
			map[from] = to;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			RectTransform fromRect = from as RectTransform;
			RectTransform toRect = to as RectTransform;
			if (fromRect != null && toRect != null)
			{
				toRect.anchorMin = fromRect.anchorMin;
				toRect.anchorMax = fromRect.anchorMax;
				toRect.pivot = fromRect.pivot;
				toRect.sizeDelta = fromRect.sizeDelta;
			}
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
				{
					continue;
				}
				Component cc = copy.Attach(c.GetType());
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (Transform child in from.children)
			{
				if (!child.gameObject.destroyed)
				{
					GameObject childCopy = CopyTree(child.gameObject, map, pairs);
					PlayerLoop.Reparent(childCopy.transform, to, false);
				}
			}
			copy.activeSelfFlag = source.activeSelfFlag;
			return copy;
		}

		/// <summary>Copies the serialized fields of the game's classes and all fields of the engine's own classes.</summary>
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
			{
				bool engine = SerializedFields.IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (engine || SerializedFields.IsSerialized(f))
					{
						f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
					}
				}
			}
		}

		static bool IsEventType(Type t)
		{
			for (; t != null; t = t.BaseType)
			{
				if (t.Namespace == "UnityEngine.Events")
				{
					return true;
				}
			}
			return false;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
			{
				return null;
			}
			if (value is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)value, out mapped) ? mapped : value;
			}
			Type type = value.GetType();
			if (type.IsValueType || value is string || depth > 8)
			{
				return value;
			}
			if (value is Delegate)
			{
				return null;
			}
			if (value is UnityEngine.Events.UnityEventBase)
			{
				return ((UnityEngine.Events.UnityEventBase)value).CopyPersistent(map);
			}
			if (IsEventType(type))
			{
				return Activator.CreateInstance(type, true);
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				if (array.Rank == 1)
				{
					for (int i = 0; i < array.Length; i++)
					{
						copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
					}
				}
				return copy;
			}
			if (value is IList && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					copy.Add(CopyValue(item, map, depth + 1));
				}
				return copy;
			}
			if (value is IDictionary && type.IsGenericType)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry e in (IDictionary)value)
				{
					copy[e.Key] = CopyValue(e.Value, map, depth + 1);
				}
				return copy;
			}
			bool serializable = type.IsDefined(typeof(SerializableAttribute), false) && (type.Namespace == null || !type.Namespace.StartsWith("System"));
			if (!serializable && !SerializedFields.IsEngineType(type))
			{
				return value;
			}
			object data = RuntimeHelpers.GetUninitializedObject(type);
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					f.SetValue(data, CopyValue(f.GetValue(value), map, depth + 1));
				}
			}
			return data;
		}
	}
}
