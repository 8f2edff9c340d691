// Stand-in for Unity's engine (UnityEngine): saved preferences, kept in playerprefs.json under Application.persistentDataPath.
// Loaded on first use (and again when that folder changes), written on each change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; }
			public Dictionary<string, float> floats { get; set; }
			public Dictionary<string, string> strings { get; set; }
		}

		static Store store;
		static string loadedFrom;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
		}

		static Store Data
		{
			get
			{
				string path = FilePath;
				if (store == null || path != loadedFrom)
				{
					store = null;
					if (File.Exists(path))
					{
						try
						{
							store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path));
						}
						catch (Exception e)
						{
							Debug.LogWarning("PlayerPrefs: unreadable " + path + ": " + e.Message);
						}
					}
					if (store == null)
					{
						store = new Store();
					}
					if (store.ints == null)
					{
						store.ints = new Dictionary<string, int>();
					}
					if (store.floats == null)
					{
						store.floats = new Dictionary<string, float>();
					}
					if (store.strings == null)
					{
						store.strings = new Dictionary<string, string>();
					}
					loadedFrom = path;
				}
				return store;
			}
		}

		public static void Save()
		{
			Store s = Data;
			JsonSerializerOptions options = new JsonSerializerOptions();
			options.WriteIndented = true;
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(s, options));
		}

		static void Remove(Store s, string key)
		{
			s.ints.Remove(key);
			s.floats.Remove(key);
			s.strings.Remove(key);
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Data.ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Store s = Data;
			Remove(s, key);
			s.ints[key] = value;
			Save();
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			float value;
			return Data.floats.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Store s = Data;
			Remove(s, key);
			s.floats[key] = value;
			Save();
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Data.strings.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Store s = Data;
			Remove(s, key);
			s.strings[key] = value;
			Save();
		}

		public static bool HasKey(string key)
		{
			Store s = Data;
			return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Remove(Data, key);
			Save();
		}

		public static void DeleteAll()
		{
			Store s = Data;
			s.ints.Clear();
			s.floats.Clear();
			s.strings.Clear();
			Save();
		}
	}
}
