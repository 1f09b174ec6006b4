// Stand-in of Unity's PlayerPrefs: an in-memory key/value store the host may back with a JSON file.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");

		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

		public static bool HasKey(string key) => values.ContainsKey(key);

		public static void DeleteKey(string key)
		{
			if (values.Remove(key)) Save();
		}

		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}

		public static void Save()
		{
			if (file != null) File.WriteAllText(file, JsonConvert.SerializeObject(values, Formatting.Indented));
		}

		/// <summary>
		/// Every write saves the file at once when one is set, whereas Unity writes to disk only on
		/// Save or when the application quits.
		/// </summary>
		static void Set(string key, object value)
		{
			values[key] = value;
			Save();
		}

		internal static void UseFile(string path)
		{
			values.Clear();
			file = path;
			if (path == null || !File.Exists(path)) return;
			foreach (var p in JObject.Parse(File.ReadAllText(path)).Properties())
				values[p.Name] = p.Value.Type == JTokenType.Integer ? (int)p.Value
					: p.Value.Type == JTokenType.Float ? (float)p.Value : (object)(string)p.Value;
		}

		internal static void Reset()
		{
			values.Clear();
			file = null;
		}
	}
}
