// Stand-in of the JCloud plug-in's JCloudData: a key-value store in place of the cloud, kept in memory and, when the
// host keeps the prefs in a file, in jcloud.txt in that file's folder.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class JCloudData
{
	private static readonly Dictionary<string, object> Values = new Dictionary<string, object>();
	private static bool _loaded;

	static JCloudData() { Engine.Resetting += () => { Values.Clear(); _loaded = false; }; }

	private static string StoreFile { get { return Engine.PrefsFile == null ? null : Path.Combine(Path.GetDirectoryName(Path.GetFullPath(Engine.PrefsFile)), "jcloud.txt"); } }

	private static Dictionary<string, object> Store
	{
		get
		{
			if (_loaded) return Values;
			_loaded = true;
			if (StoreFile == null || !File.Exists(StoreFile)) return Values;
			foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(StoreFile)))
			{
				if (kv.Value[0] == "int") Values[kv.Key] = int.Parse(kv.Value[1], CultureInfo.InvariantCulture);
				else if (kv.Value[0] == "float") Values[kv.Key] = float.Parse(kv.Value[1], CultureInfo.InvariantCulture);
				else Values[kv.Key] = kv.Value[1];
			}
			return Values;
		}
	}

	private static void Set(string key, object value)
	{
		Store[key] = value;
		Save();
	}

	/// <summary>
	/// Rewrites the whole store to jcloud.txt after each change, or keeps values only in memory
	/// when there is no prefs file; the JCloud plug-in instead puts them in iCloud's key-value
	/// store.
	/// </summary>
	private static void Save()
	{
		if (StoreFile == null) return;
		var saved = new Dictionary<string, string[]>();
		foreach (var kv in Values)
			saved[kv.Key] = new[] { kv.Value is int ? "int" : kv.Value is float ? "float" : "string", kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture) };
		File.WriteAllText(StoreFile, JsonSerializer.Serialize(saved));
	}

	public static void SetInt(string key, int value) { Set(key, value); }
	public static int GetInt(string key, int defaultValue) { return Store.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
	public static void SetFloat(string key, float value) { Set(key, value); }
	public static float GetFloat(string key, float defaultValue) { return Store.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
	public static void SetString(string key, string value) { Set(key, value); }
	public static string GetString(string key, string defaultValue) { return Store.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
	public static void DeleteKey(string key)
	{
		if (Store.Remove(key)) Save();
	}
}
