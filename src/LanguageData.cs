using System.Text;

/// <summary>
/// Language id helpers. Serbian Latin (sr-la) has no data of its own on the services: they are
/// asked for Serbian (sr), and the Cyrillic text they send is transliterated to Latin.
/// </summary>
public class LanguageData : kAsset {
	private static readonly string cyrillic = "АБВГДЂЕЖЗИЈКЛЉМНЊОПРСТЋУФХЦЧЏШабвгдђежзијклљмнњопрстћуфхцчџш";
	private static readonly string[] latin = {
		"A", "B", "V", "G", "D", "Đ", "E", "Ž", "Z", "I", "J", "K", "L", "Lj", "M", "N", "Nj", "O", "P", "R", "S", "T", "Ć", "U", "F", "H", "C", "Č", "Dž", "Š",
		"a", "b", "v", "g", "d", "đ", "e", "ž", "z", "i", "j", "k", "l", "lj", "m", "n", "nj", "o", "p", "r", "s", "t", "ć", "u", "f", "h", "c", "č", "dž", "š"
	};

	/// <summary>The id as the language folders and services write it: "en" gives "EN".</summary>
	public static string GetUppercaseLanguageId(string languageId) {
		return languageId.ToUpper();
	}

	/// <summary>The language whose data stands in for this one: "sr" for "sr-la", otherwise the id itself.</summary>
	public static string GetAlternateLanguageId(string languageId) {
		if (kUtils.StringsEqual(languageId, kConstants.LANGUAGE_SR_LA)) return kConstants.LANGUAGE_SR;
		return languageId;
	}

	/// <summary>Text fetched in the alternate language, in the current language's script.</summary>
	public virtual string GetAlternateLanguageText(string text) {
		if (string.IsNullOrEmpty(text) || !kUtils.StringsEqual(kData.language.id, kConstants.LANGUAGE_SR_LA)) return text;
		StringBuilder result = new StringBuilder(text.Length);
		foreach (char c in text) {
			int index = cyrillic.IndexOf(c);
			if (index < 0) result.Append(c);
			else result.Append(latin[index]);
		}
		return result.ToString();
	}
}
