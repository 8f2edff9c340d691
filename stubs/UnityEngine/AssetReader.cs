// Stand-in for Unity's engine (UnityEngine): builds a prefab or a ScriptableObject from the JSON form described in Resources.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class AssetReader
	{
		static Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static Object Read(string json, string name)
		{
			using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
			{
				JsonElement root = doc.RootElement;
				JsonElement node;
				if (root.TryGetProperty("$prefab", out node))
				{
					return ReadPrefab(node, name);
				}
				Type type = FindType(root.GetProperty("$type").GetString());
				ScriptableObject so = ScriptableObject.CreateBlank(type);
				so.name = name;
				Fill(so, root, null);
				SerializedFields.FillPlaceholders(so);
				Messages.Call(so, "Awake");
				Messages.Call(so, "OnEnable");
				return so;
			}
		}

		/// <summary>A type by full or short name, from any loaded assembly (components first when names clash).</summary>
		internal static Type FindType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found))
			{
				return found;
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name);
				if (t == null)
				{
					foreach (Type candidate in SafeTypes(a))
					{
						if (candidate.Name == name && (t == null || (!typeof(Object).IsAssignableFrom(t) && typeof(Object).IsAssignableFrom(candidate))))
						{
							t = candidate;
						}
					}
				}
				if (t != null && (found == null || (!typeof(Object).IsAssignableFrom(found) && typeof(Object).IsAssignableFrom(t))))
				{
					found = t;
				}
			}
			if (found == null)
			{
				throw new ArgumentException("unknown type " + name);
			}
			types[name] = found;
			return found;
		}

		static Type[] SafeTypes(Assembly a)
		{
			try
			{
				return a.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return Array.FindAll(e.Types, delegate(Type t) { return t != null; });
			}
		}

		#region Prefabs

		static GameObject ReadPrefab(JsonElement node, string name)
		{
			List<KeyValuePair<Component, JsonElement>> pending = new List<KeyValuePair<Component, JsonElement>>();
			GameObject root = Build(node, name, pending);
			foreach (KeyValuePair<Component, JsonElement> p in pending)
			{
				Fill(p.Key, p.Value, root);
			}
			foreach (KeyValuePair<Component, JsonElement> p in pending)
			{
				SerializedFields.FillPlaceholders(p.Key);
				// A field written as null is set to None in the prefab: it gets no placeholder.
				foreach (JsonProperty written in p.Value.EnumerateObject())
				{
					FieldInfo f = written.Value.ValueKind == JsonValueKind.Null ? FindField(p.Key.GetType(), written.Name) : null;
					if (f != null)
					{
						f.SetValue(p.Key, null);
					}
				}
			}
			return root;
		}

		static GameObject Build(JsonElement node, string defaultName, List<KeyValuePair<Component, JsonElement>> pending)
		{
			JsonElement v;
			GameObject go = new GameObject(node.TryGetProperty("name", out v) ? v.GetString() : defaultName, true);
			if (node.TryGetProperty("active", out v))
			{
				go.activeSelfFlag = v.GetBoolean();
			}
			if (node.TryGetProperty("tag", out v))
			{
				go.tag = v.GetString();
			}
			if (node.TryGetProperty("layer", out v))
			{
				go.layer = v.GetInt32();
			}
			if (node.TryGetProperty("components", out v))
			{
				foreach (JsonElement c in v.EnumerateArray())
				{
					Type type = FindType(c.GetProperty("$type").GetString());
					Component component = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponentInternal(type);
					pending.Add(new KeyValuePair<Component, JsonElement>(component, c));
				}
			}
			if (node.TryGetProperty("children", out v))
			{
				foreach (JsonElement c in v.EnumerateArray())
				{
					GameObject child = Build(c, "GameObject", pending);
					PlayerLoop.Reparent(child.transform, go.transform, false);
				}
			}
			return go;
		}

		#endregion

		#region Values

		/// <summary>Sets the target's fields (or writable properties) named in the JSON object.</summary>
		static void Fill(object target, JsonElement obj, GameObject prefab)
		{
			foreach (JsonProperty p in obj.EnumerateObject())
			{
				if (p.Name.StartsWith("$"))
				{
					continue;
				}
				FieldInfo f = FindField(target.GetType(), p.Name);
				if (f != null)
				{
					f.SetValue(target, Value(p.Value, f.FieldType, prefab));
					continue;
				}
				PropertyInfo prop = target.GetType().GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (prop != null && prop.CanWrite)
				{
					prop.SetValue(target, Value(p.Value, prop.PropertyType, prefab));
				}
				else
				{
					Debug.LogWarning("Resources: " + target.GetType().Name + " has no field " + p.Name);
				}
			}
		}

		static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null)
				{
					return f;
				}
			}
			return null;
		}

		static object Value(JsonElement e, Type type, GameObject prefab)
		{
			if (e.ValueKind == JsonValueKind.Null)
			{
				return null;
			}
			Type nullable = Nullable.GetUnderlyingType(type);
			if (nullable != null)
			{
				type = nullable;
			}
			if (type.IsEnum)
			{
				return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString(), true) : Enum.ToObject(type, e.GetInt64());
			}
			if (type == typeof(string))
			{
				return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			}
			if (type.IsPrimitive || type == typeof(decimal))
			{
				object raw = e.ValueKind == JsonValueKind.True ? (object)true : e.ValueKind == JsonValueKind.False ? (object)false : e.ValueKind == JsonValueKind.String ? (object)e.GetString() : e.GetDouble();
				return Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
			}
			if (e.ValueKind == JsonValueKind.Array)
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				List<object> items = new List<object>();
				foreach (JsonElement item in e.EnumerateArray())
				{
					items.Add(Value(item, element, prefab));
				}
				if (type.IsArray)
				{
					Array array = Array.CreateInstance(element, items.Count);
					for (int i = 0; i < items.Count; i++)
					{
						array.SetValue(items[i], i);
					}
					return array;
				}
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in items)
				{
					list.Add(item);
				}
				return list;
			}
			JsonElement v;
			if (e.TryGetProperty("$asset", out v))
			{
				return Resources.Load(v.GetString(), type);
			}
			if (e.TryGetProperty("$ref", out v))
			{
				Transform t = v.GetString().Length == 0 ? prefab.transform : prefab.transform.Find(v.GetString());
				if (t == null)
				{
					throw new ArgumentException("no object " + v.GetString() + " in the prefab");
				}
				JsonElement c;
				if (e.TryGetProperty("$component", out c))
				{
					return t.gameObject.GetComponent(FindType(c.GetString()));
				}
				return type == typeof(GameObject) ? (object)t.gameObject : t.gameObject.GetComponent(type);
			}
			if (e.TryGetProperty("$type", out v))
			{
				type = FindType(v.GetString());
			}
			object value = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateBlank(type) : Activator.CreateInstance(type, true);
			Fill(value, e, prefab);
			return value;
		}

		#endregion
	}
}
