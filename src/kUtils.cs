using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Small helpers for strings, sorting, numbers and screen coordinates.
/// </summary>
public static class kUtils {
	public static bool StringEmpty(string s) {
		return string.IsNullOrEmpty(s);
	}

	/// <summary>Compares ignoring case unless caseSensitive; null equals only null.</summary>
	public static bool StringsEqual(string a, string b, bool caseSensitive = false) {
		return string.Equals(a, b, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
	}

	public static bool StringContains(string s, string part, bool caseSensitive) {
		if (s == null || part == null) return false;
		return s.IndexOf(part, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) >= 0;
	}

	public static bool IsStringInArray(string s, string[] array, bool caseSensitive) {
		if (array == null) return false;
		for (int i = 0; i < array.Length; i++) if (StringsEqual(s, array[i], caseSensitive)) return true;
		return false;
	}

	/// <summary>Line breaks become spaces, so the text stands on one line.</summary>
	public static string RemoveNewlines(string s) {
		if (s == null) return string.Empty;
		return s.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
	}

	/// <summary>The line with the most characters.</summary>
	public static string GetLongestLine(string s) {
		string longest = string.Empty;
		if (s == null) return longest;
		foreach (string line in s.Split('\n')) if (line.Length > longest.Length) longest = line;
		return longest;
	}

	/// <summary>The file name of a path or URL, without folders and extension: "img/map.png" gives "map".</summary>
	public static string ExtractName(string path) {
		if (path == null) return string.Empty;
		string name = path.Substring(path.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
		int dot = name.LastIndexOf('.');
		return dot > 0 ? name.Substring(0, dot) : name;
	}

	/// <summary>True for a URL that starts with a scheme such as "http://".</summary>
	public static bool HasProtocol(string url) {
		return url != null && url.IndexOf("://", StringComparison.Ordinal) > 0;
	}

	/// <summary>The URL without its scheme: "https://a.b/c" gives "a.b/c".</summary>
	public static string RemoveProtocol(string url) {
		if (!HasProtocol(url)) return url;
		return url.Substring(url.IndexOf("://", StringComparison.Ordinal) + 3);
	}

	public static void CopyTextToClipboard(string text) {
		GUIUtility.systemCopyBuffer = text;
	}

	/// <summary>
	/// The text cut down, with "..." at its end, until it fits the width on one line.
	/// </summary>
	public static string EllipsizeString(string text, float width, GUIStyle style) {
		if (StringEmpty(text) || style.CalcSize(new GUIContent(text)).x <= width) return text;
		int length = text.Length;
		while (length > 0 && style.CalcSize(new GUIContent(text.Substring(0, length).TrimEnd() + "...")).x > width) length--;
		return text.Substring(0, length).TrimEnd() + "...";
	}

	/// <summary>
	/// The text cut down, with "..." at its end, until it fits the box when wrapped at the width.
	/// </summary>
	public static string EllipsizeString(string text, int width, int height, GUIStyle style) {
		style = new GUIStyle(style);
		style.wordWrap = true;
		if (StringEmpty(text) || style.CalcHeight(new GUIContent(text), width) <= height) return text;
		int length = text.Length;
		while (length > 0 && style.CalcHeight(new GUIContent(text.Substring(0, length).TrimEnd() + "..."), width) > height) length--;
		return text.Substring(0, length).TrimEnd() + "...";
	}

	/// <summary>Sorts the array in place with the compiled UnityScript comparer.</summary>
	public static void SelectionSort(object[] array, CompilerGenerated.ItemComparer compare) {
		SelectionSort(array, new Comparison<object>(compare));
	}

	/// <summary>
	/// Sorts the array in place, ascending by compare. Generic, so a method group argument picks
	/// this overload rather than the CompilerGenerated.ItemComparer one.
	/// </summary>
	public static void SelectionSort<T>(T[] array, Comparison<object> compare) {
		for (int i = 0; i < array.Length - 1; i++) {
			int min = i;
			for (int j = i + 1; j < array.Length; j++) if (compare(array[j], array[min]) < 0) min = j;
			if (min != i) {
				T temp = array[i];
				array[i] = array[min];
				array[min] = temp;
			}
		}
	}

	/// <summary>Sorts the strings in place, ordinal, and returns the same array.</summary>
	public static string[] QuickSortString(string[] array) {
		Array.Sort(array, StringComparer.Ordinal);
		return array;
	}

	public static float IncreaseByPercent(float value, float percent) {
		return value * (1f + percent / 100f);
	}

	/// <summary>Where value lies between min (0) and max (1), clamped.</summary>
	public static float NormalizeMinMax(float value, float min, float max) {
		if (max == min) return value < min ? 0f : 1f;
		return Mathf.Clamp01((value - min) / (max - min));
	}

	public static float GetMinimumValue(float[] values) {
		return Mathf.Min(values);
	}

	public static bool IsLayerInLayerMask(int layer, int layerMask) {
		return (layerMask & (1 << layer)) != 0;
	}

	/// <summary>The mean position of the lines' objects.</summary>
	public static Vector3 AveragePosition(kLine[] lines) {
		Vector3 sum = Vector3.zero;
		int count = 0;
		for (int i = 0; i < lines.Length; i++) {
			if (lines[i]) {
				sum += lines[i].transform.position;
				count++;
			}
		}
		return count > 0 ? sum / count : sum;
	}

	/// <summary>Screen (bottom-origin) y to GUI (top-origin) y, or back.</summary>
	public static float ReverseY(float y) {
		return Screen.height - y;
	}

	public static Vector2 ReverseY(Vector2 position) {
		return new Vector2(position.x, Screen.height - position.y);
	}

	public static Vector2 ReverseY(Vector3 position) {
		return new Vector2(position.x, Screen.height - position.y);
	}

	public static Rect ReverseY(Rect rect) {
		return new Rect(rect.x, Screen.height - rect.y - rect.height, rect.width, rect.height);
	}

	/// <summary>For a coroutine: waits the given number of frames.</summary>
	public static IEnumerator WaitFrames(int frames) {
		for (int i = 0; i < frames; i++) yield return null;
	}
}
