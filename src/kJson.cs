using System;
using System.Collections;
using System.Globalization;
using LitJson;

/// <summary>
/// Reading LitJson data by "/" paths such as "settings/startButton", and its values as plain types.
/// A null node reads as empty, 0 or false.
/// </summary>
public class kJson : kAsset {
	/// <summary>True when every step of the path names a key of an object.</summary>
	public static bool JsonContainsKey(JsonData data, string path) {
		JsonData node = data;
		foreach (string key in path.Split('/')) {
			if (key.Length == 0) continue;
			if (node == null || !node.IsObject || !((IDictionary)node).Contains(key)) return false;
			node = node[key];
		}
		return true;
	}

	/// <summary>
	/// The node at the path; empty steps are skipped, so "" and "a/b/" work. A missing key throws.
	/// </summary>
	public static JsonData JsonGetData(JsonData data, string path) {
		JsonData node = data;
		foreach (string key in path.Split('/')) {
			if (key.Length == 0) continue;
			node = node[key];
		}
		return node;
	}

	/// <summary>Sets the string at the path, adding missing objects on the way, and returns data.</summary>
	public static JsonData JsonSetData(JsonData data, string path, string value) {
		string[] keys = path.Trim('/').Split('/');
		JsonData node = data;
		for (int i = 0; i < keys.Length - 1; i++) {
			if (!JsonContainsKey(node, keys[i])) node[keys[i]] = new JsonData();
			node = node[keys[i]];
		}
		node[keys[keys.Length - 1]] = value;
		return data;
	}

	public static string JsonToString(JsonData data) {
		if (data == null) return string.Empty;
		if (data.IsString) return (string)data;
		return data.ToString();
	}

	public static int JsonToInt(JsonData data) {
		if (data == null) return 0;
		if (data.IsInt) return (int)data;
		if (data.IsLong) return (int)(long)data;
		if (data.IsDouble) return (int)(double)data;
		if (data.IsString) return (int)float.Parse((string)data, CultureInfo.InvariantCulture);
		if (data.IsBoolean) return (bool)data ? 1 : 0;
		return 0;
	}

	public static float JsonToFloat(JsonData data) {
		if (data == null) return 0f;
		if (data.IsDouble) return (float)(double)data;
		if (data.IsInt) return (int)data;
		if (data.IsLong) return (long)data;
		if (data.IsString) return float.Parse((string)data, CultureInfo.InvariantCulture);
		if (data.IsBoolean) return (bool)data ? 1f : 0f;
		return 0f;
	}

	/// <summary>A boolean, a non-zero number, or a string such as "true", "1" or "yes".</summary>
	public static bool JsonToBoolean(JsonData data) {
		if (data == null) return false;
		if (data.IsBoolean) return (bool)data;
		if (data.IsInt || data.IsLong || data.IsDouble) return JsonToFloat(data) != 0f;
		if (data.IsString) return kConverter.StringToBoolean((string)data);
		return false;
	}

	public static bool JsonToBool(JsonData data) {
		return JsonToBoolean(data);
	}

	/// <summary>
	/// Text as loaded from a file or the web, made ready for JsonMapper: without a byte order mark
	/// and the whitespace around it.
	/// </summary>
	public static string CleanJsonDataString(string text) {
		if (text == null) return string.Empty;
		return text.Trim().TrimStart('\uFEFF').Trim();
	}
}
