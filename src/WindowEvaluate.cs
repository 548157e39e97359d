/*
 * WindowEvaluate shows a score summary. SetScores stores the counts, picks a reward picture when
 * the score is at least 80% and passes the same values to an optional GUIHierarchyWindowEvaluate.
 * Texts load lazily: UpdateTexts, OnDisable or a language change clears textsUpdated, and the next
 * Update reloads the title and every text and requests speech for the current evaluation. Content
 * reads its labels from the texts dictionary that GetWindowTexts fills, so the texts must be
 * loaded before drawing. Each text comes from an XML child's attributes when xmlChildIndex is
 * above -1, otherwise from the language service JSON under windows/evaluate, with triple dots as
 * the fallback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
[AddComponentMenu("Accessories/Windows/WindowEvaluate")]
public class WindowEvaluate : kWindow
{
	/// <summary>
	/// Pictures drawn from at exactly 100%; imagesRight is used for scores from 80 to 99.
	/// </summary>
	public Texture2D[] imagesExcellent;
	public Texture2D[] imagesRight;
	public bool mirroring;
	/// <summary>
	/// Textures that MirrorTexture returns unchanged; they are matched by reference.
	/// </summary>
	public Texture2D[] mirroringExceptions;
	/// <summary>
	/// -1 selects the JSON service as the text source; any other value indexes dataXML children.
	/// </summary>
	public int xmlChildIndex;

	/// <summary>
	/// While false, the next Update reloads the title and all texts.
	/// </summary>
	protected bool textsUpdated;

	protected int scoreCorrect;
	protected int scoreWrong;
	protected int currentQuestion;
	protected int maxQuestion;
	/// <summary>
	/// textureLeft holds a copy and textureRight the mirrored version; a null one leaves a flexible
	/// space and counts as 70 units of width in Content.
	/// </summary>
	protected Texture2D textureLeft;
	protected Texture2D textureRight;
	protected bool texturesVisible;
	/// <summary>
	/// texts holds the display strings, RTL-converted when the language is right-to-left, and
	/// rawTexts the unconverted ones; both use the same ids.
	/// </summary>
	protected Dictionary<string, string> texts;
	protected Dictionary<string, string> rawTexts;

	protected GUIHierarchyWindowEvaluate guiHierarchyWindowEvaluate;

	public WindowEvaluate()
	{
		imagesExcellent = new Texture2D[0];
		imagesRight = new Texture2D[0];
		mirroring = true;
		mirroringExceptions = new Texture2D[0];
		xmlChildIndex = -1;
		texturesVisible = true;

		texts = new Dictionary<string, string>();
		rawTexts = new Dictionary<string, string>();
	}


	///	<summary> Resets window attributes.
	/// </summary>
	public virtual void Reset()
	{
		// Size scales with skin size and is truncated, e.g. skinSize 1.5 gives 540 by 382 (255 ×
		// 1.5 = 382.5).
		width = (int)(360 * kGlobals.skinSize);
		height = (int)(255 * kGlobals.skinSize);
		closable = false;
		titleAlign = WindowTitleAlign.Center;
		horizontalAlign = HorizontalAlign.Center;
		verticalAlign = VerticalAlign.Center;
	}


	/// <summary>Updates the data displayed by the component.
	/// </summary>
	public override void Update()
	{
		base.Update();

		///	<remarks> This way texts are computed upon request only, and only once. Other
		///	solutions are either OnLanguageChange event, that can be called prior to window
		///	initialization, or Start/OnEnable, which may be slower (executed everytime the
		///	component is toggled).
		/// </remarks>
		if (!textsUpdated)
		{
			GetWindowTitle();
			GetWindowTexts();

			// Speech uses the raw, unconverted text for the current percentage;
			// GetRawEvaluationText reads the texts that GetWindowTexts has just reloaded.
			k.textToSpeech.GetSpeechByType(GetRawEvaluationText(GetScorePercent(scoreCorrect, scoreWrong)), "WindowEvaluate");
			textsUpdated = true;
		}
	}


	///	<summary>Updates window's texts.
	/// </summary>
	public virtual void UpdateTexts()
	{
		///	<remarks> Actual content is placed within Update() function.
		/// </remarks>
		textsUpdated = false;
	}


	/// <summary>Sets window scores and some other in-game parameters.
	/// </summary>
	/// <param name="_scoreCorrect">Correct guesses score.</param>
	/// <param name="_scoreWrong">Wrong guesses score.</param>
	/// <param name="_currentQuestion">Current question number</param>
	/// <param name="_maxQuestion">Maximum question number</param>
	/// <param name="showTextures">If true, returned pictures can be showed.</param>
	public virtual void SetScores(int _scoreCorrect, int _scoreWrong, int _currentQuestion,
		int _maxQuestion, bool showTextures)
	{
		///	<remarks> Function called within game. Texts are then updated upon firstly openning
		///	evaluate window or receiving C# event OnLanguageChange.
		/// </remarks>
		scoreCorrect = _scoreCorrect;
		scoreWrong = _scoreWrong;
		currentQuestion = _currentQuestion;
		maxQuestion = _maxQuestion;

		// texture and scorePercent stay null and 0 unless textures are allowed, so with
		// showTextures false the hierarchy window gets the 0% evaluation text.
		Texture2D texture = null;
		int scorePercent = 0;

		// Clearing first keeps a lower score from showing a picture left over from an earlier
		// call.
		SetTextures(null, null);

		///	<remarks> By default, textures cannot be shown.
		/// </remarks>
		SetTexturesVisible(false);
		if (showTextures)
		{
			texture = null;
			scorePercent = GetScorePercent(scoreCorrect, scoreWrong);
			if (scorePercent == 100)
			{
				texture = GetRandomTexture(imagesExcellent);
				// The left side gets a new unmirrored copy and the right a mirrored one; both are
				// new Texture2D objects unless the picture is an exception.
				SetTextures(SmoothTexture(texture), MirrorTexture(texture));
				SetTexturesVisible(true);
			}
			else if (scorePercent >= 80)
			{
				texture = GetRandomTexture(imagesRight);
				SetTextures(SmoothTexture(texture), MirrorTexture(texture));
				SetTexturesVisible(true);
			}
		}

		if (guiHierarchyWindowEvaluate != null)
		{
			guiHierarchyWindowEvaluate.SetTexture(texture);
			guiHierarchyWindowEvaluate.SetScores(_scoreCorrect, _scoreWrong, _currentQuestion, _maxQuestion);
			guiHierarchyWindowEvaluate.SetScorePercent(scorePercent);
			guiHierarchyWindowEvaluate.SetEvaluationText(GetEvaluationText(scorePercent));
		}
	}


	///	<summary>Sets window scores and some other in-game parameters.
	/// </summary>
	/// <param name="_scoreCorrect">Correct guesses score.</param>
	/// <param name="_scoreWrong">Wrong guesses score.</param>
	/// <param name="_currentQuestion">Current question number</param>
	/// <param name="_maxQuestion">Maximum question number</param>
	public virtual void SetScores(int _scoreCorrect, int _scoreWrong, int _currentQuestion, int _maxQuestion)
	{
		// Shorthand that always allows reward pictures.
		SetScores(_scoreCorrect, _scoreWrong, _currentQuestion, _maxQuestion, true);
	}


	/// <summary>
	/// Resets correct/wrong guesses' scores.
	/// </summary>
	public virtual void ResetScores()
	{
		// All zeros give 0% because GetScorePercent returns 0 when the total is 0; pictures stay
		// hidden.
		SetScores(0, 0, 0, 0, false);
	}


	/// <summary>Sets textures to be visible.
	/// </summary>
	/// <param name="visible">If true, textures are visible.</param>
	public virtual void SetTexturesVisible(bool visible)
	{
		texturesVisible = visible;
	}


	/// <summary>
	/// Returns a flag whether textures are shown or not.
	/// </summary>
	/// <returns>Texture visibility.</returns>
	public virtual bool GetTexturesVisible()
	{
		return texturesVisible;
	}


	/// <summary>
	/// Content part of OnGUI().
	/// </summary>
	protected override void Content(Rect rect, bool isRTL, Event @event)
	{
		// Computed on every GUI pass from the stored counts.
		var score = GetScorePercent(scoreCorrect, scoreWrong);

		GUILayout.BeginVertical();
		GUILayout.Space(8 * kGlobals.skinSize);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(texts["done"]);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(8 * kGlobals.skinSize);
		GUILayout.BeginHorizontal();

		if (textureLeft)
		{
			GUILayout.BeginVertical();
			GUILayout.Space(10 * kGlobals.skinSize);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();

			var texStyle = new GUIStyle();
			texStyle.normal.background = textureLeft;

			GUILayout.Box(new GUIContent(string.Empty), texStyle,
				GUILayout.Width(textureLeft.width * kGlobals.skinSize),
				GUILayout.Height(textureLeft.height * kGlobals.skinSize));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
		}
		else GUILayout.FlexibleSpace();

		// The middle column takes what the side pictures leave, e.g. rect width 360, no pictures,
		// skinSize 1: 360 - 70 - 70 = 220.
		float totalWidthSize = rect.width - (!textureLeft ? 70 : textureLeft.width) * kGlobals.skinSize
			- (!textureRight ? 70 : textureRight.width) * kGlobals.skinSize;

		GUILayout.BeginVertical(GUILayout.Width(totalWidthSize));
		GUIDrawItem(texts["all"], maxQuestion, string.Empty, "Label Black", isRTL, @event);
		GUIDrawItem(texts["correct"], scoreCorrect, string.Empty, "Label Green", isRTL, @event);
		GUIDrawItem(texts["wrong"], scoreWrong, string.Empty, "Label Red", isRTL, @event);
		GUIDrawItem(texts["evaluation"], score, "%", "Label Black", isRTL, @event);
		GUILayout.EndVertical();

		if (textureRight)
		{
			GUILayout.BeginVertical();
			GUILayout.Space(10 * kGlobals.skinSize);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();

			var texStyle = new GUIStyle();
			texStyle.normal.background = textureRight;
			GUILayout.Box(new GUIContent(string.Empty), texStyle,
				GUILayout.Width(textureRight.width * kGlobals.skinSize),
				GUILayout.Height(textureRight.height * kGlobals.skinSize));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
		}
		else GUILayout.FlexibleSpace();

		GUILayout.EndHorizontal();
		GUILayout.Space(8 * kGlobals.skinSize);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// Below 80% the verdict is red, otherwise green.
		GUILayout.Label(GetEvaluationText(score), score < 80 ? "Label Red Bold" : "Label Green Bold");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(8 * kGlobals.skinSize);
		GUILayout.Box(string.Empty, "Evaluate Separator");
		if (GUILayout.Button(texts["restartButton"], "Evaluate Button Restart")) DoRestartClick();
		GUILayout.EndVertical();

		// On repaint, when the laid-out content is taller than contentRect, height grows by the
		// difference so the next frame fits; this step only increases height.
		if (Event.current.type == EventType.repaint)
		{
			if (contentRect.height < GUILayoutUtility.GetLastRect().height)
				height += (int)(GUILayoutUtility.GetLastRect().height - contentRect.height);
		}
	}

	/// <summary>
	/// Draws one row: a 120-wide title and a 40-wide value. For RTL the order is swapped and the
	/// measure goes before the value, e.g. "%75" instead of "75%".
	/// </summary>
	protected virtual void GUIDrawItem(string title, int value, string measure, string styleName, bool isRTL, Event @event)
	{
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (isRTL)
		{
			GUILayout.Label(measure + value, styleName, GUILayout.Width(40 * kGlobals.skinSize));
			GUILayout.Label(title, GUILayout.Width(120 * kGlobals.skinSize));
		}
		else
		{
			GUILayout.Label(title, GUILayout.Width(120 * kGlobals.skinSize));
			GUILayout.Label(value + measure, styleName, GUILayout.Width(40 * kGlobals.skinSize));
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(2 * kGlobals.skinSize);
	}

	/// <summary>
	/// Sets the title to triple dots first, so a missing key or a failed conversion leaves that
	/// placeholder; the hierarchy window only gets a successfully read title.
	/// </summary>
	protected virtual void GetWindowTitle()
	{
		title = kConstants.STRING_TRIPLE_DOTS;

		if (kJson.JsonContainsKey(kData.language.service, "windows/evaluate"))
		{
			try
			{
				title = kJson.JsonToString(kData.language.service["windows"]["evaluate"]["title"]);
				if (kService.data.IsRightToLeft()) title = kConverter.TextToRTL(title);

				if (guiHierarchyWindowEvaluate != null) guiHierarchyWindowEvaluate.SetTitle(title);
			}
			catch (Exception)
			{
				UnityEngine.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE_LANG);
			}
		}
	}


	protected virtual void GetWindowTexts()
	{
		// AddText uses Dictionary.Add, which throws on duplicate keys, so both dictionaries must
		// be empty before a reload.
		texts.Clear();
		rawTexts.Clear();

		AddText("done");
		AddText("all");
		AddText("wrong");
		AddText("correct");
		AddText("evaluation");
		AddText("evaluation_1");
		AddText("evaluation_2");
		AddText("evaluation_3");
		AddText("evaluation_4");
		AddText("evaluation_5");
		AddText("evaluation_6");
		AddText("restartButton");
	}


	/// <summary>
	/// Loads one id into texts, rawTexts and the hierarchy window. In the JSON path, a missing key
	/// or a conversion error stores triple dots, and an empty id adds nothing.
	/// </summary>
	protected virtual void AddText(string id)
	{
		string text = null;

		if (xmlChildIndex > -1)
		{
			// Concatenating with string.Empty turns a null attribute into an empty string.
			text = string.Empty + kData.language.dataXML.children[xmlChildIndex].attributes[id];

			// The raw text is stored before RTL conversion; speech uses this form.
			rawTexts.Add(id, text);
			if (k.data.IsRightToLeft()) text = kConverter.TextToRTL(text);

			texts.Add(id, text);
			if (guiHierarchyWindowEvaluate != null) guiHierarchyWindowEvaluate.AddText(id, text);
		}
		else if (!kUtils.StringEmpty(id))
		{
			if (kJson.JsonContainsKey(kData.language.service, "windows/evaluate/" + id))
			{
				try
				{
					text = kJson.JsonToString(kData.language.service["windows"]["evaluate"][id]);
					rawTexts.Add(id, text);
					if (k.data.IsRightToLeft()) text = kConverter.TextToRTL(text);

					texts.Add(id, text);
					if (guiHierarchyWindowEvaluate != null) guiHierarchyWindowEvaluate.AddText(id, text);
				}
				catch (Exception)
				{
					texts.Add(id, kConstants.STRING_TRIPLE_DOTS);
					rawTexts.Add(id, kConstants.STRING_TRIPLE_DOTS);
					if (guiHierarchyWindowEvaluate != null) guiHierarchyWindowEvaluate.AddText(id, kConstants.STRING_TRIPLE_DOTS);
				}
			}
			else
			{
				texts.Add(id, kConstants.STRING_TRIPLE_DOTS);
				rawTexts.Add(id, kConstants.STRING_TRIPLE_DOTS);
				if (guiHierarchyWindowEvaluate != null) guiHierarchyWindowEvaluate.AddText(id, kConstants.STRING_TRIPLE_DOTS);
			}
		}
	}


	protected virtual bool IsTextureInExceptions(Texture2D texture)
	{
		bool result = false;

		for (int i = 0; i < mirroringExceptions.Length; i++) if (texture == mirroringExceptions[i])
			{
				result = true;
				break;
			}

		return result;
	}


	protected virtual bool IsTextureInInternalExceptions(Texture2D texture)
	{
		bool result = false;

		// Internal exceptions are matched by texture name, not by reference.
		for (int i = 0; i < kConstants.EVALUATE_INTERNAL_EXCEPTIONS.Length; i++)
			if (texture.name == kConstants.EVALUATE_INTERNAL_EXCEPTIONS[i])
			{
				result = true;
				break;
			}

		return result;
	}

	protected virtual Texture2D MirrorTexture(Texture2D texture)
	{
		Texture2D result = null;

		if (texture)
		{
			// Excepted textures are returned as the same instance, not copied.
			if (IsTextureInInternalExceptions(texture) || IsTextureInExceptions(texture)) result = texture;
			else
			{
				Texture2D texTmp = new Texture2D(texture.width, texture.height, TextureFormat.ARGB32, false);
				Color[] pixels = texture.GetPixels();
				Color[] pixels2 = new Color[pixels.Length];
				int pixelIndex = 0;

				// Reverses each row: with width 4, source x = 3 goes to column 0 and x = 0 to
				// column 3. GetPixels needs a readable source texture.
				for (int y = 0; y < texture.height; y++)
				{
					for (int x = texture.width - 1; x >= 0; x--)
					{
						pixels2[y * texture.width + pixelIndex] = pixels[y * texture.width + x];
						pixelIndex++;
					}

					pixelIndex = 0;
				}

				texTmp.SetPixels(pixels2);
				texTmp.Apply();

				result = texTmp;
			}
		}

		return result;
	}

	protected virtual Texture2D SmoothTexture(Texture2D texture)
	{
		Texture2D result = null;

		if (texture)
		{
			// Makes a plain pixel copy into an ARGB32 texture without mipmaps.
			Texture2D texTmp = new Texture2D(texture.width, texture.height, TextureFormat.ARGB32, false);
			Color[] pixels = texture.GetPixels();
			texTmp.SetPixels(pixels);
			texTmp.Apply();

			result = texTmp;
		}

		return result;
	}

	protected virtual void SetTextures(Texture2D left, Texture2D right)
	{
		textureLeft = left;
		textureRight = right;
	}

	protected virtual Texture2D GetRandomTexture(Texture2D[] fromArray)
	{
		Texture2D result = null;

		if (fromArray != null && fromArray.Length > 0)
			result = fromArray[UnityEngine.Random.Range(0, fromArray.Length)];

		return result;
	}


	protected virtual int GetScorePercent(int _scoreCorrect, int _scoreWrong)
	{
		int result = 0;

		// Rounds up, e.g. 2 correct and 1 wrong: 100/3 × 2 = 66.67, which gives 67; the cap keeps
		// float error from exceeding 100.
		if (_scoreCorrect + _scoreWrong > 0) result = (int)Mathf.Ceil(100f / (_scoreCorrect + _scoreWrong) * _scoreCorrect);
		else result = 0;

		if (result > 100) result = 100;

		return result;
	}


	public virtual string GetEvaluationText(int scorePercent)
	{
		// Reloads all texts on every call, and Content calls this on every GUI pass. The bands
		// are: 100 gives evaluation_6, 80–99 gives 5, 60–79 gives 4, 40–59 gives 3, 20–39 gives 2,
		// and below 20 gives 1. A missing key gives an empty string.
		GetWindowTexts();
		string result = string.Empty;

		if (scorePercent == 100)
		{
			if (texts.ContainsKey("evaluation_6")) result = texts["evaluation_6"];
		}
		else if (scorePercent >= 80)
		{
			if (texts.ContainsKey("evaluation_5")) result = texts["evaluation_5"];
		}
		else if (scorePercent >= 60)
		{
			if (texts.ContainsKey("evaluation_4")) result = texts["evaluation_4"];
		}
		else if (scorePercent >= 40)
		{
			if (texts.ContainsKey("evaluation_3")) result = texts["evaluation_3"];
		}
		else if (scorePercent >= 20)
		{
			if (texts.ContainsKey("evaluation_2")) result = texts["evaluation_2"];
		}
		else
		{
			if (texts.ContainsKey("evaluation_1")) result = texts["evaluation_1"];
		}

		return result;
	}

	public virtual string GetRawEvaluationText(int scorePercent)
	{
		string result = string.Empty;

		if (scorePercent == 100)
		{
			// Checks the key in texts but reads rawTexts; AddText fills both together. Unlike
			// GetEvaluationText, this does not reload the texts.
			if (texts.ContainsKey("evaluation_6")) result = rawTexts["evaluation_6"];
		}
		else if (scorePercent >= 80)
		{
			if (texts.ContainsKey("evaluation_5")) result = rawTexts["evaluation_5"];
		}
		else if (scorePercent >= 60)
		{
			if (texts.ContainsKey("evaluation_4")) result = rawTexts["evaluation_4"];
		}
		else if (scorePercent >= 40)
		{
			if (texts.ContainsKey("evaluation_3")) result = rawTexts["evaluation_3"];
		}
		else if (scorePercent >= 20)
		{
			if (texts.ContainsKey("evaluation_2")) result = rawTexts["evaluation_2"];
		}
		else
		{
			if (texts.ContainsKey("evaluation_1")) result = rawTexts["evaluation_1"];
		}

		return result;
	}


	protected virtual void DoRestartClick()
	{
		// Drops keyboard focus before raising the custom restart event.
		GUIUtility.keyboardControl = 0;

		kService.events.DoCustomEvent("OnEvaluateRestartClicked");
	}


	/// <summary>
	/// Resets texts if window has been disabled by any reason.
	/// </summary>
	/// <remarks>
	/// This solution assures that proper texts are displayed right after re-enabling window.
	/// </remarks>
	public override void OnDisable()
	{
		textsUpdated = false;
		base.OnDisable();
	}


	/// <summary>
	/// Language change event.
	/// </summary>
	public override void OnLanguageChanged(object[] @params)
	{
		// Texts are marked stale only once the window is initialized, but Reset always restores
		// the default size, discarding any growth made in Content.
		if (initialized) UpdateTexts();
		Reset();
	}


	/// <summary> Assign GUIHierarchyWindow.
	/// </summary>
	/// <param name="_guiHierarchyWindow">GUIHierarchyWindow class instance.
	/// </param>
	public override void SetGUIHierarchyWindow(GUIHierarchyWindow _guiHierarchyWindow)
	{
		///	<remarks> Excess method used to deal with reflection problems (in base class).
		/// </remarks>
		base.SetGUIHierarchyWindow(_guiHierarchyWindow);

		try
		{
			// The as-cast gives null for any other hierarchy type, which turns off every hierarchy
			// update in this class.
			SetGUIHierarchyWindowEvaluate(guiHierarchyWindow as GUIHierarchyWindowEvaluate);
		}
		catch (System.Exception e)
		{
			UnityEngine.Debug.LogWarning(e);
		}
	}


	/// <summary> Assign GUIHierarchyWindowEvaluate.
	/// </summary>
	/// <param name="_guiHierarchyWindowEvaluate">GUIHierarchyWindow class instance.
	/// </param>
	public virtual void SetGUIHierarchyWindowEvaluate(GUIHierarchyWindowEvaluate _guiHierarchyWindowEvaluate)
	{
		// SetScores, GetWindowTitle and AddText push their data to this reference.
		guiHierarchyWindowEvaluate = _guiHierarchyWindowEvaluate;
	}


	/// <summary>
	/// Get type for GUIHierarchyWindow, that should be instantiated.
	/// </summary>
	/// <returns>GUIHierarchyWindow type.</returns>
	public override System.Type GetGUIHierarchyWindowType()
	{
		// Tells the base class which hierarchy window type to create for this window.
		return typeof(GUIHierarchyWindowEvaluate);
	}
}
