/*
 * A Unity IMGUI window for a text-matching game. It keeps a list of answer buttons and draws
 * either all of them (Full) or only the selected one (Compact), and it can switch to an evaluation
 * view with a score image, a text and a restart button. Button heights and localized texts are
 * cached and marked stale by flags; they are recomputed lazily in Content and Update. Dragging a
 * button and releasing it over an on-screen text item forwards a click to the game. Most state
 * changes are mirrored to an optional hierarchy window.
 */
using System;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/TextGameWindow")]
public class kTextGameWindow : kWindow
{
	/// <summary>
	/// Display mode; it can also be assigned directly, in which case Update notices the change
	/// through lastMode and applies it with SetMode.
	/// </summary>
	public TextGameWindowMode mode = TextGameWindowMode.Full;

	/// <summary>
	/// Pools for the evaluation image: SetScores picks one at random from imagesExcellent at 100%
	/// and from imagesRight at 80% or more.
	/// </summary>
	public Texture2D[] imagesExcellent = new Texture2D[0];
	public Texture2D[] imagesRight = new Texture2D[0];

	/// <summary>
	/// Image shown above the evaluation text; null hides the icon and also drops its height from
	/// CalcWindowHeight.
	/// </summary>
	protected Texture2D textureEvaluate;

	private TextGameButton[] buttons = new TextGameButton[0];

	/// <summary>
	/// When true, Content and CalcWindowHeight lay out the evaluation view instead of the buttons.
	/// </summary>
	private bool isEvaluating;

	/// <summary>
	/// Index into the five evaluation texts; SetEvaluationIndex only accepts 0 to 4.
	/// </summary>
	private int evaluationIndex;

	/// <summary>
	/// Display versions of the evaluation texts, converted for right-to-left languages when needed.
	/// </summary>
	private String[] evaluationTexts = new String[0];

	/// <summary>
	/// Unconverted evaluation texts, used for text-to-speech.
	/// </summary>
	private String[] rawEvaluationTexts = new String[0];

	private String restartButtonText = String.Empty;

	private TextGameButton selectedButton;

	private int currentQuestion;

	private int maxQuestion;

	private int scoreCorrect;

	private int scoreWrong;

	/// <summary>
	/// False means the button heights or window size are stale; Content recomputes them on its next
	/// pass and sets this back to true.
	/// </summary>
	private bool heightUpdated;

	/// <summary>
	/// False means the localized texts must be reloaded; Update reloads them once and sets this
	/// back to true.
	/// </summary>
	private bool textsUpdated;

	/// <summary>
	/// Whether non-game text items are shown; the header help button toggles it.
	/// </summary>
	private bool helpButtonState = true;

	private bool helpButtonVisible = true;

	/// <summary>
	/// Last applied mode, compared with mode in Update to detect a direct assignment.
	/// </summary>
	private TextGameWindowMode lastMode = TextGameWindowMode.Full;

	/// <summary>
	/// Index of the button under the mouse during the last Content pass, or -1.
	/// </summary>
	private int pointedButtonIndex = -1;

	/// <summary>
	/// Index of the button being dragged, or -1; OnGUI draws that button at the cursor.
	/// </summary>
	private int draggedButtonIndex = -1;

	private Texture2D helpEnabledTexture;

	private Texture2D helpDisabledTexture;

	private GUIHierarchyWindowTextGame guiHierarchyWindowTextGame;

	/// <summary>
	/// Scratch data from the last CheckTextIntersection call: the candidate items, each item's
	/// distance to the dragged rect (0 when it did not intersect), and the screen point used to
	/// click it.
	/// </summary>
	private TextGameItem[] availableItems;
	private float[] textDistances;
	private Vector2[] textPositions;
	/// <summary>
	/// Best candidate found by CheckTextIntersection; closestIndex stays -1 when no item was hit.
	/// </summary>
	private float closestDistance = Mathf.Infinity;
	private int closestIndex = -1;

	public override void Awake()
	{
		// Syncs lastMode with the serialized mode so that Update does not treat the starting value
		// as a change.
		lastMode = mode;
		selectedButton = null;
		base.Awake();
	}

	public override void Update()
	{
		if (lastMode != mode)
		{
			SetMode(mode);
		}

		base.Update();

		if (!textsUpdated)
		{
			// Texts are loaded here rather than in Awake, so that they are refreshed whenever
			// UpdateTexts clears the flag, for example after a width change in SetSize.
			GetWindowTexts((int)contentRect.width);
			textsUpdated = true;
		}
	}

	public virtual void Reset()
	{
		width = 200;
		height = 100;

		closable = false;

		iconType = WindowIconType.TextGame;
		windowType = WindowType.HeaderAndFooter;
	}

	public override void Initialize()
	{
		base.Initialize();

		if (!initialized) base.Initialize();
	}

	public override void SetSize(int newWidth, int newHeight)
	{
		// A width change rewraps the button labels, so both the texts and the heights are marked
		// stale before the base class applies the size.
		if (lastWidth != newWidth)
		{
			UpdateTexts();

			UpdateHeight();
		}

		base.SetSize(newWidth, newHeight);

		if (guiHierarchyWindowTextGame != null) guiHierarchyWindowTextGame.SetSize(newWidth, newHeight);
	}

