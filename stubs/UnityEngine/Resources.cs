// Stand-in for Unity's engine (UnityEngine): assets loaded by path from the Resources folder next to the binaries.
//
// Files under Resources/ (path without extension, as the scripts name it):
//   <path>.json  a ScriptableObject:  {"$type": "MLPAdventures", "field": value, ...}
//                a prefab:            {"$prefab": NODE}
//                   NODE = {"name": "Popup", "active": true, "tag": "Untagged", "layer": 0,
//                           "components": [{"$type": "MLPUIManager", "field": value, ...}, ...],
//                           "children": [NODE, ...]}
//   <path>.txt, <path>.bytes (or any other file)  a TextAsset.
// Field values: numbers, strings, booleans; enums by name or number; arrays for arrays and lists; objects for
// [Serializable] classes and structs such as Vector3 {"x":1,"y":2,"z":0} (with "$type" to pick a subclass);
// {"$asset": "UI/Foo"} for another asset; {"$ref": "Child/Grandchild"} for an object of the same prefab ("" is its root),
// with "$component": "Text" for a component on it; null for None (no placeholder). Only fields that differ from a
// blank object need be written, and fields of the game's own [Serializable] classes, which get no blank ({} for one).
// A Sprite, Texture, Material (any engine asset but a sound) with no file loads as a blank one named after the path;
// an AudioClip with no file is null, as in Unity (the game checks for it: a voice line without its file is not played).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		static string Root
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		internal static void ClearCache()
		{
			cache.Clear();
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		/// <summary>The asset at path as that type (a component of a prefab for a component type); null when there is none.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance;
			bool asText = typeof(TextAsset).IsAssignableFrom(type);
			Object asset = Cached(path + (asText ? "|text" : ""), delegate { return Read(path, asText); });
			GameObject prefab = asset as GameObject;
			if (prefab != null && typeof(Component).IsAssignableFrom(type))
			{
				return prefab.GetComponent(type);
			}
			if (asset != null && type.IsInstanceOfType(asset))
			{
				return asset;
			}
			if (SerializedFields.IsEngineType(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject) && type != typeof(Object) && type != typeof(AudioClip))
			{
				return Cached(path + "|" + type.Name, delegate { return SerializedFields.BlankEngineObject(type, Path.GetFileName(path), null); });
			}
			return null;
		}

		static Object Cached(string key, Func<Object> read)
		{
			Object asset;
			if (!cache.TryGetValue(key, out asset) || !asset)
			{
				asset = read();
				if (asset != null)
				{
					cache[key] = asset;
				}
			}
			return asset;
		}

		static Object Read(string path, bool asText)
		{
			string file = FindFile(path, asText);
			if (file == null)
			{
				return null;
			}
			string name = Path.GetFileName(path);
			if (!asText && file.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
			{
				try
				{
					return AssetReader.Read(File.ReadAllText(file), name);
				}
				catch (Exception e)
				{
					Debug.LogError("Resources: cannot read " + path + ": " + e.Message);
					return null;
				}
			}
			TextAsset text = new TextAsset(File.ReadAllBytes(file));
			text.name = name;
			return text;
		}

		static string FindFile(string path, bool asText)
		{
			string full = Path.Combine(Root, path);
			string folder = Path.GetDirectoryName(full);
			if (!Directory.Exists(folder))
			{
				return null;
			}
			string json = full + ".json";
			if (!asText && File.Exists(json))
			{
				return json;
			}
			foreach (string file in Directory.GetFiles(folder, Path.GetFileName(full) + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(full))
				{
					return file;
				}
			}
			return null;
		}

		/// <summary>Every asset of the type in the folder at path (and its subfolders), by file name.</summary>
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> found = new List<Object>();
			string folder = Path.Combine(Root, path);
			if (Directory.Exists(folder))
			{
				List<string> files = new List<string>(Directory.GetFiles(folder, "*", SearchOption.AllDirectories));
				files.Sort(StringComparer.Ordinal);
				foreach (string file in files)
				{
					string relative = Path.GetRelativePath(Root, file);
					relative = Path.ChangeExtension(relative, null).Replace('\\', '/');
					Object asset = Load(relative, systemTypeInstance);
					if (asset != null && !found.Contains(asset))
					{
						found.Add(asset);
					}
				}
			}
			return found.ToArray();
		}

		public static Object[] LoadAll(string path)
		{
			return LoadAll(path, typeof(Object));
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			Object[] all = LoadAll(path, typeof(T));
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++)
			{
				result[i] = (T)all[i];
			}
			return result;
		}

		/// <summary>Loads at once; the request is done after a frame.</summary>
		public static ResourceRequest LoadAsync(string path)
		{
			return LoadAsync(path, typeof(Object));
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			return new ResourceRequest(Load(path, type));
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation(null);
		}
	}
}
