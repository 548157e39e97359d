/*
 * Turns on-screen text into spoken audio. Handlers for hints, text clicks, control buttons and
 * pages set the current source type and call GetSpeech. GetSpeech splits the text into chunks of
 * up to 100 characters at sentence marks and requests one audio download per chunk through
 * k.downloadManager. Each chunk is queued as a TextToSpeechData in speechData. Update plays the
 * queue in order on a single AudioSource and can cut a clip at its last non-silent sample.
 * StopAudio stops playback and drops the queue; StopAudio(type) acts only when the current source
 * matches.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class TextToSpeechData : object
{
	/// <summary>
	/// Text of this chunk, as requested for audio.
	/// </summary>
	public string chunk;

	public WWW speech;

	/// <summary>
	/// Source that queued the chunk, such as "Hint" or "InfoPage"; the crop rule in GetSpeech
	/// compares it between neighbours.
	/// </summary>
	public string speechType;

	/// <summary>
	/// Set by Update when the chunk's clip starts and cleared when the chunk is finished.
	/// </summary>
	public bool isPlaying;

	/// <summary>
	/// When true, Update treats the chunk as finished once playback passes endTime, which skips
	/// trailing silence.
	/// </summary>
	public bool cropEndSilence;

	/// <summary>
	/// Seconds into the clip of the last sample above zero, found by Update when the clip starts.
	/// </summary>
	public float endTime;

	/// <summary>
	/// Null once the chunk has played or was cancelled in test mode; Update skips such entries.
	/// </summary>
	private DownloadStruct speechDownload;

	private bool __initialized;

	public TextToSpeechData(string _chunk, DownloadStruct _speech)
	{
		if (!__initialized)
		{
			chunk = string.Empty;
			speech = new WWW(string.Empty);
			speechType = string.Empty;
			__initialized = true;
		}
		chunk = _chunk;
		speechDownload = _speech;
	}

	public TextToSpeechData(string _chunk, DownloadStruct _speech, string _speechType)
	{
		if (!__initialized)
		{
			chunk = string.Empty;
			speech = new WWW(string.Empty);
			speechType = string.Empty;
			__initialized = true;
		}
		chunk = _chunk;
		speechDownload = _speech;
		speechType = _speechType;
	}

	public virtual DownloadStruct GetDownload()
	{
		return speechDownload;
	}

	public virtual void SetDownload(DownloadStruct _download)
	{
		speechDownload = _download;
	}
}

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/TextToSpeech")]
public class kTextToSpeech : kAsset
{
	/// <summary>
	/// Logs each request. In StopAudio it keeps the queue with its downloads detached instead of
	/// emptying it. Awake switches it off.
	/// </summary>
	public bool testMode;

	/// <summary>
	/// Chunks in play order: GetSpeech appends, Update plays from the front and StopAudio clears.
	/// </summary>
	public TextToSpeechData[] speechData;

	private string RENDER_TTS_URL;

	private string RENDER_CACHE_URL;

	private GameObject speakerObject;

	/// <summary>
	/// Source of the current request, set by each handler just before GetSpeech and copied into
	/// every chunk.
	/// </summary>
	private string speechType;

	public kTextToSpeech()
	{
		speechData = new TextToSpeechData[0];
		RENDER_TTS_URL = "http://speech.service.example/api/convert";
		RENDER_CACHE_URL = "http://speech.service.example/api/cache";
		speechType = string.Empty;
	}

	public virtual void Awake()
	{
		bool flag = false;
		testMode = flag;
		Create();
	}

	/// <summary>
	/// Makes the speaker object with an AudioSource only once. It is attached through the scene's
	/// kTemporary and active only while kGlobals.textToSpeech is on.
	/// </summary>
	public virtual void Create()
	{
		if (!speakerObject)
		{
			kTemporary kTemporary = (kTemporary)UnityEngine.Object.FindObjectOfType(typeof(kTemporary));
			speakerObject = new GameObject("TTS Audio (TextToSpeech)", new Type[1] { typeof(AudioSource) });
			kTemporary.Attach(speakerObject);
			speakerObject.SetActive(kGlobals.textToSpeech);
		}
	}

	public virtual AudioSource GetSpeaker()
	{
		Create();
		return !speakerObject ? null : speakerObject.GetComponent<AudioSource>();
	}

	public virtual string GetSpeechType()
	{
		return speechType;
	}

	public virtual void OnHintShow(object[] @params)
	{
		// Only the language mode is read from the event; the text itself comes from the current
		// hint.
		HintStruct hintStruct = (HintStruct)RuntimeServices.Coerce(@params[0], typeof(HintStruct));
		speechType = "Hint";
		if (hintStruct.languageMode == TextLanguageMode.Secondary)
		{
			GetSpeech(((kHint)k.textHint).GetHint().rawText, kData.secondaryLanguage.id);
		}
		else
		{
			GetSpeech(((kHint)k.textHint).GetHint().rawText);
		}
	}

	public virtual void OnHintHide(object[] @params)
	{
		StopAudio("Hint");
	}

	public virtual void OnText2DClick(object[] @params)
	{
		kText2D textObj = (kText2D)RuntimeServices.Coerce(@params[0], typeof(kText2D));
		TextRegion textRegion = (TextRegion)@params[1];
		// Speaks only clicks on the text region of an unhidden object while the game window is not
		// enabled.
		if (textRegion == TextRegion.Text && textObj.GetHiddenState() == 0 && !k.textGameWindow.enabled)
		{
			speechType = "Text2D";
			if (textObj.GetLanguageMode() == TextLanguageMode.Secondary)
			{
				GetSpeech(textObj.GetRawText(), kData.secondaryLanguage.id);
			}
			else
			{
				GetSpeech(textObj.GetRawText());
			}
		}
	}

	public virtual void OnText3DClick(object[] @params)
	{
		kText3D textObj = (kText3D)RuntimeServices.Coerce(@params[0], typeof(kText3D));
		TextRegion textRegion = (TextRegion)@params[1];
		if (textRegion == TextRegion.Text && textObj.GetHiddenState() == 0 && !k.textGameWindow.enabled)
		{
			speechType = "Text3D";
			if (textObj.GetLanguageMode() == TextLanguageMode.Secondary)
			{
				GetSpeech(textObj.GetRawText(), kData.secondaryLanguage.id);
			}
			else
			{
				GetSpeech(textObj.GetRawText());
			}
		}
	}

	public virtual void OnControlButtonClick(object[] @params)
	{
		ControlButtonStruct controlButtonStruct = (ControlButtonStruct)RuntimeServices.Coerce(@params[0], typeof(ControlButtonStruct));
		speechType = "ControlButton";
		GetSpeech(controlButtonStruct.label.GetRawText());
	}

	public virtual void OnPageHide(object[] @params)
	{
		StopAudio("InfoPage");
		StopAudio("HelpPage");
	}

	public virtual void OnPageShow(object[] @params)
	{
		kPage kPage = (kPage)RuntimeServices.Coerce(@params[0], typeof(kPage));
		string id = kPage.GetId();
		// Help pages read their content. The info page is skipped while any ExternalAudio of type
		// Audio is playing its AudioSource.
		if (id == kConstants.PAGE_ID_HELP)
		{
			GetSpeechByType(k.helpPage.GetContentRawTexts(), "HelpPage");
		}
		else if (id == kConstants.PAGE_ID_INFO)
		{
			int num = 0;
			ExternalAudio[] array = UnityEngine.Object.FindObjectsOfType<ExternalAudio>();
			for (int length = array.Length; num < length; num++)
			{
				if (array[num].type == ExternalAudioType.Audio && array[num].gameObject.GetComponent<AudioSource>().isPlaying)
				{
					return;
				}
			}
			GetSpeechByType(k.infoPage.GetInfo(), "InfoPage");
		}
	}

	public virtual void GetSpeechByType(string _text, string _type)
	{
		speechType = _type;
		GetSpeech(_text);
	}

	public virtual void GetSpeech(string text)
	{
		GetSpeech(text, kData.language.id);
	}

	/// <summary>
	/// Null or blank text is ignored, and nothing is queued while kGlobals.textToSpeech is off. The
	/// one-argument overload uses kData.language.id.
	/// </summary>
	public virtual void GetSpeech(string text, string lang)
	{
		int index = default(int);
		if (text != null)
		{
			if (text.Trim() != string.Empty)
			{
				if (testMode)
				{
					UnityEngine.Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, " ["), lang), "]"), (!(speechType != string.Empty)) ? string.Empty : RuntimeServices.op_Addition(" - ", speechType)));
				}
				if (kGlobals.textToSpeech)
				{
					TextToSpeechData currentSpeechData = GetCurrentSpeechData();
					// Stops and clears the queue unless the current chunk is a ControlButton one
					// and the new request is of another type; in that case the new chunks queue
					// behind it.
					if (currentSpeechData == null || !(currentSpeechData.speechType == "ControlButton") || speechType == "ControlButton")
					{
						StopAudio();
					}
					string[] array = FormatText(text);
					for (index = 0; index < array.Length; index++)
					{
						if (!string.IsNullOrEmpty(array[index]) && !(array[index].Trim() == string.Empty))
						{
							// The request path holds the base address, the alternate language id,
							// the chunk count, the chunk index, the chunk length and the Base64
							// chunk. E.g. for the first of three 42-character chunks, those middle
							// segments read 3/0/42.
							string chunk = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RENDER_TTS_URL, "/"), FormatLanguage(lang)), "/"), (object)array.Length), "/"), (object)index), "/"), (object)array[index].Length), "/"), kConverter.EncodeBase64(array[index]));
							TextToSpeechData textToSpeechData = new TextToSpeechData(array[index], k.downloadManager.CreateDownload(chunk), speechType);
							TextToSpeechData obj = textToSpeechData;
							// Silence is cropped when the chunk does not end with a sentence mark,
							// or when its last word parses as a number.
							bool result = !WordEndsWithMark(array[index]);
							if (!result)
							{
								result = IsLastWordNumber(array[index]);
							}
							if (!result && index < array.Length - 1 && IsWordNegativeNumber(array[index + 1]))
							{
								result = !WordEndsWithMark(array[index]) || IsLastWordNumber(array[index]);
							}
							obj.cropEndSilence = result;
							speechData = (TextToSpeechData[])RuntimeServices.AddArrays(typeof(TextToSpeechData), speechData, new TextToSpeechData[1] { textToSpeechData });
						}
					}
					index = 0;
					// The last chunk of one source keeps its trailing silence when the next queued
					// chunk comes from a different source.
					while (index < speechData.Length - 1)
					{
						if (speechData[index].speechType != speechData[index + 1].speechType)
						{
							speechData[index].cropEndSilence = false;
						}
						index++;
					}
				}
			}
		}
	}

	public virtual void StopAudio()
	{
		// Stops the current clip. Test mode then detaches every chunk's download; otherwise the
		// queue is emptied.
		AudioClip clip = speakerObject.GetComponent<AudioSource>().clip;
		if (clip && speakerObject.GetComponent<AudioSource>().isPlaying)
		{
			speakerObject.GetComponent<AudioSource>().Stop();
		}
		if (testMode)
		{
			int i = 0;
			TextToSpeechData[] array = speechData;
			for (int length = array.Length; i < length; i++)
			{
				array[i].SetDownload(null);
				array[i].isPlaying = false;
			}
		}
		else
		{
			speechData = new TextToSpeechData[0];
		}
	}

	public virtual void StopAudio(string _type)
	{
		// Acts only when the current request came from this source, so hiding a hint does not cut
		// off page speech.
		if (kUtils.StringsEqual(speechType, _type))
		{
			StopAudio();
			speechType = string.Empty;
		}
	}

	public virtual void Update()
	{
		int index = default(int);
		// Stays true only up to the first entry that still has a download. Only that entry may
		// start or finish, so a later chunk never plays before an earlier one is done.
		bool flag = true;
		for (index = 0; index < speechData.Length; index++)
		{
			if (speechData[index] == null || speechData[index].GetDownload() == null)
			{
				continue;
			}
			if (speechData[index].GetDownload().isDone)
			{
				if (!speechData[index].isPlaying && flag)
				{
					// The downloaded data is decoded as Ogg Vorbis.
					speakerObject.GetComponent<AudioSource>().clip = speechData[index].GetDownload().GetAudioClip(false, false, AudioType.OGGVORBIS);
					speakerObject.GetComponent<AudioSource>().Play();
					speechData[index].isPlaying = true;
					if (speakerObject.GetComponent<AudioSource>().clip && speakerObject.GetComponent<AudioSource>().clip.samples > 0)
					{
						float[] array = new float[speakerObject.GetComponent<AudioSource>().clip.samples * speakerObject.GetComponent<AudioSource>().clip.channels];
						speakerObject.GetComponent<AudioSource>().clip.GetData(array, 0);
						// Scans backwards for the last sample above zero; e.g. index 22050 at
						// 44100 Hz gives an endTime of 0.5 seconds.
						for (int sampleIndex = array.Length - 1; sampleIndex >= 0; sampleIndex--)
						{
							if (array[sampleIndex] > 0f)
							{
								speechData[index].endTime = (float)sampleIndex / (float)speakerObject.GetComponent<AudioSource>().clip.frequency;
								break;
							}
						}
					}
				}
				// A chunk is finished when the source stops or, for cropped chunks, once playback
				// passes endTime.
				bool flag2 = !speakerObject.GetComponent<AudioSource>().isPlaying;
				if (speechData[index].cropEndSilence && speakerObject.GetComponent<AudioSource>().time > speechData[index].endTime)
				{
					flag2 = true;
				}
				if (speechData[index].isPlaying && flag2 && flag)
				{
					// Dropping the download makes the loop skip this entry, so the next entry
					// becomes first on the next frame.
					speechData[index].SetDownload(null);
					speechData[index].isPlaying = false;
				}
			}
			flag = false;
		}
	}

	public virtual string FormatLanguage(string lang)
	{
		return LanguageData.GetAlternateLanguageId(lang);
	}

	/// <summary>
	/// Maps each HTML_SUBS entry to the HTML_CHARS entry at the same index. It then strips b, i and
	/// u tags and turns underscores and newlines into spaces. Finally it packs space-terminated
	/// words into chunks.
	/// </summary>
	public virtual string[] FormatText(string text)
	{
		int index = default(int);
		for (index = 0; index < kConstants.HTML_CHARS.Length; index++)
		{
			text = text.Replace(kConstants.HTML_SUBS[index], kConstants.HTML_CHARS[index]);
		}
		text = text.Replace("/<b>", string.Empty).Replace("<b>/", string.Empty).Replace("<b>", string.Empty)
			.Replace("</b>", string.Empty)
			.Replace("<i>", string.Empty)
			.Replace("</i>", string.Empty)
			.Replace("<u>", string.Empty)
			.Replace("</u>", string.Empty)
			.Replace("_", " ");
		text = text.Replace("\n", " ");
		string[] array = text.Split(" "[0]);
		string[] array2 = new string[0];
		string text2 = string.Empty;
		for (index = 0; index < array.Length; index++)
		{
			array[index] = RuntimeServices.op_Addition(array[index], " ");
		}
		string[] array3 = array;
		int i = 0;
		int num = array3.Length;
		while (true)
		{
			if (i < num)
			{
				string word = array3[i];
				string text3 = text2;
				text2 = RuntimeServices.op_Addition(text2, word);
				// A word that would push the chunk past 100 characters, or a negative number,
				// starts a new chunk. The chunk before it is stored, even when empty.
				if (text2.Length <= 100 && !IsWordNegativeNumber(word))
				{
					// A chunk ends after ". " unless the word parses as a number. So "Version 2.
					// Next" stays in one chunk, because "2." parses.
					if (WordEndsWithMark(text2, ". ") && !IsWordNumber(word))
					{
						array2 = (string[])RuntimeServices.AddArrays(typeof(string), array2, new string[1] { RuntimeServices.op_Addition(text3, word) });
						text2 = string.Empty;
					}
					else if (WordEndsWithMark(text2, "? "))
					{
						array2 = (string[])RuntimeServices.AddArrays(typeof(string), array2, new string[1] { RuntimeServices.op_Addition(text3, word) });
						text2 = string.Empty;
					}
					else if (WordEndsWithMark(text2, "! "))
					{
						array2 = (string[])RuntimeServices.AddArrays(typeof(string), array2, new string[1] { RuntimeServices.op_Addition(text3, word) });
						text2 = string.Empty;
					}
					else if (WordEndsWithMark(text2, "; "))
					{
						array2 = (string[])RuntimeServices.AddArrays(typeof(string), array2, new string[1] { RuntimeServices.op_Addition(text3, word) });
						text2 = string.Empty;
					}
					i++;
					continue;
				}
				array2 = (string[])RuntimeServices.AddArrays(typeof(string), array2, new string[1] { text3 });
				text2 = word;
				i++;
				continue;
			}
			// The remainder is always added, so the result can end with an empty chunk, which
			// GetSpeech skips.
			array2 = (string[])RuntimeServices.AddArrays(typeof(string), array2, new string[1] { text2 });
			return array2;
		}
	}

	public virtual bool WordEndsWithMark(string word)
	{
		string[] array = new string[4] { ". ", "? ", "! ", "; " };
		int index = default(int);
		for (index = 0; index < array.Length; index++)
		{
			if (WordEndsWithMark(word, array[index]))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Suffix test; returns false when word is shorter than mark.
	/// </summary>
	public virtual bool WordEndsWithMark(string word, string mark)
	{
		bool result = word.Length >= mark.Length;
		if (result)
		{
			result = word.Substring(word.Length - mark.Length) == mark;
		}
		return result;
	}

	/// <summary>
	/// Parses the last space-separated word of the trimmed text as a float.
	/// </summary>
	public virtual bool IsLastWordNumber(string text)
	{
		int index = default(int);
		string[] array = new string[1] { ". " };
		string[] array2 = text.Trim().Split(" "[0]);
		string word = array2[array2.Length - 1];
		for (index = 0; index < array.Length; index++)
		{
			word = word.Replace(array[index], string.Empty);
		}
		return IsWordNumber(word);
	}

	public virtual bool IsWordNumber(string word)
	{
		word = word.Trim();
		float result = default(float);
		return float.TryParse(word, out result);
	}

	/// <summary>
	/// True for words like "-5": after trimming there are at least two characters, a leading "-",
	/// and a second character that parses as a number. "-" alone or "-x" gives false.
	/// </summary>
	public virtual bool IsWordNegativeNumber(string word)
	{
		bool result = false;
		if (word.Length > 1)
		{
			word = word.Trim();
			float number = default(float);
			result = word.Length > 1 && kUtils.StringsEqual(word.Substring(0, 1), "-") && float.TryParse(word.Substring(1, 1), out number);
		}
		return result;
	}

	public virtual void OnPopupMenuItemTextToSpeechClick(object[] @params)
	{
		StopAudio();
	}

	public virtual void OnLanguageChanged(object[] @params)
	{
		StopAudio();
	}

	/// <summary>
	/// Returns the latest entry that is playing; otherwise the last queued entry, or null when the
	/// queue is empty.
	/// </summary>
	public virtual TextToSpeechData GetCurrentSpeechData()
	{
		for (int num = speechData.Length - 1; num >= 0; num--)
		{
			if (speechData[num].isPlaying)
			{
				return speechData[num];
			}
		}
		return (speechData.Length <= 0) ? null : speechData[speechData.Length - 1];
	}

	public virtual void Main()
	{
	}
}
