// Stand-in of the JCloud plug-in's JCloudData: an in-memory key-value store in place of the cloud.
using System.Collections.Generic;

public static class JCloudData
{
	private static readonly Dictionary<string, object> Values = new Dictionary<string, object>();

	public static void SetInt(string key, int value) { Values[key] = value; }
	public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
	public static void SetFloat(string key, float value) { Values[key] = value; }
	public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
	public static void SetString(string key, string value) { Values[key] = value; }
	public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
	public static void DeleteKey(string key) { Values.Remove(key); }
}
