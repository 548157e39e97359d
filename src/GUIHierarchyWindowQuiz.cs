/*
 * Shows one quiz question and its answer buttons inside a hierarchy window, and passes answer,
 * next and restart clicks to a WindowQuiz component found on the custom window. Callers stage a
 * question, its answers and the correct index with SetQuestion, SetAnswers or AddAnswer, and
 * SetCorrectAnswer. The next content change (DoContentChange) copies that staged data into the
 * question label and the buttons. Buttons are reused by index or created on demand, and creation
 * is queued until the window is initialized. The buttons are then shuffled by sibling index, and
 * UpdateButtons re-letters them top to bottom. Update drives a click timer, flushes queued buttons
 * and refills hidden buttons each frame. SetButtonState swaps the footer image and toggles
 * evaluation mode.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
using UnityEngine.UI;

[Serializable]
public class GUIHierarchyWindowQuiz : GUIHierarchyWindowQuizBase
{
	/// <summary>
	/// Holds the question label. InitializeHierarchy creates it when unset, and DoContentChange
	/// hides it while the question has no non-empty line.
	/// </summary>
	public GUIHierarchyElement questionWrapper;
	public GUIHierarchyLabel questionLabel;
	public GUIHierarchyElement buttonsWrapper;
	/// <summary>
	/// Answer buttons in creation order, so index i holds answer i and is the index compared with
	/// correctAnswer. Their on-screen order comes from buttonIndexes, not from this array.
	/// </summary>
	public GUIHierarchyWindowQuizButton[] buttons;
	/// <summary>
	/// One-shot request: Update runs UpdateButtons once when this is set and then clears it.
	/// </summary>
	public bool updateButtons;
	/// <summary>
	/// Index into buttons of the right answer. OnButtonClick compares it with the clicked button's
	/// index.
	/// </summary>
	public int correctAnswer;
	public GUIHierarchyImage footerSeparator;
	public GUIHierarchyButton footerStateButton;
	public WindowQuiz windowQuiz;
	public QuizButtonState buttonState;
    /// <summary>
    /// Staged question, answers and correct index. They are held here until DoContentChange copies
    /// them onto the labels and buttons.
    /// </summary>
    protected string newQuestion;
    protected String[] newAnswers;
    protected int newCorrectAnswer;
    /// <summary>
    /// Set by either answer-click handler and cleared only by ClearAnswers. While it is true,
    /// clickTimer stays at zero.
    /// </summary>
    protected bool answerClicked;
    protected float questionWrapperPadding;
    /// <summary>
    /// Fifteen letters. UpdateButtons picks one by a button's position among active buttons, so
    /// these cover up to fifteen active buttons.
    /// </summary>
    protected string[] iconLabels;
    protected QuizButtonState lastButtonsState;
    /// <summary>
    /// Labels passed to CreateButton before initialization. Update creates their buttons once
    /// initialized is true.
    /// </summary>
    protected string[] pendingButtons;
    protected WindowQuizPanel windowQuizPanel;
    /// <summary>
    /// Gates RandomizeButtons so it shuffles once per content change. The constructor and
    /// StartContentChange set it, and RandomizeButtons clears it.
    /// </summary>
    protected bool readyToRandomize;
	/// <summary>
	/// Seconds the answers have been fully visible without an answer. OnButtonClick accepts answer
	/// clicks only above 0.5.
	/// </summary>
	protected float clickTimer;
    
    public GUIHierarchyWindowQuiz () : base ()
	{
        buttons = new GUIHierarchyWindowQuizButton[0];
        newQuestion = string.Empty;
        newAnswers = new String[0];
        iconLabels = new string[] {"A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O"};
        pendingButtons = new string[0];
        readyToRandomize = true;
    }

	public override void Awake ()
	{
		base.Awake ();
	}

	public override void Start ()
	{
		base.Start ();
	}
	
    public override void Update ()
	{
        base.Update ();

        // The timer grows only on frames where no answer is clicked, contentVisibility is exactly
        // 1 and the question list is hidden. Any other frame resets it, so a click needs half a
        // second of unbroken full visibility.
        if (!answerClicked && contentVisibility == 1f && !showQuestions) clickTimer += Time.deltaTime; else clickTimer = 0;

        if (updateButtons)
		{
			UpdateButtons ();
			updateButtons = false;
		}

		// The initialized check matters here. Before initialization CreateButton would only queue
		// each label again, and the clear on the next line would then drop them.
		if (initialized && pendingButtons.Length > 0)
		{
			for (int i = 0; i < pendingButtons.Length; i++) CreateButton (pendingButtons [i]);
			pendingButtons = new string[0];
		}

		if (buttons.Length > 0)
		{
			// The panel follows the world rect of buttons[0], the first created button. After
			// shuffling, that button may not be the topmost one.
			Rect windowScrollContentRect = GetWorldRect (buttons [0]);

			if (windowQuizPanel != null)
			{
				windowQuizPanel.SetAnchorRect (windowScrollContentRect);
				windowQuizPanel.SetPositionByAnchor ();
			}
		}

		if (windowQuiz != null)
		{
			// The navigation buttons drop to half visibility when WindowQuiz reports no next or
			// previous question.
			showQuestionsNextButtonVisibility = !windowQuiz.InspectorHasNextQuestion () ? 0.5f : 1f;
			showQuestionsPreviousButtonVisibility = !windowQuiz.InspectorHasPreviousQuestion () ? 0.5f : 1f;
		}

		// Runs every frame, so answers added after a content change still reach any hidden
		// buttons.
		UpdateNewAnswers ();
    }

	public override void OnShowQuestionsChange ()
	{
		base.OnShowQuestionsChange ();

		// Keeps WindowQuiz's inspector mode in step with whether this window lists questions.
		if (windowQuiz != null) windowQuiz.SetInspectorWindow (showQuestions);
	}

	public override void OnForwardButtonClick ()
	{
		base.OnForwardButtonClick ();

		if (windowQuiz != null) windowQuiz.OnForwardButtonClick ();
	}

	public override void OnBackButtonClick ()
	{
		base.OnBackButtonClick ();

		if (windowQuiz != null) windowQuiz.OnBackButtonClick ();
	}
    
    public virtual void SetWindowQuizPanel (WindowQuizPanel _windowQuizPanel)
	{
        windowQuizPanel = _windowQuizPanel;
    }

	public override bool InitializationRequirementsMet ()
	{
		// Initialization is required only once. After initialized is set, ReadyToInitialize
		// returns false.
		bool returnVal = !initialized;
		return returnVal;
	}

	public override bool ReadyToInitialize ()
	{
		// Both checks must pass, and InitializationRequirementsMet is evaluated only when
		// initialization is allowed.
		bool returnVal = InitializationAllowed ();

		if (returnVal)
		{
			returnVal = InitializationRequirementsMet ();
		}

		return returnVal;
	}

	public override void Initialize ()
	{
		base.Initialize ();

		// Registers the elements built in InitializeHierarchy with the base window's containers.
		// DoContentChange then runs so a question staged before initialization appears at once.
		quizWrapper.AddHierarchyElement (buttonsWrapper);
		evaluateWrapper.AddHierarchyElement (questionWrapper);
		evaluateWrapper.AddHierarchyElement(questionLabel);
		AddHierarchyElement (footerSeparator);
		AddHierarchyElement (footerStateButton);

		DoContentChange ();
	}
	
	public override void InitializeCustomWindow ()
	{
		base.InitializeCustomWindow ();

		if (customWindow != null)
		{
			// Finds WindowQuiz on the custom window's GameObject and hands it this window. Each
			// side can then call the other, and the click and navigation forwards here depend on
			// that link.
			windowQuiz = (WindowQuiz) customWindow.gameObject.GetComponent (typeof(WindowQuiz));
			
			if (windowQuiz != null)
			{
				windowQuiz.SetGUIHierarchyWindowQuiz (this);
			}
		}
	}

	public override void InitializeHierarchy ()
	{
		base.InitializeHierarchy ();

		footer.layoutGroupSettings = footer.GetBaseVerticalLayoutGroup ();
		// The footer gets a 1-unit bottom padding and a fixPadding of 4 on the right and bottom,
		// applied through the footer's vertical layout group.
		footer.layoutGroupSettings.padding = new RectOffset (0, 0, 0, 1);
		footer.layoutGroupSettings.paddingMirror = true;
		footer.layoutGroupSettings.fixPadding = new RectOffset (0, 4, 0, 4);
		footer.SetVerticalLayoutGroup (footer.layoutGroupSettings);

		footerContent.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings ();
		footerContent.layoutGroupSettings.childForceExpandHeight = true;
		footerContent.SetHorizontalLayoutGroup (footerContent.layoutGroupSettings);

		// The window itself may shrink to 100 by 100 and prefers 275 by 314.
		layoutElementSettings = GetBaseLayoutElement ();
		layoutElementSettings.minWidth = 100;
		layoutElementSettings.minHeight = 100;
		layoutElementSettings.preferredWidth = 275;
		layoutElementSettings.preferredHeight = 314;
		SetLayoutElement (layoutElementSettings);

		layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings ();
		layoutGroupSettings.padding = new RectOffset (0, 0, 5, 0);
		layoutGroupSettings.paddingMirror = true;
		layoutGroupSettings.childForceExpandWidth = true;
		bodyContent.SetVerticalLayoutGroup (layoutGroupSettings);
		
		// Each element is created only when not already assigned, and its layout is configured
		// either way. The question wrapper pads its label by 5 on every side.
		if (questionWrapper == null) questionWrapper = manager.CreateGUIHierarchyElement ("questionWrapper", quizWrapper.transform);
		questionWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings ();
		questionWrapper.layoutGroupSettings.padding = new RectOffset (5, 5, 5, 5);
		questionWrapper.layoutGroupSettings.paddingMirror = true;
		questionWrapper.layoutGroupSettings.childForceExpandWidth = true;
		questionWrapper.SetHorizontalLayoutGroup (questionWrapper.layoutGroupSettings);
		// A vertical preferred-size fitter lets the wrapper grow with the label's height, while
		// the parent decides its width.
		questionWrapper.contentSizeFitter = (ContentSizeFitter) questionWrapper.gameObject.AddComponent (typeof(ContentSizeFitter));
		questionWrapper.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
		questionWrapper.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;

		if (buttonsWrapper == null) buttonsWrapper = manager.CreateGUIHierarchyElement ("buttonsWrapper", quizWrapper.transform);
		buttonsWrapper.contentSizeFitter = (ContentSizeFitter) buttonsWrapper.gameObject.AddComponent (typeof(ContentSizeFitter));
		buttonsWrapper.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
		buttonsWrapper.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
		buttonsWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings ();
		buttonsWrapper.layoutGroupSettings.childForceExpandWidth = true;
		buttonsWrapper.SetVerticalLayoutGroup (buttonsWrapper.layoutGroupSettings);
		
		// The label is registered with quizWrapper both as an element and as a graphic, the same
		// way CreateButton registers each answer button.
		if (questionLabel == null) questionLabel = manager.CreateGUIHierarchyLabel ("questionLabel", questionWrapper.transform, "Quiz Game Question Label");
		quizWrapper.AddHierarchyElement (questionLabel);
		quizWrapper.AddHierarchyGraphic (questionLabel);

		// The footer separator and state button exist only when iconsWrapper does. The
		// rect-transform order then places iconsWrapper before the state button.
		if (iconsWrapper != null)
		{
			footerSeparator = manager.CreateGUIHierarchyImage ("footerSeparator", iconsWrapper.transform, "GUI Quiz State Button Separator");
			footerSeparator.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings ();
			footerSeparator.layoutElementSettings.preferredWidth = 1;
			footerSeparator.layoutElementSettings.preferredHeight = 40;
			footerSeparator.SetLayoutElement (footerSeparator.layoutElementSettings);

			footerStateButton = manager.CreateGUIHierarchyButton ("footerStateButton", footerContent.transform, "GUI Quiz State Button Waiting");
			footerStateButton.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings ();
			footerStateButton.layoutElementSettings.preferredWidth = 40;
			footerStateButton.layoutElementSettings.preferredHeight = 40;
			footerStateButton.SetLayoutElement (footerStateButton.layoutElementSettings);
			// Clicks on the state button reach this GameObject, where OnButtonClick maps them to
			// next or restart.
			footerStateButton.SetClickCallbackObject (gameObject);

			GUIHierarchyElementRectTransformOrder rectTransformOrder = new GUIHierarchyElementRectTransformOrder ();
			rectTransformOrder.elements = new GUIHierarchyElement[0];
			rectTransformOrder.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays (typeof(GUIHierarchyElement), rectTransformOrder.elements, new GUIHierarchyElement[] { iconsWrapper as GUIHierarchyElement });
			rectTransformOrder.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays (typeof(GUIHierarchyElement), rectTransformOrder.elements, new GUIHierarchyElement[] { footerStateButton as GUIHierarchyElement });
			AddRectTransformOrder (rectTransformOrder);
		}
	}

	public override void Show ()
	{
		base.Show ();
	}

	public override void UpdateSprite ()
	{
		base.UpdateSprite();
	}

	public override void SetManager (GUIHierarchyManager _manager)
	{
		// The field is set before base.SetManager runs, so the base setup sees the new manager.
		manager = _manager;
		SetManager ();
	}

	public override void SetManager ()
	{
		base.SetManager();
	}

	public override void SetupAutoLayout ()
	{
		base.SetupAutoLayout ();
	}

	public override void UpdateAutoLayout ()
	{
		base.UpdateAutoLayout ();
		// Each layout pass also re-evaluates the shared button width and the lettering.
		UpdateButtons ();
	}

	public override void LateUpdateAutoLayout ()
	{
		base.LateUpdateAutoLayout ();
		UpdateHeight ();
	}

	public override void UpdateMaxWidth ()
	{
		base.UpdateMaxWidth ();

		// A label's max width is the scroll rect width minus the button's left and right padding
		// and the icon padding width. For example, 275 minus 10 minus 34 leaves 231.
		for (int i = 0; i < buttons.Length; i++)
		{
			if (buttons [i] != null && buttons [i].label != null)
			{
				if (buttons[i].horizontalLayoutGroup == null) buttons[i].horizontalLayoutGroup = (HorizontalLayoutGroup) buttons[i].GetComponent (typeof(HorizontalLayoutGroup));
				// Stored in the inherited buttonPadding field, so it holds the last processed
				// button's padding afterwards.
				buttonPadding = buttons[i].horizontalLayoutGroup.padding.left + buttons[i].horizontalLayoutGroup.padding.right;
				
				// Before the first layout pass the rects still have their default size and the width
				// comes out negative: the label waits for the next pass, its conversion still pending.
				if (windowScrollRect.rectTransform.rect.width - buttonPadding - buttons[i].iconPadding.rectTransform.rect.width < 0) continue;
				buttons[i].label.SetMaxWidth (windowScrollRect.rectTransform.rect.width - buttonPadding - buttons[i].iconPadding.rectTransform.rect.width);
				buttons[i].label.UpdateAutoLayout ();
				buttons[i].label.UpdateLabelLayoutElement ();
			}
		}
			
		// The question label gets the scroll width minus the question wrapper's horizontal
		// padding. With the 5 and 5 set in InitializeHierarchy, a width of 275 leaves 265.
		if (questionLabel != null)
		{
			if (questionWrapper.horizontalLayoutGroup == null) questionWrapper.horizontalLayoutGroup = (HorizontalLayoutGroup) questionWrapper.GetComponent (typeof(HorizontalLayoutGroup));
			questionWrapperPadding = questionWrapper.horizontalLayoutGroup.padding.left + questionWrapper.horizontalLayoutGroup.padding.right;
			questionLabel.SetMaxWidth (windowScrollRect.rectTransform.rect.width - questionWrapperPadding);
			questionLabel.UpdateLabelLayoutElement ();
		}
	}

	public override void ForceUpdateAutoLayout (GUIHierarchyLayoutChangeType changeType)
	{
		base.ForceUpdateAutoLayout (changeType);
	}

	public override void UpdateLayoutOrientation ()
	{
		base.UpdateLayoutOrientation ();
	}

	public override void StartContentChange ()
	{
		base.StartContentChange ();
		// Re-arms shuffling, so the next DoContentChange or UpdateNewAnswers can reorder the
		// buttons once more.
		readyToRandomize = true;
	}

	public override void DoContentChange ()
	{
		base.DoContentChange ();
		UpdateContent ();

		if (questionLabel != null) questionLabel.SetActive (true);

		// Resets every button to the normal letter image and answer font, then hides it. Only as
		// many buttons as there are staged answers come back.
		for (int i = 0; i < buttons.Length; i++)
		{
			if (buttons [i].icon != null) buttons [i].icon.SetImageData (manager.GetImageData ("GUI Quiz Game Letter"));
			if (buttons [i].label != null) buttons [i].label.fontData = new GUIFontDatabaseItem (manager.guiFontDatabase.GetFontData ("Quiz Game Answer Label Normal"));
			buttons [i].gameObject.SetActive (false);
		}

		buttonIndex = 0;

		if (questionLabel != null && !RuntimeServices.EqualityOperator (questionLabel.label, null))
		{
			questionLabel.label.SetNewText (newQuestion);

			// A question made only of empty lines hides the whole wrapper and not just the label
			// text.
			if (!IsQuestionValid())
			{
				if (questionWrapper.gameObject.activeSelf) questionWrapper.gameObject.SetActive (false);
			}
			else
			{
				if (!questionWrapper.gameObject.activeSelf) questionWrapper.gameObject.SetActive (true);
			}
		}

		// Answers fill existing buttons by index and create new ones past the end. Resetting the
		// countdown each time makes the window recompute its layout after the new content.
		for (int i = 0; i < newAnswers.Length; i++)
		{
			AddButton (buttonIndex, newAnswers[i]);
			++buttonIndex;
			updateWindowCountdown = updateWindowCountdownStart;
		}

		// The staged index takes effect only now, together with the answers it refers to.
		correctAnswer = newCorrectAnswer;
		// Shuffles only while the question list is hidden. With the list shown, buttons keep
		// creation order.
		RandomizeButtons (!showQuestions);

		// Clears last question's fixed widths and label sizing, so the next layout pass measures
		// the new texts.
		for (int i = 0; i < buttons.Length; i++)
		{
			if (buttons[i].label.layoutElement != null)
			{
				buttons[i].label.layoutElement.enabled = false;
			}

			if (buttons[i].label.contentSizeFitter != null)
			{
				buttons[i].label.contentSizeFitter.enabled = false;
			}

			buttons[i].label.SetFixWidth (0);
		}
	}

	public virtual void UpdateNewAnswers ()
	{
		// Skipped while the old content fades out, so outgoing answers are not replaced mid-fade.
		if (contentChangeState != GUIHierarchyWindowContentChangeState.FadingOut)
		{
			bool addedAnswers = false;

			// Only indexes with both an answer and an existing button are considered. With 4
			// answers and 3 buttons, the fourth is left for DoContentChange to create.
			for (var i = 0; i < newAnswers.Length && i < buttons.Length; i++)
			{
				if (!buttons[i].gameObject.activeSelf)
				{
					AddButton (i, newAnswers[i]);
					addedAnswers = true;
				}
			}

			// This re-shuffle has an effect only if readyToRandomize is still set for this content
			// change.
			if (addedAnswers) RandomizeButtons (!showQuestions);
		}
	}

	public virtual bool IsQuestionValid ()
	{
		// Returns true when any line is non-empty. An empty string or a run of newlines gives
		// false, while a lone space counts as content.
		var split = newQuestion.Split ("\n" [0]);

		for (var i = 0; i < split.Length; i++)
		{
			if (split [i] != string.Empty) return true;
		}

		return false;
	}

	public override void EndContentChange ()
	{
		base.EndContentChange ();
	}

	public virtual void SetQuestion (string s)
	{
		// Only a different question resets the staged answers and sets the correct index to -1. It
		// then starts the content-change countdown. Call it before SetAnswers, AddAnswer and
		// SetCorrectAnswer, or it wipes them.
		if (newQuestion != s)
		{
			newAnswers = new String[0];
			newQuestion = string.Empty;
			newCorrectAnswer = -1;
			newQuestion = s;
			doStartContentChange = doStartContentChangeMax;
		}
	}

	public virtual void SetAnswers (String[] s)
	{
		// Stores the caller's array as given and does not start a content change.
		newAnswers = s;
	}

	public virtual void AddAnswer (string s)
	{
		// Appends s unless kUtils.IsStringInArray already finds it in the staged answers.
		if (!kUtils.IsStringInArray (s, newAnswers, true)) newAnswers = (String[])RuntimeServices.AddArrays (typeof(String), newAnswers, new String[] {s});
	}

	public virtual void SetCorrectAnswer (int index)
	{
		// Writing both fields lets the index apply to the current buttons right away and also
		// survive the next DoContentChange.
		correctAnswer = index;
		newCorrectAnswer = index;
	}

	public virtual void ClearQuestion ()
	{

	}

	public virtual void ClearAnswers ()
	{
		// Re-enables the click timer so the next answer click can be accepted.
		answerClicked = false;
	}

	public virtual void SetScores (int _scoreCorrect, int _scoreWrong, int _currentQuestion, int _maxQuestion, bool showTextures)
	{
        // Forwards the first four values to the base window.
        base.SetScores (_scoreCorrect, _scoreWrong, _currentQuestion, _maxQuestion);
    }

	public virtual void ResetScores ()
	{
	}

	public virtual void SetButtonState (QuizButtonState _buttonState)
	{
		if (footerStateButton != null)
		{
			// Picks the footer image by state. A state not listed here keeps the current image.
			switch (_buttonState)
			{
				case QuizButtonState.Waiting:
					footerStateButton.SetImageData (manager.GetImageData ("GUI Quiz State Button Waiting"));
					break;
				case QuizButtonState.Correct:
					footerStateButton.SetImageData (manager.GetImageData ("GUI Quiz State Button Correct"));
					break;
				case QuizButtonState.Wrong:
					footerStateButton.SetImageData (manager.GetImageData ("GUI Quiz State Button Wrong"));
					break;
				case QuizButtonState.Next:
					footerStateButton.SetImageData (manager.GetImageData ("GUI Quiz State Button Next"));
					break;
				case QuizButtonState.Evaluate:
					footerStateButton.SetImageData (manager.GetImageData ("GUI Quiz State Button Restart"));
					break;
			}
		}

		// Evaluation mode changes only when crossing between the two groups of ContentQuizState.
		// Next to Evaluate calls SetEvaluation(true), and Evaluate to Waiting calls
		// SetEvaluation(false). Both checks read the old buttonState, so it must be assigned last.
		if (ContentQuizState (_buttonState) && !ContentQuizState (buttonState)) SetEvaluation (false);
		if (!ContentQuizState (_buttonState) && ContentQuizState (buttonState)) SetEvaluation (true);
		buttonState = _buttonState;
	}

	public virtual bool ContentQuizState (QuizButtonState _buttonState)
	{
		// Every listed state except Evaluate counts as quiz content, and any unlisted value gives
		// false.
		var returnVal = false;

		switch (_buttonState)
		{
			case QuizButtonState.Waiting:
			case QuizButtonState.Correct:
			case QuizButtonState.Wrong:
			case QuizButtonState.Next:
			case QuizButtonState.None:
				returnVal = true;
				break;
			case QuizButtonState.Evaluate:
				returnVal = false;
				break;
		}

		return returnVal;
	}

	public virtual void SetButtonsEnabled (bool _enabled)
	{
    }

	public virtual void SetTexturesVisible (bool visible)
	{
	}

	public virtual void UpdateButtons ()
	{
		// The widest preferred label width among active buttons, clamped to 0..200, becomes the
		// common width. Texts of 150 and 230 give 200.
		var width = 0f;

		for (int i = 0; i < buttons.Length; i++)
		{
			if (buttons[i] != null && buttons[i].gameObject.activeSelf && buttons[i].label != null && buttons[i].label.text != null) width = Mathf.Max(width, buttons[i].label.text.preferredWidth);
		}

        width = Mathf.Clamp(width, 0, 200);

        var activeButtons = 0;

		// The width is applied to every button with a label, hidden ones included, while only
		// active buttons are counted.
		for (int i = 0; i < buttons.Length; i++)
		{
			if (buttons [i].label != null)
			{
				buttons [i].label.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings ();
				buttons [i].label.layoutElementSettings.preferredWidth = width;
				buttons [i].label.SetFixWidth (width);
				buttons [i].label.SetLayoutElement (buttons [i].label.layoutElementSettings);
			}

			if (buttons [i].gameObject.activeSelf) ++activeButtons;
		}

        bool separated = false;
        int indexSeparator = activeButtons - 1;
        int index = buttons.Length;

        // Walks display positions from bottom to top and finds the button whose buttonIndexes
        // entry equals each position. Active buttons take letters counting down from activeButtons
        // - 1. With three active buttons, the bottom one gets C and no separator, the middle one B
        // and the top one A, each with a separator.
        for (int iReversed = buttons.Length - 1; iReversed >= 0; iReversed--)
		{
            for (int j = 0; j < buttonIndexes.Length; j++)
            {
                if (buttonIndexes[j] == iReversed)
                {
                    index = j;
                    break;
                }
            }

            int i = index;

            if (i < buttons.Length && i >= 0 && buttons [i] != null && buttons [i].separator != null)
			{
				if (buttons [i].gameObject.activeSelf)
                {
                    if (buttons [i].iconLabel != null) buttons [i].iconLabel.label.SetText (iconLabels [indexSeparator]);
                    --indexSeparator;

                    if (!separated)
                    {
                        buttons [i].separator.SetActive (false);
                        separated = true;
                    }
                    else
                    {
                        buttons [i].separator.SetActive (true);
                    }
                }
                else
                {
                    buttons [i].separator.SetActive (false);
                }
            }
        }
    }

	public virtual void AddButton (int index, string labelString)
	{
		// An existing button is reused and shown, with a provisional letter from its creation
		// index. RandomizeButtons and UpdateButtons may later replace that letter.
		if (index < buttons.Length)
		{
			if (buttons [index].label != null) buttons [index].label.label.SetNewText (labelString);
			buttons[index].gameObject.SetActive (true);
			if (buttons[index].iconLabel != null) buttons [index].iconLabel.label.SetText (string.Empty + kConstants.QUIZ_ABC_LETTERS [index]);
		}
		else
		{
			CreateButton (labelString);
		}
	}
	
	public virtual void RandomizeButtons ( )
	{
        RandomizeButtons (true);
    }

	public virtual void RandomizeButtons (bool randomOrder)
	{
		// buttonIndexes[i] becomes the display position of button i. It starts as the identity
		// and, when randomOrder is set, swaps each slot with a slot from Random.Range(0, n), whose
		// upper bound is exclusive.
		if (readyToRandomize)
		{
			buttonIndexes = new int[0];

			for (int i = 0; i < buttons.Length; i++)
			{
				buttonIndexes = (int[])RuntimeServices.AddArrays (typeof(int), buttonIndexes, new int[] { i });
			}

			if (randomOrder)
			{
				var buttonIndexHolder = 0;
				int randomIndex = 0;
				string indexHolder = null;
	
				for (var i = 0; i < buttons.Length; i++)
				{
					randomIndex = Random.Range (0, buttons.Length);
					buttonIndexHolder = buttonIndexes [i];
					buttonIndexes [i] = buttonIndexes [randomIndex];
					buttonIndexes [randomIndex] = buttonIndexHolder;
	
					// Icon letters move with the swapped indexes until UpdateButtons re-letters
					// them by position.
					if (buttons [i].iconLabel != null && buttons [randomIndex].iconLabel)
					{
						indexHolder = buttons [i].iconLabel.label.GetText ();
						buttons [i].iconLabel.label.SetText (buttons [randomIndex].iconLabel.label.GetText ());
						buttons [randomIndex].iconLabel.label.SetText (indexHolder);
					}
				}
			}

			// Each wrapper is renamed after its position and moved to it. For example, indexes
			// [2,0,1] put button 1 first and button 0 last.
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].buttonWrapper.gameObject.name = buttonIndexes[i] + "_buttonWrapper";
				buttons[i].buttonWrapper.SetSiblingIndex (buttonIndexes[i]);
			}
	
			readyToRandomize = false;
		}
	}

	public virtual GUIHierarchyWindowQuizButton CreateButton (string labelString)
	{
		// Before initialization only the label is queued. Update builds the button later.
		if (!initialized)
		{
			pendingButtons = (string[]) RuntimeServices.AddArrays (typeof(string), pendingButtons, new string[] { labelString });
			return null;
		}

		// Builds a nested structure: a wrapper holding the button and a 1-tall separator. The
		// button holds a content row with the icon padding and the label. A 23 by 23 icon carries
		// the letter label.
		var buttonWrapper = manager.CreateGUIHierarchyElement ("buttonWrapper", buttonsWrapper.transform);
		buttonWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings ();
		buttonWrapper.layoutGroupSettings.childForceExpandWidth = true;
		buttonWrapper.SetVerticalLayoutGroup (buttonWrapper.layoutGroupSettings);
		buttonWrapper.contentSizeFitter = (ContentSizeFitter) buttonWrapper.gameObject.AddComponent (typeof(ContentSizeFitter));
		buttonWrapper.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
		buttonWrapper.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;

		// buttons.Length is read before the append below, so the name, label name and letter all
		// use the new button's index.
		var rectTransform = manager.CreateUIElement ("button_" + buttons.Length, buttonWrapper.transform, null);
		var button = (GUIHierarchyWindowQuizButton) rectTransform.gameObject.AddComponent (typeof(GUIHierarchyWindowQuizButton));
		manager.SetupGUIHierarchyButton (button as GUIHierarchyButton, string.Empty, "GUI Quiz Game Letter");

		var buttonContentWrapper = manager.CreateGUIHierarchyElement ("buttonContentWrapper", button.transform);
		buttonContentWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings ();
		buttonContentWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
		buttonContentWrapper.layoutGroupSettings.childAlignmentMirror = true;
		buttonContentWrapper.SetHorizontalLayoutGroup (buttonContentWrapper.layoutGroupSettings);
		buttonContentWrapper.contentSizeFitter = (ContentSizeFitter) buttonContentWrapper.gameObject.AddComponent (typeof(ContentSizeFitter));
		buttonContentWrapper.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
		buttonContentWrapper.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
		
		button.buttonContentWrapper = buttonContentWrapper;

		if (!button.label) button.label = manager.CreateGUIHierarchyLabel ("buttonLabel_" + buttons.Length, buttonContentWrapper.transform, "Quiz Game Answer Label Normal");
		button.iconPadding.SetParent (buttonContentWrapper.transform as RectTransform);

		button.icon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings ();
		button.icon.layoutElementSettings.preferredWidth = 23;
		button.icon.layoutElementSettings.preferredHeight = 23;
		button.icon.SetLayoutElement (button.icon.layoutElementSettings);

		button.icon.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings ();
		button.icon.layoutGroupSettings.padding = new RectOffset (0, 1, 0, 2);
		button.icon.layoutGroupSettings.paddingMirror = true;
		button.icon.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
		button.icon.layoutGroupSettings.childForceExpandWidth = true;
		button.icon.layoutGroupSettings.childForceExpandHeight = true;
		button.icon.SetHorizontalLayoutGroup (button.icon.layoutGroupSettings);

		button.iconPadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings ();
		button.iconPadding.layoutGroupSettings.padding = new RectOffset (0, 11, 0, 0);
		button.iconPadding.layoutGroupSettings.paddingMirror = true;
		button.iconPadding.SetHorizontalLayoutGroup (button.iconPadding.layoutGroupSettings);

		button.label.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings ();
		button.label.layoutElementSettings.preferredWidth = 200;
		button.label.SetLayoutElement (button.label.layoutElementSettings);
		button.label.label.SetNewText (labelString);

		var rectTransformOrder = new GUIHierarchyElementRectTransformOrder ();
		rectTransformOrder.elements = new GUIHierarchyElement[0];
		rectTransformOrder.elements = (GUIHierarchyElement[]) RuntimeServices.AddArrays (typeof(GUIHierarchyElement), rectTransformOrder.elements, new GUIHierarchyElement[] {button.icon as GUIHierarchyElement});
		rectTransformOrder.elements = (GUIHierarchyElement[]) RuntimeServices.AddArrays (typeof(GUIHierarchyElement), rectTransformOrder.elements, new GUIHierarchyElement[] {button.label as GUIHierarchyElement } );
		button.AddRectTransformOrder (rectTransformOrder);
		
		button.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings ();
		button.layoutElementSettings.minHeight = 45;
		button.SetLayoutElement (button.layoutElementSettings);

		button.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings ();
		button.layoutGroupSettings.padding = new RectOffset (5, 5, 5, 5);
		button.layoutGroupSettings.paddingMirror = true;
		button.layoutGroupSettings.childForceExpandHeight = true;
		button.SetHorizontalLayoutGroup (button.layoutGroupSettings);
		
		button.contentSizeFitter = (ContentSizeFitter) button.gameObject.AddComponent (typeof(ContentSizeFitter));
		button.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
		button.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;

		button.iconLabel = manager.CreateGUIHierarchyLabel ("iconLabel", button.icon.transform, "Quiz Game Letter Normal");
		// Takes its letter from kConstants.QUIZ_ABC_LETTERS by the new index.
		button.iconLabel.label.SetText (string.Empty + kConstants.QUIZ_ABC_LETTERS [buttons.Length]);
		
		button.separator = manager.CreateGUIHierarchyImage (button.name + "_separator", buttonWrapper.transform, "GUI Quiz Game Button Separator");
		button.separator.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings ();
		button.separator.layoutElementSettings.preferredHeight = 1;
		button.separator.SetLayoutElement (button.separator.layoutElementSettings);

        // Clicks on the button reach this GameObject's OnButtonClick, which matches them by
        // rectTransform.
        button.SetClickCallbackObject (gameObject);
        button.SetEmptyImage (true);

		button.buttonWrapper = buttonWrapper;
		button.Initialize ();
		quizWrapper.AddHierarchyElement (button);
		quizWrapper.AddHierarchyGraphic (button);
		// Appended last, so the new button's index equals the count before the call and matches
		// its answer index.
		buttons = (GUIHierarchyWindowQuizButton[]) RuntimeServices.AddArrays (typeof(GUIHierarchyWindowQuizButton), buttons, new GUIHierarchyWindowQuizButton[] { button });
		return null;
	}

	public virtual void CorrectAnswerClicked (int index)
	{
		// Swaps in the correct-answer image and font, then redraws the label so the font applies.
		if (buttons [index].icon != null) buttons [index].icon.SetImageData (manager.GetImageData ("GUI Quiz Game Letter Correct"));

		if (buttons [index].label != null)
		{
			buttons [index].label.fontData = new GUIFontDatabaseItem (manager.guiFontDatabase.GetFontData ("Quiz Game Answer Label Correct"));
			buttons [index].label.UpdateText ();
		}

		answerClicked = true;
	}

	public virtual void WrongAnswerClicked (int index)
	{
		// Marks the correct answer as well as the chosen one. correctAnswer must be a valid button
		// index here.
		if (buttons [correctAnswer].icon != null) buttons [correctAnswer].icon.SetImageData (manager.GetImageData ("GUI Quiz Game Letter Correct"));
		if (buttons [index].icon != null) buttons [index].icon.SetImageData (manager.GetImageData ("GUI Quiz Game Letter Wrong"));

		if (buttons [correctAnswer].label != null)
		{
			buttons [correctAnswer].label.fontData = new GUIFontDatabaseItem (manager.guiFontDatabase.GetFontData ("Quiz Game Answer Label Correct"));
			buttons [correctAnswer].label.UpdateText ();
		}

		if (buttons [index].label != null)
		{
			buttons [index].label.fontData = new GUIFontDatabaseItem (manager.guiFontDatabase.GetFontData ("Quiz Game Answer Label Wrong"));
			buttons [index].label.UpdateText ();
		}

		answerClicked = true;
	}
    
    public override void OnButtonClick (object[] @params)
	{
		base.OnButtonClick (@params);

		// Expects the pointer event in slot 0 and the clicked button in slot 1.
		var pointerEventData = (UnityEngine.EventSystems.PointerEventData)@params[0];
		var button = (GUIHierarchyButton)@params[1];

		if (windowQuiz != null)
		{
			// The footer state button and the evaluate restart button share this branch. The
			// current buttonState decides between next and restart, and other states do nothing.
			if ((footerStateButton != null && button.rectTransform == footerStateButton.rectTransform) || (evaluateRestartButton != null && button.rectTransform == evaluateRestartButton.rectTransform))
			{
				if (buttonState == QuizButtonState.Next)
				{
					windowQuiz.DoNextClick ();
				}
				else if (buttonState == QuizButtonState.Evaluate)
				{
					windowQuiz.DoRestartClick ();
				}
			}
		}

        // Answer clicks are ignored until the answers have been fully visible, with nothing yet
        // answered, for over half a second.
        if (clickTimer > 0.5f)
        {
            for (var i = 0; i < buttons.Length; i++)
            {
                if (buttons[i].rectTransform == button.rectTransform)
                {
                    // Compares creation indexes, not display positions, so shuffling does not
                    // affect correctness. WindowQuiz receives that same index.
                    if (correctAnswer == i)
                    {
                        CorrectAnswerClicked (i);
                    }
                    else
                    {
                        WrongAnswerClicked (i);
                    }

					if (windowQuiz != null) windowQuiz.DoAnswerClick (i);
                }
            }
        }
    }
}
