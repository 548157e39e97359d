/*
 * Repairs paired HTML-like tags and bracket characters in multi-line text. FixTags cuts each line
 * into text and tag pieces. It carries each tag's running count and an "open" flag from line to
 * line, so a tag left open on one line is added again around the next lines. A final pass over all
 * lines then rewrites every occurrence as opening or closing by its alternating count.
 * FixParenthesis applies the same alternation to bracket characters. In the editor, the ToArabic
 * and PAR checkboxes act as one-shot buttons through OnValidate.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public partial class HTMLTagsFixer : MonoBehaviour
{
	[Serializable]
	public partial class TaggedSentence : object
	{
		/// <summary>
		/// Copy of the first split; later edits to Splits leave it unchanged.
		/// </summary>
		public List<string> OriginalSplits;

		/// <summary>
		/// Text and tag pieces in line order; ApplyFix inserts extra tags at its ends and
		/// IdentifyTagsStartingAndEnding rewrites tag pieces in place.
		/// </summary>
		public List<string> Splits;

		/// <summary>
		/// Occurrences of each tag in this line, indexed like tags and filled by ApplyFix.
		/// </summary>
		public int[] tagsCount;

		public string[] tags;

		/// <summary>
		/// With tags {"&lt;b&gt;"}, "a&lt;b&gt;c&lt;/b&gt;" is cut into "a", "&lt;b&gt;", "c",
		/// "&lt;/b&gt;" and a trailing empty piece.
		/// </summary>
		public TaggedSentence(string taggedText, string[] tags)
		{
			Splits = new List<string>(HTMLTagsFixer.SplitIntoStringAndTags(taggedText, tags));
			OriginalSplits = new List<string>(Splits);
			this.tags = tags;
			tagsCount = new int[tags.Length];
		}

		/// <summary>
		/// Counts this line's occurrences of one tag and uses the running total to decide whether
		/// to add the tag at a line edge. It returns whether the tag stays open for the next line.
		/// SplitIntoLines calls it on the reversed Splits, so Insert(0) puts the tag at the end of
		/// the real line and Add puts it at the start.
		/// </summary>
		public virtual bool ApplyFix(int tagIndex, int currentTagsCount, bool bSearchMode)
		{
			int index = default(int);
			bool closedInSearchMode = false;
			for (index = 0; index < Splits.Count; index++)
			{
				if (!IsATag(Splits[index]))
				{
					continue;
				}
				int tagIndexFromTagsArray = HTMLTagsFixer.GetTagIndexFromTagsArray(Splits[index], tags);
				if (tagIndex != tagIndexFromTagsArray)
				{
					continue;
				}
				// Opening and closing forms both count, because GetTagIndexFromTagsArray strips
				// the slash.
				tagsCount[tagIndex]++;
				// A tag carried open from an earlier line counts as closed at its first occurrence
				// here.
				if (bSearchMode)
				{
					closedInSearchMode = true;
					bSearchMode = false;
				}
			}
			int num = tagsCount[tagIndex] + currentTagsCount;
			// An odd total means the tag is left open after this line; e.g. a previous total of 0
			// plus one "<b>" here gives 1.
			bool flag = num % 2 != 0;
			string text = tags[tagIndex];
			if (closedInSearchMode)
			{
				Splits.Insert(0, text);
			}
			// The tag is still open and this line does not contain it, so the whole line is
			// wrapped with the tag at both ends and the open state carries on.
			if (bSearchMode)
			{
				if (tagsCount[tagIndex] == 0)
				{
					Splits.Insert(0, text);
					Splits.Add(text);
				}
				else if (!flag)
				{
					bSearchMode = false;
					Splits.Insert(0, text);
				}
				else
				{
					Splits.Add(text);
				}
			}
			else if (flag)
			{
				// The tag opens in this line and is not closed. It is added at the start of the
				// real line, and the next line begins in search mode.
				bSearchMode = true;
				Splits.Add(text);
			}
			return bSearchMode;
		}

		public virtual void Reverse()
		{
			Splits.Reverse();
		}

		/// <summary>
		/// Rewrites each occurrence of one tag by its position in a count that continues across
		/// lines. All slashes are removed, then odd positions stay opening and even positions get
		/// "/" after "&lt;". E.g. with currentCount 1, the next "&lt;b&gt;" becomes the 2nd and
		/// turns into "&lt;/b&gt;".
		/// </summary>
		public virtual int IdentifyTagsStartingAndEnding(int tagIndex, int currentCount)
		{
			int current = currentCount;
			int index = default(int);
			for (index = 0; index < Splits.Count; index++)
			{
				if (!IsATag(Splits[index]))
				{
					continue;
				}
				int tagIndexFromTagsArray = HTMLTagsFixer.GetTagIndexFromTagsArray(Splits[index], tags);
				if (tagIndex != tagIndexFromTagsArray)
				{
					continue;
				}
				current++;
				Splits[index] = Splits[index].Replace("/", string.Empty);
				if (current % 2 == 0)
				{
					Splits[index] = Splits[index].Insert(1, "/");
				}
			}
			return current;
		}

		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			int index = default(int);
			for (index = 0; index < Splits.Count; index++)
			{
				stringBuilder.Append(Splits[index]);
			}
			return stringBuilder.ToString();
		}
	}

	public string text;

	public string converted;

	public string[] tagtemplates;

	public List<TaggedSentence> sentences;

	public bool ToArabic;

	public bool PAR;

	public string PAR_types;

	public HTMLTagsFixer()
	{
		text = string.Empty;
		converted = string.Empty;
		// Default templates for the inspector; FixTags takes its own tag list and does not read
		// these.
		tagtemplates = new string[5] { "<strong>", "<p>", "<sup>", "<b>", "<i>" };
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// Each checkbox runs its action once and resets itself. ToArabic stores the
	/// kConverter.TextToRTL result in converted, and PAR logs the bracket-fixed text.
	/// </summary>
	public virtual void OnValidate()
	{
		if (ToArabic)
		{
			ToArabic = false;
			converted = kConverter.TextToRTL(text, (float)100, new GUIStyle(), false, false, false, this);
		}
		if (PAR)
		{
			PAR = false;
			UnityEngine.Debug.Log((object)FixParenthesis(text, PAR_types));
		}
	}

	/// <summary>
	/// parenthesis lists pairs, with the opening character at even positions and its closing one
	/// right after, e.g. "()[]". Counts per pair run across all lines. Each line is walked from its
	/// end: a bracket whose count becomes odd turns into the closing character, and an even count
	/// gives the opening one. E.g. "(a(" becomes "(a)".
	/// </summary>
	public static string FixParenthesis(string str, string parenthesis)
	{
		int[] array = new int[parenthesis.Length / 2];
		int index = 0;
		int num = 0;
		string[] array2 = str.Split("\n"[0]);
		List<string>[] array3 = new List<string>[array2.Length];
		for (index = 0; index < array3.Length; index++)
		{
			array3[index] = SplitByCharacters(array2[index], parenthesis);
		}
		for (num = 0; num < array3.Length; num++)
		{
			List<string> list = array3[num];
			list.Reverse();
			for (index = 0; index < list.Count; index++)
			{
				// Only one-character pieces can be brackets, because SplitByCharacters emits each
				// delimiter on its own.
				if (list[index].Length == 1)
				{
					int num4 = parenthesis.IndexOf(list[index]);
					if (num4 >= 0)
					{
						int num5 = num4 / 2;
						array[num5]++;
						if (array[num5] % 2 == 0)
						{
							list[index] = parenthesis[num5 * 2].ToString();
						}
						else
						{
							list[index] = parenthesis[num5 * 2 + 1].ToString();
						}
					}
				}
			}
			list.Reverse();
		}
		StringBuilder stringBuilder = new StringBuilder();
		int length = array3.Length;
		index = 0;
		for (num = 0; num < length; num++)
		{
			for (index = 0; index < array3[num].Count; index++)
			{
				stringBuilder.Append(array3[num][index]);
			}
			if (num < length - 1)
			{
				stringBuilder.Append("\n");
			}
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Emits the text before each listed character (empty when delimiters are adjacent or at the
	/// start), then the character itself; trailing text is added only if non-empty. E.g. "a(b"
	/// gives "a", "(", "b".
	/// </summary>
	public static List<string> SplitByCharacters(string str, string characters)
	{
		int num = 0;
		int num2 = 0;
		List<string> list = new List<string>();
		num = 0;
		while (num < str.Length)
		{
			if (characters.Contains(str[num].ToString()))
			{
				list.Add(str.Substring(num2, num - num2));
				list.Add(str[num].ToString());
				num2 = num + 1;
			}
			num++;
		}
		if (num2 < num)
		{
			list.Add(str.Substring(num2, num - num2));
		}
		return list;
	}

	public static string FixTags(string arabicText, string[] tags)
	{
		List<TaggedSentence> list = SplitIntoLines(arabicText, tags);
		// Stores the lines on the scene's first HTMLTagsFixer, when one exists, so they show in
		// the inspector.
		HTMLTagsFixer fixer = (HTMLTagsFixer)UnityEngine.Object.FindObjectOfType(typeof(HTMLTagsFixer));
		if (fixer)
		{
			fixer.sentences = list;
		}
		return BuildStringFromLines(list);
	}

	public static bool IsATag(string str)
	{
		return str.StartsWith("<") && str.EndsWith(">");
	}

	/// <summary>
	/// Removing every "/" lets a closing tag match its opening template; returns -1 when nothing
	/// matches.
	/// </summary>
	public static int GetTagIndexFromTagsArray(string tag, string[] tags)
	{
		tag = tag.Replace("/", string.Empty);
		int result = default(int);
		for (int i = 0; i < tags.Length; i++)
		{
			if (tag == tags[i])
			{
				result = i;
				return result;
			}
		}
		result = -1;
		return result;
	}

	/// <summary>
	/// Joins the lines with "\n", with no newline after the last one.
	/// </summary>
	public static string BuildStringFromLines(List<TaggedSentence> lines)
	{
		StringBuilder stringBuilder = new StringBuilder();
		int count = lines.Count;
		int num = 0;
		num = 0;
		while (num < count)
		{
			stringBuilder.Append(RuntimeServices.op_Addition(lines[num].ToString(), (num >= count - 1) ? string.Empty : "\n"));
			num++;
		}
		return stringBuilder.ToString();
	}

	public static List<TaggedSentence> SplitIntoLines(string taggedSentences, string[] tags)
	{
		// array2 holds each tag's count over earlier lines, and array3 whether each tag is still
		// open; both pass from one line to the next in tag order.
		string[] array = taggedSentences.Split("\n"[0]);
		List<TaggedSentence> list = new List<TaggedSentence>(array.Length);
		int[] array2 = new int[tags.Length];
		int index = 0;
		int num = 0;
		bool[] array3 = new bool[tags.Length];
		index = 0;
		while (index < array.Length)
		{
			TaggedSentence taggedSentence = new TaggedSentence(array[index], tags);
			// Reversed so that ApplyFix's front and back insertions land at the line's end and
			// start; reversed back afterwards.
			taggedSentence.Reverse();
			num = 0;
			while (num < tags.Length)
			{
				array3[num] = taggedSentence.ApplyFix(num, array2[num], array3[num]);
				array2[num] += taggedSentence.tagsCount[num];
				num++;
			}
			taggedSentence.Reverse();
			list.Add(taggedSentence);
			index++;
		}
		// Runs after every line is fixed, so the opening/closing alternation also sees the added
		// tags.
		list = IdentifyTagsStartingAndEnding(list, tags);
		return list;
	}

	public static List<TaggedSentence> IdentifyTagsStartingAndEnding(List<TaggedSentence> taggedString, string[] tags)
	{
		// One count per tag, shared by all lines, so the alternation continues past line breaks.
		int[] array = new int[tags.Length];
		int index = 0;
		int num = 0;
		index = 0;
		while (index < taggedString.Count)
		{
			num = 0;
			while (num < tags.Length)
			{
				array[num] = taggedString[index].IdentifyTagsStartingAndEnding(num, array[num]);
				num++;
			}
			index++;
		}
		return taggedString;
	}

	public static string[] SplitIntoStringAndTags(string taggedText, string[] genericTags)
	{
		// Builds a lookbehind pattern for the position after any template or its closing form,
		// e.g. "(?<=<b>|</b>|<i>|</i>)". This makes Regex.Split cut right after each tag and keep
		// it.
		string text = "(?<=";
		int index = 0;
		index = 0;
		while (index < genericTags.Length)
		{
			text = RuntimeServices.op_Addition(text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(genericTags[index], "|"), genericTags[index].Insert(1, "/")));
			if (index < genericTags.Length - 1)
			{
				text = RuntimeServices.op_Addition(text, "|");
			}
			index++;
		}
		text = RuntimeServices.op_Addition(text, ")");
		string[] array = System.Text.RegularExpressions.Regex.Split(taggedText, text);
		List<string> list = new List<string>(array.Length * 2);
		index = 0;
		while (index < array.Length)
		{
			// Separates the first "<...>" in a piece from its text. The tag goes first if the
			// piece starts with it, otherwise it goes after the text; empty remainders are
			// dropped.
			int num2 = array[index].IndexOf("<");
			int num3 = array[index].IndexOf(">");
			if (num3 > num2 && num2 >= 0)
			{
				int num4 = num3 - num2 + 1;
				string text2 = array[index].Substring(num2, num4);
				string item = array[index].Remove(num2, num4);
				if (num2 > 0)
				{
					if (item.Length > 0)
					{
						list.Add(item);
					}
					list.Add(text2);
				}
				else
				{
					list.Add(text2);
					if (item.Length > 0)
					{
						list.Add(item);
					}
				}
			}
			else
			{
				list.Add(array[index]);
			}
			index++;
		}
		return list.ToArray();
	}
}