	public virtual void SetMode(TextGameWindowMode _mode)
	{
		// Compact mode shows only the selected button, so the first button is picked if nothing is
		// selected, and a button released after a drag (its state back to None) is selected again;
		// otherwise the content area would be empty.
		if (_mode == TextGameWindowMode.Compact && (selectedButton == null || selectedButton.state == TextGameButtonState.None) && buttons.Length > 0)
			SelectButton(selectedButton != null ? selectedButton : buttons[0]);

		mode = _mode;
		lastMode = _mode;

		// Compact and Full differ in content height, so the size is recomputed on the next Content
		// pass.
		UpdateHeight();

		if (guiHierarchyWindowTextGame != null) guiHierarchyWindowTextGame.SetMode(_mode);
	}

	public virtual void AddButton(TextGameItem textGameItem)
	{
		TextGameButton textGameButton = null;

		// An item with an empty label gets no button, but the hierarchy window is still notified,
		// with null.
		if (!kUtils.StringEmpty(textGameItem.label.GetText()))
		{
			textGameButton = new TextGameButton();

			if (textGameItem.IsText2D()) textGameButton.text2D = (kText2D)textGameItem.textComponent;
			if (textGameItem.IsText3D()) textGameButton.text3D = (kText3D)textGameItem.textComponent;

			// The text is wrapped to the current content width; UpdateHeight then forces the new
			// button's height to be measured.
			textGameButton.SetText(textGameItem, (int)contentRect.width);

			buttons = buttons.Concat(new TextGameButton[] { textGameButton }).ToArray();
			UpdateHeight();
		}

		if (guiHierarchyWindowTextGame != null) guiHierarchyWindowTextGame.AddButton(textGameButton);
	}

	public virtual void ClearButtons()
	{
		buttons = new TextGameButton[0];
		selectedButton = null;

		if (guiHierarchyWindowTextGame != null) guiHierarchyWindowTextGame.ClearButtons();
	}

	/// <summary>
	/// Rebuilds the array without every entry that is reference-equal to button, so duplicates are
	/// removed as well. The selected button is not changed here.
	/// </summary>
	public virtual void RemoveButton(TextGameButton button)
	{
		TextGameButton[] references = new TextGameButton[0];

		for (int i = 0; i < buttons.Length; i++)
		{
			if (button != buttons[i]) references = references.Concat(new TextGameButton[] { buttons[i] }).ToArray();
		}

		buttons = references;

		if (guiHierarchyWindowTextGame != null) guiHierarchyWindowTextGame.RemoveButton(button);
	}

	/// <summary>
	/// Clears the state of every button first, so at most one button is in the Selected state
	/// afterwards. The chosen button's raw text is then sent to text-to-speech under the "TextGame"
	/// type.
	/// </summary>
	public virtual void SelectButton(TextGameButton button)
	{
		ResetButtonStates();

		if (button != null)
		{
			button.SetState(TextGameButtonState.Selected);
			selectedButton = button;

		    k.textToSpeech.GetSpeechByType(button.rawText, "TextGame");
		}
		else
		{
			selectedButton = null;
		}

		if (guiHierarchyWindowTextGame != null) guiHierarchyWindowTextGame.SelectButton(button);
	}

	/// <summary>
	/// In Compact mode the selection is kept, because the compact view shows only the selected
	/// button and would otherwise be empty; only the hierarchy window is notified.
	/// </summary>
	public virtual void UnselectButton(TextGameButton button)
	{
		if (mode != TextGameWindowMode.Compact && button != null)
		{
			ResetButtonStates();

			selectedButton = null;
		}

		if (guiHierarchyWindowTextGame != null) guiHierarchyWindowTextGame.UnselectButton(button);
	}

	public virtual void UnselectButton()
	{
		if (mode != TextGameWindowMode.Compact)
		{
			ResetButtonStates();

			selectedButton = null;
		}

		if (guiHierarchyWindowTextGame != null) guiHierarchyWindowTextGame.UnselectButton();
	}

	public virtual TextGameButton GetSelectedButton()
	{
		return selectedButton;
	}

	public virtual void MarkButtonAsWrong(TextGameButton button)
	{
		if (button != null) button.SetState(TextGameButtonState.Wrong);

		if (guiHierarchyWindowTextGame != null) guiHierarchyWindowTextGame.MarkButtonAsWrong(button);
	}

	public virtual bool HasSelectedButton()
	{
		return selectedButton != null;
	}

	public virtual int GetButtonsCount()
	{
		return buttons.Length;
	}

	/// <summary>
	/// A height of 0 marks a button for measurement; Content recalculates every button with a
	/// height of 0 or less and then resizes the window.
	/// </summary>
	public virtual void UpdateHeight()
	{
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].height = 0;
		}

		heightUpdated = false;
	}

	public virtual void UpdateTexts()
	{
		textsUpdated = false;
	}

	/// <summary>
	/// Stores the counters and chooses the evaluation image from the percentage. Example: 4 correct
	/// and 1 wrong gives 80%, so an image from imagesRight is used. 3 correct and 2 wrong gives
	/// 60%, so the texture set to null at the start stays null and no icon is shown.
	/// </summary>
	public virtual void SetScores(int _scoreCorrect, int _scoreWrong, int _currentQuestion, int _maxQuestion)
	{
		scoreCorrect = _scoreCorrect;
		scoreWrong = _scoreWrong;
		currentQuestion = _currentQuestion;
		maxQuestion = _maxQuestion;

		SetTexture(null);

		Texture2D textureEvaluate = null;

		int percent = GetScorePercent(scoreCorrect, scoreWrong);

		if (percent == 100)
		{
			textureEvaluate = GetRandomTexture(imagesExcellent);

			SetTexture(textureEvaluate);
		}
		else if (percent >= 80)
		{
			textureEvaluate = GetRandomTexture(imagesRight);

			SetTexture(textureEvaluate);
		}

		if (guiHierarchyWindowTextGame != null) guiHierarchyWindowTextGame.SetScores(_scoreCorrect, _scoreWrong, _currentQuestion, _maxQuestion);
	}

	public virtual void SetEvaluation(bool _enabled)
	{
		isEvaluating = _enabled;

		UpdateHeight();

		if (guiHierarchyWindowTextGame != null) guiHierarchyWindowTextGame.SetEvaluation(_enabled);
	}

	public virtual void SetEvaluationIndex(int index)
	{
		// Only 0 to 4 are accepted, which matches the five evaluation_N texts that GetWindowTexts
		// loads.
		if (index >= 0 && index <= 4)
		{
			evaluationIndex = index;

			k.textToSpeech.GetSpeechByType(rawEvaluationTexts[evaluationIndex], "TextGame");
		}

		// The hierarchy window receives the index even when it is outside 0 to 4.
		if (guiHierarchyWindowTextGame != null)
		{
			guiHierarchyWindowTextGame.SetEvaluationIndex(index);
			guiHierarchyWindowTextGame.SetEvaluateText(evaluationTexts[index]);
			guiHierarchyWindowTextGame.SetRestartButtonText(restartButtonText);
		}
	}

	public virtual void ResetScores()
	{
		scoreCorrect = 0;
		scoreWrong = 0;
		currentQuestion = 0;

		if (guiHierarchyWindowTextGame != null) guiHierarchyWindowTextGame.ResetScores();
	}

	/// <summary>
	/// Returns the window to an empty game: the buttons and selection are cleared, the counters are
	/// zeroed, both lazy caches are marked stale, help is shown again and the evaluation view is
	/// turned off. maxQuestion and the evaluation texture are kept.
	/// </summary>
	public virtual void ResetWindow()
	{
		ClearButtons();
		ResetScores();

		heightUpdated = false;
		textsUpdated = false;

		helpButtonVisible = true;

		isEvaluating = false;
		evaluationIndex = 0;
	}

	/// <summary>
	/// In Compact mode, selects the first button so that the single-button view shows the next
	/// question's first answer.
	/// </summary>
	public virtual void DoNext()
	{
		if (mode == TextGameWindowMode.Compact && buttons.Length > 0)
		{
			SelectButton(buttons[0]);
			UpdateHeight();
		}
	}

	/// <summary>
	/// Loads the title, the restart label and five evaluation texts from the service language data
	/// under "windows/textGame". Any value that is missing stays as triple dots. The width
	/// parameter is not used for wrapping here.
	/// </summary>
	private void GetWindowTexts(int width)
	{
		int i = 0;

		title = kConstants.STRING_TRIPLE_DOTS;
		restartButtonText = kConstants.STRING_TRIPLE_DOTS;

		if (kJson.JsonContainsKey(kData.language.service, "windows/textGame"))
		{
			try
			{
				LitJson.JsonData dataTextGame = kData.language.service["windows"]["textGame"];

				title = kJson.JsonToString(dataTextGame["title"]);
				rawTitle = title;

				restartButtonText = kJson.JsonToString(dataTextGame["restartButton"]);

				evaluationTexts = new String[0];
				rawEvaluationTexts = new String[0];

				// Reads the keys evaluation_1 to evaluation_5. A missing key is caught for that
				// entry alone, so the array always ends up with five entries once this loop runs.
				for (i = 0; i <= 4; i++)
				{
					String text = "evaluation_" + (i + 1);
					String text2 = kConstants.STRING_TRIPLE_DOTS;

					try
					{
						text2 = kJson.JsonToString(dataTextGame[text]);
					}
					catch (Exception)
					{
					}

					evaluationTexts = evaluationTexts.Concat(new String[] { text2 }).ToArray();
					rawEvaluationTexts = rawEvaluationTexts.Concat(new String[] { text2 }).ToArray();
				}

				// Only the display copies are converted for right-to-left languages;
				// rawEvaluationTexts keeps the original order for speech.
				if (k.data.IsRightToLeft())
				{
					title = kConverter.TextToRTL(title);
					restartButtonText = kConverter.TextToRTL(restartButtonText);

					for (i = 0; i < evaluationTexts.Length; i++)
					{
						evaluationTexts[i] = kConverter.TextToRTL(evaluationTexts[i]);
					}
				}
			}
			catch (Exception)
			{
				// A failure anywhere in the section, such as a missing title or restartButton key,
				// logs one error and keeps the values set so far.
				UnityEngine.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE_LANG);
			}
		}

		if (guiHierarchyWindowTextGame != null) guiHierarchyWindowTextGame.SetTitle(title);
	}

	/// <summary>
	/// Measures a button as its wrapped text height at the given width, but never less than the
	/// style's fixed height, plus the top and bottom margins. For example, with fixedHeight 40, a
	/// one-line text measuring 20 and margins of 4+4, the result is 48.
	/// </summary>
	private int CalcButtonHeight(TextGameButton button, int width)
	{
		int h = 0;

		GUIStyle style = GetButtonStyle(button.state);

		int height = (int)style.fixedHeight;
		// fixedHeight is set to 0 so that CalcHeight measures the text itself instead of returning
		// the fixed value. It is restored below because the style object is shared by the whole
		// skin.
		style.fixedHeight = 0;

		h = (int)style.CalcHeight(new GUIContent(button.GetText()), width);

		if (h < height) h = height;

		h += style.margin.top;
		h += style.margin.bottom;

		style.fixedHeight = height;

		return h;
	}

	/// <summary>
	/// Totals the fixed heights and paddings of the header, footer and content, then adds the
	/// current view's content. In evaluation, that is the optional icon, the wrapped text, one
	/// separator and the restart button. In Full, it is the sum of all button heights plus one
	/// separator between each pair. In Compact, it is the selected button only.
	/// </summary>
	private int CalcWindowHeight()
	{
		int h = 0;

		GUIStyle styleEvaluationLabel = GUI.skin.GetStyle("Text Game Evaluation Label");
		float fixedHeight = styleEvaluationLabel.fixedHeight;
		styleEvaluationLabel.fixedHeight = 0;

		// With no current skin, or on any exception while reading styles, the sum gathered so far
		// is returned as is.
		GUISkin skin = kService.skinManager.GetCurrentGUISkin();

		if (skin)
		{
			try
			{
				h += (int)skin.GetStyle("Window Header").fixedHeight;
				h += (int)skin.GetStyle("Window Footer").fixedHeight;

				h += skin.GetStyle("Window Content").padding.top;
				h += skin.GetStyle("Window Content").padding.bottom;

				h += skin.GetStyle("Window Header").padding.top;
				h += skin.GetStyle("Window Header").padding.bottom;

				h += skin.GetStyle("Window Footer").padding.top;
				h += skin.GetStyle("Window Footer").padding.bottom;
				
				if (isEvaluating)
				{
					if (textureEvaluate)
					{
						h += (int)skin.GetStyle("Text Game Evaluation Icon").fixedHeight;
						h += skin.GetStyle("Text Game Evaluation Icon").margin.vertical;
					}

					h += (int)skin.GetStyle("Text Game Evaluation Label").CalcHeight(new GUIContent(evaluationTexts[evaluationIndex]), width);
					h += skin.GetStyle("Text Game Evaluation Label").padding.vertical;

					h += (int)skin.GetStyle("Text Game Button Separator").fixedHeight;

					h += (int)skin.GetStyle("Text Game Restart Button").fixedHeight;
				}
				else
				{
				    switch (mode)
				    {
				        case TextGameWindowMode.Compact:
				            if (selectedButton != null) h = (h + selectedButton.height);
				            break;
				        case TextGameWindowMode.Full:
				            for (int i = 0; i < buttons.Length; i++)
				            {
				                h += buttons[i].height;
				            }

				            h += (int)(skin.GetStyle("Text Game Button Separator").fixedHeight * (buttons.Length - 1));
				            break;
				    }
				}
			}
			catch (Exception)
			{
			}
		}

		styleEvaluationLabel.fixedHeight = fixedHeight;

		return h;
	}

	/// <summary>
	/// Maps a button state to its skin style and turns on rich text so labels can carry markup.
	/// Without a skin, GUIStyle.none is returned.
	/// </summary>
	private GUIStyle GetButtonStyle(TextGameButtonState state)
	{
		GUIStyle buttonStyle = GUIStyle.none;

		GUISkin skin = kService.skinManager.GetCurrentGUISkin();

		if (skin)
		{
		    switch (state)
		    {
		        case TextGameButtonState.None:
		            buttonStyle = skin.GetStyle("Text Game Button Normal");
		            break;
		        case TextGameButtonState.Selected:
		            buttonStyle = skin.GetStyle("Text Game Button Selected");
		            break;
		        case TextGameButtonState.Wrong:
		            buttonStyle = skin.GetStyle("Text Game Button Wrong");
		            break;
		    }

		    buttonStyle.richText = true;
		}

		return buttonStyle;
	}

	/// <summary>
	/// Every state change can change a label's style and therefore its height, so heights are
	/// invalidated after the reset.
	/// </summary>
	private void ResetButtonStates()
	{
		foreach (var button in buttons)
		{
			button.SetState(TextGameButtonState.None);
		}

		UpdateHeight();

		if (guiHierarchyWindowTextGame != null) guiHierarchyWindowTextGame.ResetButtonStates();
	}

	/// <summary>
	/// Finds the first button built from this item and clicks it; nothing happens when no button
	/// matches.
	/// </summary>
	public virtual void DoButtonClick(TextGameItem textGameItem)
	{
		int i = 0;
		for (i = 0; i < buttons.Length; i++)
		{
			if (buttons[i].textGameItem == textGameItem)
			{
				DoButtonClick(buttons[i]);
				break;
			}
		}
	}

	public virtual void DoButtonClick(TextGameButton button)
	{
		DoButtonClick(button, false);
	}

	/// <summary>
	/// This takes the pairing path when forced, or when the game has an unfinished selected item
	/// and there is no selected button or the selected one was marked wrong. In that case the
	/// button is selected and the game checks it against the item. Otherwise the button's selection
	/// is toggled and the item selection and text highlight are cleared.
	/// </summary>
	public virtual void DoButtonClick(TextGameButton button, bool forceSelect)
	{
		if (forceSelect || (k.textGame.HasSelectedItem() && !k.textGame.GetSelectedItem().done && (!HasSelectedButton() || selectedButton.state == TextGameButtonState.Wrong)))
		{
			SelectButton(button);

			k.textGame.DoCheckButtonWithItem();
		}
		else
		{
			if (button.state != TextGameButtonState.None)
			{
				UnselectButton(button);
			}
			else
			{
				SelectButton(button);
			}

			k.textGame.SetSelectedItem(null);
			k.textManager.ClearSelected();
		}

		UpdateHeight();
	}

	protected override void Header(Rect rect, bool isRTL, Event @event)
	{
		base.Header(rect, isRTL, @event);

		// The style name changes with the mode, so the toggle button looks different in Full and
		// Compact; clicking it switches to the other mode.
		string mode = "Text Game Window Button " + (this.mode != TextGameWindowMode.Compact ? "Full" : "Compact");

		GUIStyle styleButtonCompact = GUI.skin.GetStyle(mode);

		float x;

		// The mode toggle sits at the right edge of the header, or at the left edge in
		// right-to-left layouts.
		if (isRTL)
		{
			x = styleButtonCompact.margin.left;
		}
		else
		{
			x = rect.width - styleButtonCompact.fixedWidth - styleButtonCompact.margin.right;
		}

		Rect rectButtonCompact = new Rect(x, styleButtonCompact.margin.top, styleButtonCompact.fixedWidth, styleButtonCompact.fixedHeight);

		if (GUI.Button(rectButtonCompact, String.Empty, styleButtonCompact))
		{
			SetMode(this.mode != TextGameWindowMode.Compact ? TextGameWindowMode.Compact : TextGameWindowMode.Full);
		}

		if (helpButtonVisible)
		{
			GUIStyle styleButtonHelp = GUI.skin.GetStyle("Text Game Window Button Help");

			// The enabled texture is shown while the help state is false, and the disabled texture
			// while it is true.
			styleButtonHelp.normal.background = !helpButtonState ? helpEnabledTexture : helpDisabledTexture;

			float x2;

			// The help button is placed beside the mode toggle, on the side toward the header's
			// centre.
			if (isRTL)
			{
				x2 = rectButtonCompact.x + rectButtonCompact.width + styleButtonCompact.margin.right + styleButtonHelp.margin.left;
			}
			else
			{
				x2 = rectButtonCompact.x - styleButtonCompact.margin.left - styleButtonHelp.fixedWidth - styleButtonHelp.margin.right;
			}

			Rect rectButtonHelp = new Rect(x2, styleButtonHelp.margin.top, styleButtonHelp.fixedWidth, styleButtonHelp.fixedHeight);

			if (GUI.Button(rectButtonHelp, String.Empty, styleButtonHelp))
			{
				SetHelpButtonState(!helpButtonState);
			}
		}
	}

	/// <summary>
	/// Help state controls whether the game shows items that are not part of the game; the header
	/// button flips it.
	/// </summary>
	public virtual void SetHelpButtonState(bool _helpButtonState)
	{
		helpButtonState = _helpButtonState;

		kService.textGame.SetNongameItemsVisible(helpButtonState);

		if (guiHierarchyWindowTextGame != null) guiHierarchyWindowTextGame.SetHelpButtonState(_helpButtonState);
	}

	protected override void Content(Rect rect, bool isRTL, Event @event)
	{
		int i = 0;
		TextGameButton button = null;
		GUIStyle style = null;
		int fixedHeight;

		pointedButtonIndex = -1;

		// Lazy layout: each stale button is measured at the current content width, then the window
		// is resized to the computed total. This must happen before drawing so that button.height
		// values used for positions below are valid.
		if (!heightUpdated)
		{
			for (i = 0; i < buttons.Length; i++)
			{
				button = buttons[i];

				if (button.height <= 0) button.height = CalcButtonHeight(button, (int)rect.width);
			}

			SetSize(width, CalcWindowHeight());

			heightUpdated = true;
		}

		int height = 0;

		GUIStyle styleSeparator = GUI.skin.GetStyle("Text Game Button Separator");

		if (isEvaluating)
		{
			float evaluationLabelFixedHeight;

			GUIStyle styleEvaluationLabel = GUI.skin.GetStyle("Text Game Evaluation Label");
			GUIStyle styleEvaluationIcon = GUI.skin.GetStyle("Text Game Evaluation Icon");

			GUIStyle styleEvaluationIconPlaceholder = new GUIStyle(GUI.skin.GetStyle("Text Game Evaluation Icon"));
			GUIStyle styleRestartButton = GUI.skin.GetStyle("Text Game Restart Button");

			if (textureEvaluate)
			{
				// A copy of the icon style with no fixed height fills the top and bottom margin
				// strips, so the gap around the image is painted in the same style.
				styleEvaluationIconPlaceholder.fixedHeight = 0;

				GUI.Box(new Rect(0, height, rect.width, styleEvaluationIcon.margin.top), String.Empty, styleEvaluationIconPlaceholder);
				height += styleEvaluationIcon.margin.top;

				GUI.Label(new Rect(0, height, rect.width, styleEvaluationIcon.fixedHeight), textureEvaluate, styleEvaluationIcon);
				height += (int)styleEvaluationIcon.fixedHeight;

				GUI.Box(new Rect(0, height, rect.width, styleEvaluationIcon.margin.bottom), String.Empty, styleEvaluationIconPlaceholder);
				height += styleEvaluationIcon.margin.bottom;
			}

			evaluationLabelFixedHeight = styleEvaluationLabel.fixedHeight;
			// Temporarily zeroed so the label grows with the evaluation text; restored right after
			// drawing.
			styleEvaluationLabel.fixedHeight = 0;

			float height2 = styleEvaluationLabel.CalcHeight(new GUIContent(evaluationTexts[evaluationIndex]), rect.width) + styleEvaluationLabel.padding.vertical;

			GUI.Label(new Rect(0, height, rect.width, height2), evaluationTexts[evaluationIndex], styleEvaluationLabel);
			height += (int)height2;

			styleEvaluationLabel.fixedHeight = evaluationLabelFixedHeight;

			GUI.Box(new Rect(0, height, rect.width, styleSeparator.fixedHeight), String.Empty, styleSeparator);
			height += (int)styleSeparator.fixedHeight;

			if (GUI.Button(new Rect(0, height, rect.width, styleRestartButton.fixedHeight), restartButtonText, styleRestartButton))
			{
				// Restart advances the game to its next round.
				k.textGame.PlayNext();
			}
		}
		else
		{
			Rect rect2 = new Rect();

		    switch (mode)
		    {
		        case TextGameWindowMode.Compact:
		            if (selectedButton != null)
		            {
		                button = selectedButton;

		                // The selected button's index in the array is needed because drag tracking
		                // and OnGUI refer to buttons by index.
		                int buttonIndex = -1;
		                for (i = 0; i < buttons.Length; i++)
		                {
		                    if (buttons[i] == button)
		                    {
		                        buttonIndex = i;
		                        break;
		                    }
		                }

		                button.rect = new Rect(0, 0, rect.width, button.height);

		                // Converts the button's GUI position, measured from the top of the screen,
		                // into the bottom-left origin used by Input.mousePosition, so it can be
		                // compared with the mouse.
		                rect2 = new Rect(
		                    windowRect.x + button.rect.x,
		                    Screen.height - (windowRect.y + headerRect.y + headerRect.height + contentRect.y + button.rect.y),
		                    button.rect.width,
		                    button.rect.height
		                );

		                if (rect2.Contains(Input.mousePosition))
		                {
		                    if (Event.current.type == EventType.MouseDown && !button.dragged)
		                    {
		                        // Stores where inside the button the cursor grabbed it, so the
		                        // dragged copy drawn in OnGUI keeps that offset instead of jumping
		                        // to the cursor.
		                        button.dragPosition = new Vector2(Input.mousePosition.x - rect2.x, Input.mousePosition.y - rect2.y - rect2.height);
		                        button.dragged = true;
		                        draggedButtonIndex = buttonIndex;
		                    }

		                    if (Event.current.type == EventType.MouseUp)
		                    {
		                        button.dragPosition = Vector2.zero;
		                        button.dragged = false;
		                        draggedButtonIndex = -1;
		                    }

		                    pointedButtonIndex = buttonIndex;
		                }

		                style = GetButtonStyle(selectedButton.state);

		                fixedHeight = (int)style.fixedHeight;
		                style.fixedHeight = 0;

		                GUI.Label(button.rect, selectedButton.GetText(), style);

		                if (rect2.Contains(Input.mousePosition))
		                {
		                    // Dragging the grabbed button re-selects it, which clears a Wrong mark
		                    // back to Selected.
		                    if (Event.current.type == EventType.MouseDrag && draggedButtonIndex == buttonIndex)
		                    {
		                        SelectButton(button);
		                    }
		                }

		                style.fixedHeight = fixedHeight;
		            }
		            break;
		        case TextGameWindowMode.Full:
		            for (i = 0; i < buttons.Length; i++)
		            {
		                button = buttons[i];

		                button.rect = new Rect(0, height, rect.width, button.height);

		                rect2 = new Rect(
		                    windowRect.x + button.rect.x,
		                    Screen.height - (windowRect.y + headerRect.y + headerRect.height + contentRect.y + button.rect.y),
		                    button.rect.width,
		                    button.rect.height
		                );

		                if (rect2.Contains(Input.mousePosition))
		                {
		                    if (Event.current.type == EventType.MouseDown && !button.dragged)
		                    {
		                        button.dragPosition = new Vector2(Input.mousePosition.x - rect2.x, Input.mousePosition.y - rect2.y - rect2.height);
		                        button.dragged = true;
		                        draggedButtonIndex = i;
		                    }

		                    if (Event.current.type == EventType.MouseUp)
		                    {
		                        button.dragPosition = Vector2.zero;
		                        button.dragged = false;
		                        draggedButtonIndex = -1;
		                    }

		                    pointedButtonIndex = i;
		                }

		                style = GetButtonStyle(button.state);

		                fixedHeight = (int)style.fixedHeight;
		                style.fixedHeight = 0;

		                GUI.Label(button.rect, button.GetText(), style);

		                if (rect2.Contains(Input.mousePosition))
		                {
		                    // In Full mode a press both starts a drag, as above, and counts as a
		                    // click on the button.
		                    if (Event.current.type == EventType.MouseDown)
		                    {
		                        DoButtonClick(button);
		                    }

		                    if (Event.current.type == EventType.MouseDrag && draggedButtonIndex == i)
		                    {
		                        SelectButton(button);
		                    }
		                }

		                height += button.height;

		                style.fixedHeight = fixedHeight;

		                // A separator is drawn only between buttons, not after the last one, which
		                // matches the count of buttons minus one used in CalcWindowHeight.
		                if (i < buttons.Length - 1)
		                {
		                    GUI.Box(new Rect(0, height, rect.width, styleSeparator.fixedHeight), String.Empty, styleSeparator);
		                    height += (int)styleSeparator.fixedHeight;
		                }
		            }
		            break;
		    }
		}
	}

	protected override void Footer(Rect rect, bool isRTL, Event @event)
	{
		base.Footer(rect, isRTL, @event);

		GUIStyle styleLabel = GUI.skin.GetStyle("Quiz Game Score Label");

		GUILayout.BeginArea(rect);
		GUILayout.BeginVertical();

		GUILayout.FlexibleSpace();

		GUILayout.BeginHorizontal();

		// In right-to-left layouts, each label comes before its icon and the numbers are converted
		// when language data is present. Otherwise the order is icon then number, and the numbers
		// are shown as plain text.
		if (isRTL)
		{
			GUILayout.FlexibleSpace();
			GUILayout.Label(String.Empty + (k.data == null ? (object)currentQuestion : kConverter.TextToRTL(String.Empty + currentQuestion)) + "/" + (k.data == null ? (object)maxQuestion : kConverter.TextToRTL(String.Empty + maxQuestion)), styleLabel);
			GUILayout.Box(string.Empty, "Quiz Game Score Icon All");
			GUILayout.FlexibleSpace();

			GUILayout.Label(String.Empty + (k.data == null ? (object)scoreCorrect : kConverter.TextToRTL(String.Empty + scoreCorrect)), styleLabel);
			GUILayout.Box(string.Empty, "Quiz Game Score Icon Correct");
			GUILayout.FlexibleSpace();

			GUILayout.Label(String.Empty + (k.data == null ? (object)scoreWrong : kConverter.TextToRTL(String.Empty + scoreWrong)), styleLabel);
			GUILayout.Box(string.Empty, "Quiz Game Score Icon Wrong");
			GUILayout.FlexibleSpace();
		}
		else
		{
			GUILayout.FlexibleSpace();
			GUILayout.Box(string.Empty, "Quiz Game Score Icon All");
			GUILayout.Label(currentQuestion + "/" + maxQuestion, styleLabel);
			GUILayout.FlexibleSpace();

			GUILayout.Box(string.Empty, "Quiz Game Score Icon Correct");
			GUILayout.Label(String.Empty + scoreCorrect, styleLabel);
			GUILayout.FlexibleSpace();

			GUILayout.Box(string.Empty, "Quiz Game Score Icon Wrong");
			GUILayout.Label(String.Empty + scoreWrong, styleLabel);
			GUILayout.FlexibleSpace();
		}

		GUILayout.EndHorizontal();

		GUILayout.FlexibleSpace();

		GUILayout.EndVertical();
		GUILayout.EndArea();
	}

	/// <summary>
	/// Rounds the share of correct answers up to a whole percent, and returns 0 when no answers
	/// were given. Example: 2 correct and 1 wrong gives 33.33 × 2 = 66.67, which rounds up to 67.
	/// Float rounding can push an exact 100 just over it, and the clamp below brings it back to
	/// 100.
	/// </summary>
	protected virtual int GetScorePercent(int _scoreCorrect, int _scoreWrong)
	{
		int percent = 0;

		if ((_scoreCorrect + _scoreWrong) > 0)
			percent = (int)Mathf.Ceil((100f / (_scoreCorrect + _scoreWrong)) * _scoreCorrect);
		else
			percent = 0;

		if (percent > 100) percent = 100;

		return percent;
	}

	/// <summary>
	/// Range with int arguments excludes the upper bound, so any index of the array can be picked.
	/// A null or empty array gives null.
	/// </summary>
	protected virtual Texture2D GetRandomTexture(Texture2D[] fromArray)
	{
		Texture2D texture = null;

		if (fromArray != null && fromArray.Length > 0)
			texture = fromArray[UnityEngine.Random.Range(0, fromArray.Length)];

		return texture;
	}

	protected virtual void SetTexture(Texture2D texture)
	{
		textureEvaluate = texture;

		if (guiHierarchyWindowTextGame != null) guiHierarchyWindowTextGame.SetTexture(texture);
	}
	
	public override void OnEnable()
	{
		base.OnEnable();

		// Re-applies the stored mode, so that Compact mode re-selects a button, and turns help
		// back on every time the window is shown.
		SetMode(mode);

		helpButtonState = true;

		kService.textGame.SetNongameItemsVisible(helpButtonState);
	}
	
	public override void OnDisable()
	{
		// A hidden window loses its buttons and scores and returns to Full mode.
		ResetWindow();

		mode = TextGameWindowMode.Full;
		lastMode = TextGameWindowMode.Full;

		base.OnDisable();
	}
	
	public virtual void OnSkinChanged()
	{
		helpEnabledTexture = k.skinManager.LoadTextureFromSkin("GUI Text Game Help Button Enabled");
		helpDisabledTexture = k.skinManager.LoadTextureFromSkin("GUI Text Game Help Button Disabled");
	}

	/// <summary>
	/// Overlap test on integer-truncated edges, where touching edges count as overlapping. For
	/// example, A spanning x 0 to 10 and B spanning x 10 to 20 intersect, because 10 &gt; 10 is
	/// false.
	/// </summary>
	public virtual bool Intersecting(Rect rect1, Rect rect2)
	{
		int leftA = (int)rect1.x;
		int rightA = (int)(rect1.x + rect1.width);
		int topA = (int)rect1.y;
		int botA = (int)(rect1.y + rect1.height);

		int leftB = (int)rect2.x;
		int rightB = (int)(rect2.x + rect2.width);
		int topB = (int)rect2.y;
		int botB = (int)(rect2.y + rect2.height);

		return !(leftB > rightA || rightB < leftA || topB > botA || botB < topA);
	}

	/// <summary>
	/// Finds the on-screen text item whose rect overlaps the dropped button rect and lies nearest
	/// to its centre, then clicks it. The click goes through the text manager at a screen point in
	/// OnGUI mode, or through the game with the item itself otherwise.
	/// </summary>
	public virtual void CheckTextIntersection(Rect buttonRect)
	{
		if (!k.service.UsingOnGUI())
		{
			// Outside OnGUI mode the rect is flipped vertically, so it uses the same origin as the
			// item rects built below.
			buttonRect.y = (Screen.height - (buttonRect.y + buttonRect.height));
		}

		int i = 0;
		Vector3 position;
		Vector2 positionGUI;
		Rect rect;

		kText2D text2D = null;
		kText3D text3D = null;

		availableItems = k.textGame.GetAvailableItems();

		textDistances = new float[availableItems.Length];
		textPositions = new Vector2[availableItems.Length];

		for (i = 0; i < availableItems.Length; i++)
		{
			position = Vector3.zero;

			if (availableItems[i].IsText2D())
			{
				text2D = availableItems[i].AsText2D();
				position = text2D.transform.position;
			}

			if (availableItems[i].IsText3D())
			{
				text3D = availableItems[i].AsText3D();
				position = text3D.transform.position;
			}

			// Items whose transform sits exactly at the world origin are treated as having no
			// position and are skipped.
			if (position != Vector3.zero)
			{
				// In OnGUI mode, and for 3D items, the item is reduced to a 1×1 rect at its
				// projected screen point, unless it is a fixed 2D item, which uses its full screen
				// rect. Otherwise, 2D items use their screen rect with the centre kept as the
				// click point.
				if (!k.service.UsingOnGUI() && availableItems[i].IsText2D())
				{
					rect = availableItems[i].AsText2D().GetScreenRect();

					positionGUI.x = rect.x + rect.width * 0.5f;
					positionGUI.y = rect.y + rect.height * 0.5f;

					rect.y = (Screen.height - (rect.y + rect.height));
				}
				else
				{
					positionGUI = k.cameraManager.GetCurrentCamera().GetComponent<Camera>().WorldToScreenPoint(position);
					rect = new Rect(positionGUI.x, (Screen.height - positionGUI.y), 1, 1);

					if (availableItems[i].IsText2D() && availableItems[i].AsText2D().@fixed)
					{
						rect = availableItems[i].AsText2D().GetScreenRect();
					}
				}

				if (Intersecting(buttonRect, rect))
				{
					textDistances[i] = Vector2.Distance(buttonRect.center, rect.center);

					textPositions[i] = positionGUI;
				}
			}
		}

		closestDistance = Mathf.Infinity;
		closestIndex = -1;

		for (i = 0; i < availableItems.Length; i++)
		{
			// A distance of 0 is how non-intersecting items are left in textDistances, so only
			// entries greater than 0 compete; ties keep the earlier item.
			if (textDistances[i] <= 0 || textDistances[i] >= closestDistance) continue;

			closestDistance = textDistances[i];
			closestIndex = i;
		}

		if (closestIndex > -1)
		{
			if (k.service.UsingOnGUI())
			{
				k.textManager.DoClick(textPositions[closestIndex]);
			}
			else
			{
				k.textGame.DoClick(availableItems[closestIndex]);
			}
		}
	}

	public override void OnGUI()
	{
		base.OnGUI();

		int i = 0;
		TextGameButton button = null;
		GUIStyle style;

		// The index is checked against the array length because buttons can be removed or cleared
		// while a drag is in progress.
		if (draggedButtonIndex > -1 && draggedButtonIndex < buttons.Length)
		{
			button = buttons[draggedButtonIndex];
		}

		Rect rect2 = new Rect();

		if (button != null)
		{
			style = GetButtonStyle(button.state);

			// Draws the dragged button at the cursor with the stored grab offset, converting the
			// mouse's bottom-left origin back to GUI coordinates.
			rect2 = new Rect(Input.mousePosition.x - button.dragPosition.x, Screen.height - Input.mousePosition.y + button.dragPosition.y, button.rect.width, button.rect.height);

			GUI.Label(rect2, button.GetText(), style);
		}

		// Any mouse release ends dragging. The drop rect is tested against the text items, which
		// is an empty rect at the origin when nothing was dragged, and then every button's drag
		// state is cleared.
		if (Event.current.type == EventType.MouseUp)
		{
			CheckTextIntersection(rect2);

			draggedButtonIndex = -1;

			for (i = 0; i < buttons.Length; i++)
			{
				buttons[i].dragged = false;
				buttons[i].dragPosition = Vector2.zero;
			}
		}
	}

	/// <summary>
	/// Links the optional hierarchy window that the other methods mirror their changes to; passing
	/// null stops the mirroring.
	/// </summary>
	public virtual void SetGUIHierarchyWindowTextGame(GUIHierarchyWindowTextGame _guiHierarchyWindowTextGame)
	{
		guiHierarchyWindowTextGame = _guiHierarchyWindowTextGame;
	}

	public override Type GetGUIHierarchyWindowType()
	{
		return typeof(GUIHierarchyWindowTextGame);
	}

	public override void Main() { }
}
