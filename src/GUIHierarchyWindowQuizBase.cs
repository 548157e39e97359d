/*
 * Builds and drives a quiz window on top of GUIHierarchyWindow, with a footer score strip (all,
 * correct and wrong counts), a header eye button, and two content panes, one for the quiz and one
 * for an evaluation screen with an image, a coloured verdict label and a restart button.
 * InitializeHierarchy and InitializeFooterHierarchy create whatever elements are missing and set
 * their layout. Initialize then registers those elements with the window or with the evaluation
 * pane. Update polls flags each frame: the eye-button toggle, debug score presets and a short
 * countdown that reruns auto layout a few frames after Show. SetScores decides green or red
 * styling from an 80 percent threshold, and SetEvaluation picks which pane is active.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using RTLService;
using Debug = UnityEngine.Debug;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[Serializable]
public class GUIHierarchyWindowQuizBase : GUIHierarchyWindow
{
    public int buttonIndex;

    /// <summary>
    /// Frame countdown for a delayed layout pass; -1 means idle. Show loads it from
    /// updateWindowCountdownStart only when it is idle, and Update calls UpdateAutoLayout when it
    /// reaches 0.
    /// </summary>
    public int updateWindowCountdown = -1;
    /// <summary>
    /// With the default 4, Update counts 3, 2, 1, 0 and runs UpdateAutoLayout on the fourth frame
    /// after Show. It then steps to -1 on the fifth frame.
    /// </summary>
    public int updateWindowCountdownStart = 4;

    public GUIHierarchyElement iconsWrapper;

    /// <summary>
    /// Pane holding the quiz itself; InitializeHierarchy creates it under contentWrapper if none is
    /// assigned.
    /// </summary>
    public GUIHierarchyWindowContent quizWrapper;
    /// <summary>
    /// Pane for the evaluation screen. Initialize adds elements to it without a null check, so it
    /// must already be set; InitializeHierarchy does that when it is missing.
    /// </summary>
    public GUIHierarchyWindowContent evaluateWrapper;

    public GUIHierarchyElement sumWrapper;
    public GUIHierarchyImage sumIcon;
    public GUIHierarchyElement sumIconWrapper;
    public GUIHierarchyLabel sumLabel;

    public GUIHierarchyElement correctWrapper;
    public GUIHierarchyImage correctIcon;
    public GUIHierarchyElement correctIconWrapper;
    public GUIHierarchyLabel correctLabel;

    public GUIHierarchyElement wrongWrapper;
    public GUIHierarchyImage wrongIcon;
    public GUIHierarchyElement wrongIconWrapper;
    public GUIHierarchyLabel wrongLabel;

    public GUIHierarchyElement showQuestionsButtonPadding;
    public GUIHierarchyButton showQuestionsButton;
    /// <summary>
    /// Upper limit on the eye button's visibility: 0.5 while questions are hidden and 1 while
    /// shown. Update takes the smaller of this and the window's visibility, so the button never
    /// shows more than the window.
    /// </summary>
    public float showQuestionsButtonVisibility;

    /// <summary>
    /// Caps for the next and previous buttons, combined with the window visibility through
    /// Mathf.Min in Update. They default to 0, which keeps both buttons invisible until something
    /// raises them.
    /// </summary>
    public float showQuestionsNextButtonVisibility;
    public float showQuestionsPreviousButtonVisibility;

    public GUIHierarchyElement footerShowQuestionsContent;
    public GUIHierarchyElement showQuestionsSumWrapper;
    public GUIHierarchyImage showQuestionsSumIcon;
    public GUIHierarchyElement showQuestionsSumIconWrapper;
    public GUIHierarchyLabel showQuestionsSumLabel;
    public GUIHierarchyElement showQuestionsStepButtonWrapper;
    public GUIHierarchyImage stepButtonSeparator1;
    public GUIHierarchyImage stepButtonSeparator2;
    public GUIHierarchyButton showQuestionsPreviousButton;
    public GUIHierarchyButton showQuestionsNextButton;

    /// <summary>
    /// Toggled by the eye button through SetShowQuestions. Update compares it with
    /// lastShowQuestions, so the change takes effect on the next frame rather than inside the
    /// click.
    /// </summary>
    public bool showQuestions = false;
    public bool lastShowQuestions = false;

    public GUIHierarchyLabel evaluateLabel;
    public GUIHierarchyElement evaluateLabelWrapper;
    public GUIHierarchyImage evaluateSeparator;
    public GUIHierarchyButton evaluateRestartButton;
    public GUIHierarchyElement evaluateImageWrapper;
    public GUIHierarchyImage evaluateImage;
    /// <summary>
    /// Font style name for the verdict label. SetScores and InitializeHierarchy overwrite it with
    /// the green style at 80 percent or more, and with the red one otherwise.
    /// </summary>
    protected string evaluateLabelStyle = "Label Red Bold";
    protected string restartLabelStyle = "Evaluate Button Restart";

    /// <summary>
    /// Stored score state that the parameterless SetScores writes into the footer labels and that
    /// GetScorePercent turns into the verdict.
    /// </summary>
    protected int scoreCorrect = 0;
    protected int scoreWrong = 0;
    protected int currentQuestion = 0;
    protected int maxQuestion = 0;

    protected int[] buttonIndexes = new int[] { };

    protected float buttonPadding = 0;

    /// <summary>
    /// None until SetEvaluation chooses Quiz or Evaluate; DoContentChange resets it to None.
    /// SetScores adjusts the evaluation image and label padding only while it is None.
    /// </summary>
    protected WindowQuizBaseEvaluationState evaluationState = WindowQuizBaseEvaluationState.None;

    /// <summary>
    /// Buffered text from SetEvaluateText or SetRestartButtonText when the target label did not
    /// exist yet. InitializeHierarchy applies it once the label is created.
    /// </summary>
    protected string evaluateLabelText = string.Empty;
    protected string evaluateRestartButtonText = string.Empty;

    /// <summary>
    /// Last texture passed to SetTextures, kept so InitializeHierarchy can apply it to an
    /// evaluation image created later.
    /// </summary>
    protected Texture2D texture = null;

    /// <summary>
    /// Footer counter shown as currentQuestionNum/questionCount in the show-questions strip. It is
    /// separate from currentQuestion and maxQuestion, which feed the score strip.
    /// </summary>
    protected int questionCount;
    protected int currentQuestionNum;
    /// <summary>
    /// Decides whether InitializeHierarchy leaves the header eye button active.
    /// </summary>
    protected bool useShowQuestionsButton = true;

    /// <summary>
    /// Inspector toggles for testing: Update applies a fixed score once and clears the flag.
    /// Excellent is 5 of 5 (100 percent, green), Good is 4 correct and 1 wrong (80 percent, still
    /// green) and Bad is 3 and 2 (60 percent, red).
    /// </summary>
    public bool setScoreExcellent;
    public bool setScoreGood;
    public bool setScoreBad;

    public override void Awake()
    {
        base.Awake();
        // Width follows the window while height follows the content, so the window grows
        // vertically with what the panes hold.
        widthReference = GUIHierarchyWindowSizeReference.Window;
        heightReference = GUIHierarchyWindowSizeReference.Content;
        useContentFadeInDelay = true;
        contentFadeInDelayMax = 10;
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();

        // Delayed layout: it decrements while not idle and fires UpdateAutoLayout only at exactly
        // 0. The next frame then moves it to -1 without firing again.
        if (updateWindowCountdown > -1)
        {
            updateWindowCountdown--;
            if (updateWindowCountdown == 0) UpdateAutoLayout();
        }

        if (setScoreExcellent)
        {
            SetScores(5, 0, 5, 5);
            setScoreExcellent = false;
        }
        if (setScoreGood)
        {
            SetScores(4, 1, 5, 5);
            setScoreGood = false;
        }
        if (setScoreBad)
        {
            SetScores(3, 2, 5, 5);
            setScoreBad = false;
        }

        // Footer swapping and button visibility run only once the eye button exists, which
        // InitializeHierarchy guarantees.
        if (showQuestionsButton != null)
        {
            // Initialize sets lastShowQuestions to the opposite of showQuestions, so this branch
            // always runs on the first Update after initialization and syncs the footer to the
            // starting state.
            if (showQuestions != lastShowQuestions)
            {
                OnShowQuestionsChange();
                lastShowQuestions = showQuestions;
            }
            showQuestionsButton.visibility = Mathf.Min(visibility, showQuestionsButtonVisibility);
        }

        if (showQuestionsNextButton != null)
            showQuestionsNextButton.visibility = Mathf.Min(visibility, showQuestionsNextButtonVisibility);

        if (showQuestionsPreviousButton != null)
            showQuestionsPreviousButton.visibility = Mathf.Min(visibility, showQuestionsPreviousButtonVisibility);
    }

    /// <summary>
    /// Both setters write the same "current/total" text. For example SetCurrentQuestionNum(2) after
    /// SetQuestionCount(10) shows "2/10", and whichever runs first shows the other's stale value
    /// until the second call.
    /// </summary>
    public virtual void SetQuestionCount(int _questionCount)
    {
        questionCount = _questionCount;

        if ((showQuestionsSumLabel != null) && (showQuestionsSumLabel.label != null))
            showQuestionsSumLabel.label.SetText(currentQuestionNum + "/" + questionCount);
    }

    public virtual void SetCurrentQuestionNum(int _currentQuestionNum)
    {
        currentQuestionNum = _currentQuestionNum;

        if ((showQuestionsSumLabel != null) && (showQuestionsSumLabel.label != null))
            showQuestionsSumLabel.label.SetText(currentQuestionNum + "/" + questionCount);
    }

    /// <summary>
    /// Only records the flag; the visual change happens in Update through OnShowQuestionsChange.
    /// </summary>
    public virtual void SetShowQuestions(bool _showQuestions)
    {
        showQuestions = _showQuestions;
    }

    /// <summary>
    /// Applies showQuestions to the footer. With questions on, the normal footer content is hidden
    /// and the question strip with its counter and step buttons is shown, and the reverse when off.
    /// Each SetActive runs only when the state actually differs.
    /// </summary>
    public virtual void OnShowQuestionsChange()
    {
        showQuestionsButtonVisibility = showQuestions == false ? 0.5f : 1;

        if ((footerContent != null) && (footerShowQuestionsContent != null))
        {
            if ((showQuestions == true) && (footerContent.gameObject.activeSelf == true)) footerContent.gameObject.SetActive(false);
            if ((showQuestions == true) && (footerShowQuestionsContent.gameObject.activeSelf == false)) footerShowQuestionsContent.gameObject.SetActive(true);
            if ((showQuestions == false) && (footerContent.gameObject.activeSelf == false)) footerContent.gameObject.SetActive(true);
            if ((showQuestions == false) && (footerShowQuestionsContent.gameObject.activeSelf == true)) footerShowQuestionsContent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Allows initialization only while the window is not yet initialized, so ReadyToInitialize
    /// returns false after the first run.
    /// </summary>
    public override bool InitializationRequirementsMet()
    {
        return initialized == false;
    }

    public override bool ReadyToInitialize()
    {
        // Requires both the base permission and this class's requirement; the second check is
        // skipped when the first already fails.
        bool result = InitializationAllowed();
        if (result == true) result = InitializationRequirementsMet();
        return result;
    }

    public override void Initialize()
    {
        base.Initialize();

        // Only HeaderAndFooter and Quiz windows register the footer score elements, which matches
        // the window types for which InitializeHierarchy builds the footer. Panel and Header
        // register none of them.
        switch (windowType)
        {
            case WindowType.HeaderAndFooter:
                {
                    AddHierarchyElement(iconsWrapper);

                    AddHierarchyElement(sumWrapper);
                    AddHierarchyElement(sumIcon);
                    AddHierarchyElement(sumIconWrapper);
                    AddHierarchyElement(sumLabel);

                    AddHierarchyElement(correctWrapper);
                    AddHierarchyElement(correctIcon);
                    AddHierarchyElement(correctIconWrapper);
                    AddHierarchyElement(correctLabel);

                    AddHierarchyElement(wrongWrapper);
                    AddHierarchyElement(wrongIcon);
                    AddHierarchyElement(wrongIconWrapper);
                    AddHierarchyElement(wrongLabel);
                }
                break;
            case WindowType.Panel:
                break;
            case WindowType.Header:
                break;
            case WindowType.Quiz:
                {
                    AddHierarchyElement(iconsWrapper);

                    AddHierarchyElement(sumWrapper);
                    AddHierarchyElement(sumIcon);
                    AddHierarchyElement(sumIconWrapper);
                    AddHierarchyElement(sumLabel);

                    AddHierarchyElement(correctWrapper);
                    AddHierarchyElement(correctIcon);
                    AddHierarchyElement(correctIconWrapper);
                    AddHierarchyElement(correctLabel);

                    AddHierarchyElement(wrongWrapper);
                    AddHierarchyElement(wrongIcon);
                    AddHierarchyElement(wrongIconWrapper);
                    AddHierarchyElement(wrongLabel);
                }
                break;
        }

        // The evaluation elements belong to evaluateWrapper rather than the window, so they are
        // added to that pane, and the visible ones are also added as graphics.
        evaluateWrapper.AddHierarchyElement(evaluateLabel);
        evaluateWrapper.AddHierarchyElement(evaluateImage);
        evaluateWrapper.AddHierarchyElement(evaluateLabelWrapper);
        evaluateWrapper.AddHierarchyElement(evaluateImageWrapper);
        evaluateWrapper.AddHierarchyElement(evaluateSeparator);
        evaluateWrapper.AddHierarchyElement(evaluateRestartButton);

        evaluateWrapper.AddHierarchyGraphic(evaluateLabel);
        evaluateWrapper.AddHierarchyGraphic(evaluateImage);
        evaluateWrapper.AddHierarchyGraphic(evaluateSeparator);
        evaluateWrapper.AddHierarchyGraphic(evaluateRestartButton);

        AddHierarchyElement(showQuestionsButtonPadding);
        AddHierarchyElement(showQuestionsButton);

        AddHierarchyElement(footerShowQuestionsContent);
        AddHierarchyElement(showQuestionsSumWrapper);
        AddHierarchyElement(showQuestionsSumIcon);
        AddHierarchyElement(showQuestionsSumIconWrapper);
        AddHierarchyElement(showQuestionsSumLabel);
        AddHierarchyElement(showQuestionsStepButtonWrapper);
        AddHierarchyElement(stepButtonSeparator1);
        AddHierarchyElement(stepButtonSeparator2);
        AddHierarchyElement(showQuestionsPreviousButton);
        AddHierarchyElement(showQuestionsNextButton);

        // Deliberately makes lastShowQuestions differ from showQuestions so the first Update
        // treats it as a change and calls OnShowQuestionsChange.
        lastShowQuestions = showQuestions == false;
    }

    public override void InitializeCustomWindow()
    {
        base.InitializeCustomWindow();
    }

    /// <summary>
    /// Creates a UI element through the manager under the given parent, attaches a
    /// GUIHierarchyWindowContent component to it, and hands it the manager before returning it.
    /// Callers then set its layout and register it.
    /// </summary>
    public virtual GUIHierarchyWindowContent CreateContentWrapper(string name, Transform parent)
    {
        RectTransform newWrapperContent = manager.CreateUIElement(name, parent, null);
        GUIHierarchyWindowContent newWrapper = (GUIHierarchyWindowContent)newWrapperContent.gameObject.AddComponent(typeof(GUIHierarchyWindowContent));
        newWrapper.SetManager(manager);
        return (newWrapper);
    }

    public override void InitializeHierarchy()
    {
        base.InitializeHierarchy();

        // RectOffset takes left, right, top and bottom, so this adds only a 10-unit top gap above
        // the panes.
        contentWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 10, 0);
        contentWrapper.SetVerticalLayoutGroup(contentWrapper.layoutGroupSettings);

        // Each pane is created only if none is assigned, but its layout settings are rebuilt
        // either way. It stacks children vertically at full width and fits its height to its
        // preferred size, so the window height can follow it.
        if (quizWrapper == null)
            quizWrapper = CreateContentWrapper("quizWrapper", contentWrapper.rectTransform);
        quizWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        quizWrapper.layoutGroupSettings.childForceExpandWidth = true;
        quizWrapper.SetVerticalLayoutGroup(quizWrapper.layoutGroupSettings);
        quizWrapper.contentSizeFitter = (ContentSizeFitter)quizWrapper.gameObject.AddComponent(typeof(ContentSizeFitter));
        quizWrapper.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        quizWrapper.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;

        RegisterContent(quizWrapper);

        if (evaluateWrapper == null)
            evaluateWrapper = CreateContentWrapper("evaluateWrapper", contentWrapper.rectTransform);
        evaluateWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        evaluateWrapper.layoutGroupSettings.childForceExpandWidth = true;
        evaluateWrapper.SetVerticalLayoutGroup(evaluateWrapper.layoutGroupSettings);
        evaluateWrapper.contentSizeFitter = (ContentSizeFitter)evaluateWrapper.gameObject.AddComponent(typeof(ContentSizeFitter));
        evaluateWrapper.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        evaluateWrapper.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;

        RegisterContent(evaluateWrapper);

        // Evaluate shows the evaluation pane; None and Quiz both fall back to the quiz pane.
        if ((evaluationState == WindowQuizBaseEvaluationState.Quiz) || (evaluationState == WindowQuizBaseEvaluationState.None))
            quizWrapper.SetContentActive();
        else evaluateWrapper.SetContentActive();

        // The footer score strip and question strip are built only for HeaderAndFooter and Quiz
        // windows.
        switch (windowType)
        {
            case WindowType.HeaderAndFooter:
                InitializeFooterHierarchy();
                break;
            case WindowType.Panel:
                break;
            case WindowType.Header:
                break;
            case WindowType.Quiz:
                InitializeFooterHierarchy();
                break;
        }

        if (evaluateImageWrapper == null)
            evaluateImageWrapper = manager.CreateGUIHierarchyElement("evaluateImageWrapper", evaluateWrapper.transform);
        evaluateImageWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        // The 15-unit top padding separates the image from the top of the evaluation pane, and the
        // children are centred.
        evaluateImageWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 15, 0);
        evaluateImageWrapper.layoutGroupSettings.paddingMirror = true;
        evaluateImageWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
        evaluateImageWrapper.layoutGroupSettings.childAlignmentMirror = true;
        evaluateImageWrapper.SetHorizontalLayoutGroup(evaluateImageWrapper.layoutGroupSettings);

        if (evaluateImage == null)
            evaluateImage = manager.CreateGUIHierarchyImage("evaluateImage", evaluateImageWrapper.transform, "???");
        evaluateImage.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        evaluateImage.layoutElementSettings.preferredWidth = 100;
        evaluateImage.layoutElementSettings.preferredHeight = 100;
        evaluateImage.SetLayoutElement(evaluateImage.layoutElementSettings);
        evaluateImage.Initialize();
        // Reapplies a texture that SetTextures received before the image existed.
        if (texture != null) this.SetTextures(texture);

        // Unlike its neighbours, this wrapper is created unconditionally on every call. The
        // padding of 20 above and below here matches the good-score case in
        // SetupEvaluateLabelWrapper.
        evaluateLabelWrapper = manager.CreateGUIHierarchyElement("evaluateLabelWrapper", evaluateWrapper.transform);
        evaluateLabelWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        evaluateLabelWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 20, 20);
        evaluateLabelWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
        evaluateLabelWrapper.layoutGroupSettings.paddingMirror = true;
        evaluateLabelWrapper.SetHorizontalLayoutGroup(evaluateLabelWrapper.layoutGroupSettings);

        // The label is created with the style currently stored. The style is then recomputed from
        // the stored scores and applied through fontData. For example 4 correct and 1 wrong gives
        // 80, so the label turns green.
        if (evaluateLabel == null)
            evaluateLabel = manager.CreateGUIHierarchyLabel("evaluateLabel", evaluateLabelWrapper.transform, evaluateLabelStyle);
        // Applies text buffered by SetEvaluateText before the label existed.
        if (evaluateLabelText != string.Empty) evaluateLabel.label.SetNewText(evaluateLabelText);
        int scorePercent = GetScorePercent(scoreCorrect, scoreWrong);
        if (scorePercent >= 80) evaluateLabelStyle = "Label Green Bold";
        else evaluateLabelStyle = "Label Red Bold";
        // Font data is swapped only when the manager has a font database; otherwise the label
        // keeps the style it was created with.
        if (manager.guiFontDatabase != null) evaluateLabel.fontData = new GUIFontDatabaseItem(manager.guiFontDatabase.GetFontData(evaluateLabelStyle));
        
        if (evaluateSeparator == null) 
            evaluateSeparator = manager.CreateGUIHierarchyImage("evaluateSeparator", evaluateWrapper.transform, "GUI Quiz Game Button Separator");
        evaluateSeparator.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        // A 1-unit-high separator line between the verdict label and the restart button.
        evaluateSeparator.layoutElementSettings.preferredHeight = 1;
        evaluateSeparator.SetLayoutElement(evaluateSeparator.layoutElementSettings);

        if (evaluateRestartButton == null)
            evaluateRestartButton = manager.CreateGUIHierarchyButton("evaluateRestartButton", evaluateWrapper.transform, "");
        // Routes clicks to this object's OnButtonClick; the restart button itself has no branch
        // there.
        evaluateRestartButton.SetClickCallbackObject(gameObject);
        // A fresh label is created for the restart button on each call, with any buffered text
        // applied below.
        evaluateRestartButton.label = manager.CreateGUIHierarchyLabel("label", evaluateRestartButton.transform, restartLabelStyle);
        if (evaluateRestartButtonText != string.Empty) evaluateRestartButton.label.label.SetNewText(evaluateRestartButtonText);
        evaluateRestartButton.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        evaluateRestartButton.layoutGroupSettings.padding = new RectOffset(0, 0, 15, 15);
        evaluateRestartButton.layoutGroupSettings.paddingMirror = true;
        evaluateRestartButton.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
        evaluateRestartButton.layoutGroupSettings.childForceExpandWidth = true;
        evaluateRestartButton.layoutGroupSettings.childForceExpandHeight = true;
        evaluateRestartButton.SetHorizontalLayoutGroup(evaluateRestartButton.layoutGroupSettings);
        evaluateRestartButton.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        // Fixed 40-unit height, and it takes all spare width inside the full-width evaluation
        // pane.
        evaluateRestartButton.layoutElementSettings.preferredHeight = 40;
        evaluateRestartButton.layoutElementSettings.flexibleWidth = 1;
        evaluateRestartButton.SetLayoutElement(evaluateRestartButton.layoutElementSettings);

        // Each order pairs an icon wrapper with its label, icon first, and registers the pair
        // through AddRectTransformOrder. Boo's RuntimeServices.AddArrays concatenates the arrays
        // one element at a time.
        GUIHierarchyElementRectTransformOrder tmpOrder = new GUIHierarchyElementRectTransformOrder();
        tmpOrder = new GUIHierarchyElementRectTransformOrder();
        tmpOrder.elements = new GUIHierarchyElement[] { };
        tmpOrder.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), tmpOrder.elements, new GUIHierarchyElement[] { sumIconWrapper });
        tmpOrder.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), tmpOrder.elements, new GUIHierarchyElement[] { sumLabel });
        AddRectTransformOrder(tmpOrder);

        tmpOrder = new GUIHierarchyElementRectTransformOrder();
        tmpOrder.elements = new GUIHierarchyElement[] { };
        tmpOrder.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), tmpOrder.elements, new GUIHierarchyElement[] { correctIconWrapper });
        tmpOrder.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), tmpOrder.elements, new GUIHierarchyElement[] { correctLabel });
        AddRectTransformOrder(tmpOrder);

        tmpOrder = new GUIHierarchyElementRectTransformOrder();
        tmpOrder.elements = new GUIHierarchyElement[] { };
        tmpOrder.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), tmpOrder.elements, new GUIHierarchyElement[] { wrongIconWrapper });
        tmpOrder.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), tmpOrder.elements, new GUIHierarchyElement[] { wrongLabel });
        AddRectTransformOrder(tmpOrder);

        // Holder in the header's right area with a 10-unit left gap. It sizes itself to its
        // content in both directions so it takes only the button's space.
        if (showQuestionsButtonPadding == null)
            showQuestionsButtonPadding = manager.CreateGUIHierarchyElement("showQuestionsButtonPadding", headerContentRight.transform);
        showQuestionsButtonPadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        showQuestionsButtonPadding.layoutGroupSettings.padding = new RectOffset(10, 0, 0, 0);
        showQuestionsButtonPadding.layoutGroupSettings.paddingMirror = true;
        showQuestionsButtonPadding.SetHorizontalLayoutGroup(showQuestionsButtonPadding.layoutGroupSettings);
        showQuestionsButtonPadding.contentSizeFitter = (ContentSizeFitter)showQuestionsButtonPadding.gameObject.AddComponent(typeof(ContentSizeFitter));
        showQuestionsButtonPadding.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        showQuestionsButtonPadding.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;

        // 26 by 26 eye button. It starts at half visibility, matching the hidden-questions value
        // that OnShowQuestionsChange sets, and sends clicks to OnButtonClick.
        if (showQuestionsButton == null)
            showQuestionsButton = manager.CreateGUIHierarchyButton("showQuestionsButton", showQuestionsButtonPadding.transform, "GUI Window Icon Eye", string.Empty);
        showQuestionsButton.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        showQuestionsButton.layoutElementSettings.minWidth = 26;
        showQuestionsButton.layoutElementSettings.minHeight = 26;
        showQuestionsButton.layoutElementSettings.preferredWidth = 26;
        showQuestionsButton.layoutElementSettings.preferredHeight = 26;
        showQuestionsButton.SetLayoutElement(showQuestionsButton.layoutElementSettings);
        showQuestionsButton.visibility = 0.5f;
        showQuestionsButton.SetClickCallbackObject(gameObject);
        AddGraphicException(showQuestionsButton, false);

        // Places the window's close button together with the eye button, in that order, within the
        // padding holder's order list.
        tmpOrder = new GUIHierarchyElementRectTransformOrder();
        tmpOrder.elements = new GUIHierarchyElement[] { };
        tmpOrder.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), tmpOrder.elements, new GUIHierarchyElement[] { closeButton });
        tmpOrder.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), tmpOrder.elements, new GUIHierarchyElement[] { showQuestionsButton });
        showQuestionsButtonPadding.AddRectTransformOrder(tmpOrder);

        showQuestionsButton.gameObject.SetActive(useShowQuestionsButton);
    }

    /// <summary>
    /// Builds the two footer variants. The question strip (counter plus previous and next buttons
    /// separated by thin lines) goes under footer. The score strip (all, correct, wrong) goes under
    /// footerContent. OnShowQuestionsChange later shows one and hides the other.
    /// </summary>
    public virtual void InitializeFooterHierarchy()
    {
        if (!footerShowQuestionsContent)
            footerShowQuestionsContent = manager.CreateGUIHierarchyElement("footerShowQuestionsContent", footer.transform);
        footerShowQuestionsContent.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        footerShowQuestionsContent.layoutElementSettings.flexibleWidth = 1;
        // Lets the question strip fill the footer height except in Panel windows.
        if (windowType != WindowType.Panel) footerShowQuestionsContent.layoutElementSettings.flexibleHeight = 1;
        footerShowQuestionsContent.SetLayoutElement(footerShowQuestionsContent.layoutElementSettings);
        footerShowQuestionsContent.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        footerShowQuestionsContent.layoutGroupSettings.childForceExpandHeight = true;
        footerShowQuestionsContent.SetHorizontalLayoutGroup(footerShowQuestionsContent.layoutGroupSettings);

        // Counter group: a 26-unit icon, a 5-unit gap from right padding, and the label that
        // SetQuestionCount and SetCurrentQuestionNum write to. The flexible width takes the space
        // left beside the step buttons.
        showQuestionsSumWrapper = manager.CreateGUIHierarchyElement("showQuestionsSumWrapper", footerShowQuestionsContent.transform);
        showQuestionsSumWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        showQuestionsSumWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
        showQuestionsSumWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 0, 1);
        showQuestionsSumWrapper.layoutGroupSettings.paddingMirror = true;
        showQuestionsSumWrapper.SetHorizontalLayoutGroup(showQuestionsSumWrapper.layoutGroupSettings);
        showQuestionsSumWrapper.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        showQuestionsSumWrapper.layoutElementSettings.flexibleWidth = 1;
        showQuestionsSumWrapper.SetLayoutElement(showQuestionsSumWrapper.layoutElementSettings);

        showQuestionsSumIconWrapper = manager.CreateGUIHierarchyElement("showQuestionsSumIconWrapper", showQuestionsSumWrapper.transform);
        showQuestionsSumIconWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        showQuestionsSumIconWrapper.layoutGroupSettings.padding = new RectOffset(0, 5, 0, 0);
        showQuestionsSumIconWrapper.layoutGroupSettings.paddingMirror = true;
        showQuestionsSumIconWrapper.SetHorizontalLayoutGroup(showQuestionsSumIconWrapper.layoutGroupSettings);

        showQuestionsSumIcon = manager.CreateGUIHierarchyImage("showQuestionsSumIcon", showQuestionsSumIconWrapper.transform, "GUI Quiz Game Score Icon All");
        showQuestionsSumIcon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        showQuestionsSumIcon.layoutElementSettings.preferredWidth = 26;
        showQuestionsSumIcon.layoutElementSettings.preferredHeight = 26;
        showQuestionsSumIcon.SetLayoutElement(showQuestionsSumIcon.layoutElementSettings);

        showQuestionsSumLabel = manager.CreateGUIHierarchyLabel("showQuestionsSumLabel", showQuestionsSumWrapper.transform, "Quiz Game Score Label");

        // Step buttons, created in this order: separator, previous, separator, next. Each
        // separator is 1 unit wide and 40 high, and both buttons send clicks to OnButtonClick.
        if (showQuestionsStepButtonWrapper == null)
            showQuestionsStepButtonWrapper = manager.CreateGUIHierarchyElement("showQuestionsStepButtonWrapper", footerShowQuestionsContent.transform);
        showQuestionsStepButtonWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        showQuestionsStepButtonWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
        showQuestionsStepButtonWrapper.layoutGroupSettings.childAlignmentMirror = true;
        showQuestionsStepButtonWrapper.layoutGroupSettings.childForceExpandHeight = false;
        showQuestionsStepButtonWrapper.SetHorizontalLayoutGroup(showQuestionsStepButtonWrapper.layoutGroupSettings);

        if (stepButtonSeparator1 == null) 
            stepButtonSeparator1 = manager.CreateGUIHierarchyImage("stepButtonSeparator1", showQuestionsStepButtonWrapper.transform, "GUI Quiz Game Button Separator");
        stepButtonSeparator1.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        stepButtonSeparator1.layoutElementSettings.preferredWidth = 1;
        stepButtonSeparator1.layoutElementSettings.preferredHeight = 40;
        stepButtonSeparator1.SetLayoutElement(stepButtonSeparator1.layoutElementSettings);

        if (showQuestionsPreviousButton == null)
            showQuestionsPreviousButton = manager.CreateGUIHierarchyButton("showQuestionsPreviousButton", showQuestionsStepButtonWrapper.transform, "GUI Tool Bar Button Back", string.Empty);
        showQuestionsPreviousButton.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        showQuestionsPreviousButton.layoutElementSettings.preferredWidth = 26;
        showQuestionsPreviousButton.layoutElementSettings.preferredHeight = 26;
        showQuestionsPreviousButton.SetLayoutElement(showQuestionsPreviousButton.layoutElementSettings);
        showQuestionsPreviousButton.SetClickCallbackObject(gameObject);

        if (stepButtonSeparator2 == null)
            stepButtonSeparator2 = manager.CreateGUIHierarchyImage("stepButtonSeparator2", showQuestionsStepButtonWrapper.transform, "GUI Quiz Game Button Separator");
        stepButtonSeparator2.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        stepButtonSeparator2.layoutElementSettings.preferredWidth = 1;
        stepButtonSeparator2.layoutElementSettings.preferredHeight = 40;
        stepButtonSeparator2.SetLayoutElement(stepButtonSeparator2.layoutElementSettings);

        if (showQuestionsNextButton == null)
            showQuestionsNextButton = manager.CreateGUIHierarchyButton("showQuestionsNextButton", showQuestionsStepButtonWrapper.transform, "GUI Tool Bar Button Forward", string.Empty);
        showQuestionsNextButton.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        showQuestionsNextButton.layoutElementSettings.preferredWidth = 26;
        showQuestionsNextButton.layoutElementSettings.preferredHeight = 26;
        showQuestionsNextButton.SetLayoutElement(showQuestionsNextButton.layoutElementSettings);
        showQuestionsNextButton.SetClickCallbackObject(gameObject);

        // Score strip in the regular footer content, with a 4-unit top padding and children
        // stretched to full height.
        iconsWrapper = manager.CreateGUIHierarchyElement("iconsWrapper", footerContent.transform);
        iconsWrapper.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
        iconsWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        iconsWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 4, 0);
        iconsWrapper.layoutGroupSettings.childForceExpandHeight = true;
        iconsWrapper.SetHorizontalLayoutGroup(iconsWrapper.layoutGroupSettings);

        // The sum, correct and wrong groups each have flexibleWidth 1, so they split the strip's
        // spare width equally. Each is an icon wrapper with a 5-unit right gap followed by a score
        // label.
        sumWrapper = manager.CreateGUIHierarchyElement("sumWrapper", iconsWrapper.transform);
        sumWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        sumWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
        sumWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 0, 1);
        sumWrapper.layoutGroupSettings.paddingMirror = true;
        sumWrapper.SetHorizontalLayoutGroup(sumWrapper.layoutGroupSettings);
        sumWrapper.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        sumWrapper.layoutElementSettings.flexibleWidth = 1;
        sumWrapper.SetLayoutElement(sumWrapper.layoutElementSettings);

        sumIconWrapper = manager.CreateGUIHierarchyElement("sumIconWrapper", sumWrapper.transform);
        sumIconWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        sumIconWrapper.layoutGroupSettings.padding = new RectOffset(0, 5, 0, 0);
        sumIconWrapper.layoutGroupSettings.paddingMirror = true;
        sumIconWrapper.SetHorizontalLayoutGroup(sumIconWrapper.layoutGroupSettings);

        sumIcon = manager.CreateGUIHierarchyImage("sumIcon", sumIconWrapper.transform, "GUI Quiz Game Score Icon All");
        sumIcon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        sumIcon.layoutElementSettings.preferredWidth = 26;
        sumIcon.layoutElementSettings.preferredHeight = 26;
        sumIcon.SetLayoutElement(sumIcon.layoutElementSettings);

        sumLabel = manager.CreateGUIHierarchyLabel("sumLabel", sumWrapper.transform, "Quiz Game Score Label");

        correctWrapper = manager.CreateGUIHierarchyElement("correctWrapper", iconsWrapper.transform);
        correctWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        correctWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
        correctWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 0, 1);
        correctWrapper.layoutGroupSettings.paddingMirror = true;
        correctWrapper.SetHorizontalLayoutGroup(correctWrapper.layoutGroupSettings);
        correctWrapper.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        correctWrapper.layoutElementSettings.flexibleWidth = 1;
        correctWrapper.SetLayoutElement(correctWrapper.layoutElementSettings);

        correctIconWrapper = manager.CreateGUIHierarchyElement("correctIconWrapper", correctWrapper.transform);
        correctIconWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        correctIconWrapper.layoutGroupSettings.padding = new RectOffset(0, 5, 0, 0);
        correctIconWrapper.layoutGroupSettings.paddingMirror = true;
        correctIconWrapper.SetHorizontalLayoutGroup(correctIconWrapper.layoutGroupSettings);

        correctIcon = manager.CreateGUIHierarchyImage("correctIcon", correctIconWrapper.transform, "GUI Quiz Game Score Icon Correct");
        correctIcon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        correctIcon.layoutElementSettings.preferredWidth = 26;
        correctIcon.layoutElementSettings.preferredHeight = 26;
        correctIcon.SetLayoutElement(correctIcon.layoutElementSettings);

        correctLabel = manager.CreateGUIHierarchyLabel("correctLabel", correctWrapper.transform, "Quiz Game Score Label");

        wrongWrapper = manager.CreateGUIHierarchyElement("wrongWrapper", iconsWrapper.transform);
        wrongWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        wrongWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
        wrongWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 0, 1);
        wrongWrapper.layoutGroupSettings.paddingMirror = true;
        wrongWrapper.SetHorizontalLayoutGroup(wrongWrapper.layoutGroupSettings);
        wrongWrapper.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        wrongWrapper.layoutElementSettings.flexibleWidth = 1;
        wrongWrapper.SetLayoutElement(wrongWrapper.layoutElementSettings);

        wrongIconWrapper = manager.CreateGUIHierarchyElement("wrongIconWrapper", wrongWrapper.transform);
        wrongIconWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        wrongIconWrapper.layoutGroupSettings.padding = new RectOffset(0, 5, 0, 0);
        wrongIconWrapper.layoutGroupSettings.paddingMirror = true;
        wrongIconWrapper.SetHorizontalLayoutGroup(wrongIconWrapper.layoutGroupSettings);

        wrongIcon = manager.CreateGUIHierarchyImage("wrongIcon", wrongIconWrapper.transform, "GUI Quiz Game Score Icon Wrong");
        wrongIcon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        wrongIcon.layoutElementSettings.preferredWidth = 26;
        wrongIcon.layoutElementSettings.preferredHeight = 26;
        wrongIcon.SetLayoutElement(wrongIcon.layoutElementSettings);

        wrongLabel = manager.CreateGUIHierarchyLabel("wrongLabel", wrongWrapper.transform, "Quiz Game Score Label");
    }

    public override void Show()
    {
        base.Show();

        // Starts the delayed layout countdown only when it is idle, so repeated Show calls during
        // a countdown do not restart it.
        if (updateWindowCountdown < 0) updateWindowCountdown = updateWindowCountdownStart;
    }

    public override void UpdateSprite()
    {
        base.UpdateSprite();
    }

    public override void SetManager(GUIHierarchyManager _manager)
    {
        // Stores the manager before the parameterless overload runs, so base setup sees the new
        // one.
        manager = _manager;
        SetManager();
    }

    public override void SetManager()
    {
        base.SetManager();
    }

    /// <summary>
    /// Keeps the texture for later and, if the evaluation image already exists, turns it into a
    /// sprite through the manager and refreshes the image. SetScores then shows that image only for
    /// good scores.
    /// </summary>
    public virtual void SetTextures(Texture2D _texture)
    {
        texture = _texture;

        if ((evaluateImage != null) && (evaluateImage.image != null))
        {
            evaluateImage.image.sprite = manager.CreateSprite(_texture);
            evaluateImage.DoUpdateSprite();
        }
    }

    public override void SetupAutoLayout()
    {
        base.SetupAutoLayout();
    }

    public override void UpdateAutoLayout()
    {
        // Runs the UpdateMaxWidth hook, empty here, before the base layout, so overrides can
        // adjust width limits first.
        UpdateMaxWidth();
        base.UpdateAutoLayout();
    }

    public virtual void UpdateMaxWidth()
    {
    }

    public override void LateUpdateAutoLayout()
    {
        base.LateUpdateAutoLayout();
        // Height is recomputed after the base late layout, once the content size fitters have
        // settled.
        UpdateHeight();
    }

    public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
    {
        base.ForceUpdateAutoLayout(changeType);
    }

    public override void UpdateLayoutOrientation()
    {
        base.UpdateLayoutOrientation();
    }

    public override void StartContentChange()
    {
        base.StartContentChange();
    }

    public override void DoContentChange()
    {
        // Resetting to None before new content lets the next SetScores call choose the evaluation
        // image and label padding again.
        evaluationState = WindowQuizBaseEvaluationState.None;
        base.DoContentChange();
    }

    /// <summary>
    /// Refreshes the score labels from the stored values without changing them.
    /// </summary>
    public virtual void UpdateContent()
    {
        SetScores();
    }

    public override void EndContentChange()
    {
        base.EndContentChange();
    }

    /// <summary>
    /// Writes straight to the label once it exists; before that, the text is buffered for
    /// InitializeHierarchy.
    /// </summary>
    public virtual void SetEvaluateText(string _evaluateText)
    {
        Debug.Log(gameObject.name + " - SetEvaluateText " + _evaluateText);
        if (evaluateLabel != null)
            evaluateLabel.label.SetText(_evaluateText);
        else evaluateLabelText = _evaluateText;
    }

    public virtual void SetRestartButtonText(string _restartButtonText)
    {
        Debug.Log(gameObject.name + " - SetRestartButtonText " + _restartButtonText);
        if ((evaluateRestartButton != null) && (evaluateRestartButton.label != null))
            evaluateRestartButton.label.label.SetText(_restartButtonText);
        else evaluateRestartButtonText = _restartButtonText;
    }

    public virtual void SetScores()
    {
        // Writes plain counts, for example "4" and "1", and the sum as "current/max", such as
        // "5/5". Each label is skipped when it or its inner label is missing.
        if ((correctLabel != null) && (correctLabel.label != null))
            correctLabel.label.SetText(string.Empty + scoreCorrect);
        if ((wrongLabel != null) && (wrongLabel.label != null))
            wrongLabel.label.SetText(string.Empty + scoreWrong);
        if ((sumLabel != null) && (sumLabel.label != null))
            sumLabel.label.SetText(string.Empty + currentQuestion + "/" + maxQuestion);
    }

    /// <summary>
    /// Stores the scores, picks the verdict colour and refreshes the labels. Trace: 4 correct and 1
    /// wrong gives 80, which is green with 20/20 padding and the image shown if it has a sprite. 3
    /// and 2 gives 60, which is red, hides the image and widens the padding to 45/50.
    /// </summary>
    public virtual void SetScores(int _scoreCorrect, int _scoreWrong, int _currentQuestion, int _maxQuestion)
    {
        scoreCorrect = _scoreCorrect;
        scoreWrong = _scoreWrong;
        currentQuestion = _currentQuestion;
        maxQuestion = _maxQuestion;
        int scorePercent = GetScorePercent(scoreCorrect, scoreWrong);

        bool scoreGoodEnough = (scorePercent >= 80);
        if (scoreGoodEnough) evaluateLabelStyle = "Label Green Bold";
        else evaluateLabelStyle = "Label Red Bold";
        // Unlike InitializeHierarchy, this checks for a missing label, since scores can be set
        // before the hierarchy is built.
        if ((manager.guiFontDatabase != null) && (evaluateLabel != null)) evaluateLabel.fontData = new GUIFontDatabaseItem(manager.guiFontDatabase.GetFontData(evaluateLabelStyle));

        SetScores();

        // Image and padding change only before SetEvaluation has chosen a state, so an evaluation
        // screen already on display keeps its layout.
        if (evaluationState == WindowQuizBaseEvaluationState.None)
        {
            if (scoreGoodEnough)
            {
                // On a good score the image wrapper is shown only if a sprite has been assigned.
                // This reads evaluateImage.image without a check, so the image must exist whenever
                // its wrapper does.
                if (evaluateImageWrapper != null)
                    evaluateImageWrapper.gameObject.SetActive(evaluateImage.image.sprite != null);
            }
            else if (evaluateImageWrapper != null) evaluateImageWrapper.gameObject.SetActive(false);
            SetupEvaluateLabelWrapper(scoreGoodEnough);
        }
    }

    /// <summary>
    /// Good scores get 20 units of padding above and below the label. Bad scores get 45 above and
    /// 50 below, which fills the space left by the hidden image.
    /// </summary>
    public virtual void SetupEvaluateLabelWrapper(bool scoreGoodEnough)
    {
        if (scoreGoodEnough)
        {
            if ((evaluateLabelWrapper != null) && (evaluateLabelWrapper.layoutGroupSettings != null))
            {
                evaluateLabelWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 20, 20);
                evaluateLabelWrapper.SetHorizontalLayoutGroup(evaluateLabelWrapper.layoutGroupSettings);
            }
        }
        else
        {
            if ((evaluateLabelWrapper != null) && (evaluateLabelWrapper.layoutGroupSettings != null))
            {
                evaluateLabelWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 45, 50);
                evaluateLabelWrapper.SetHorizontalLayoutGroup(evaluateLabelWrapper.layoutGroupSettings);
            }
        }
    }

    /// <summary>
    /// Rounds the correct share up to a whole percent. For 2 correct and 1 wrong, 100/3*2 = 66.67,
    /// which becomes 67. A zero total returns 0 rather than dividing by zero, and results are
    /// capped at 100, for example when a negative wrong count makes the total smaller than the
    /// correct count.
    /// </summary>
    protected virtual int GetScorePercent(int _scoreCorrect, int _scoreWrong)
    {
        int result = 0;
        if ((_scoreCorrect + _scoreWrong) > 0)
        {
            result = (int)Mathf.Ceil((100.0f / (_scoreCorrect + _scoreWrong)) * _scoreCorrect);
        }
        else result = 0;
        if (result > 100) result = 100;

        return (result);
    }

    /// <summary>
    /// true selects Evaluate and shows the evaluation pane; false selects Quiz and shows the quiz
    /// pane. Either way the state leaves None, so SetScores stops changing the image and padding
    /// until DoContentChange.
    /// </summary>
    public virtual void SetEvaluation(bool _evaluation)
    {
        Debug.Log("SetEvaluation(_evaluation - " + _evaluation);
        evaluationState = _evaluation == true ? WindowQuizBaseEvaluationState.Evaluate : WindowQuizBaseEvaluationState.Quiz;

        if ((quizWrapper != null) && (evaluateWrapper != null))
            if (evaluationState == WindowQuizBaseEvaluationState.Evaluate) evaluateWrapper.SetContentActive();
            else if (evaluationState == WindowQuizBaseEvaluationState.Quiz) quizWrapper.SetContentActive();
        
        // Hides the header eye button holder during evaluation and shows it again for the quiz.
        // SetActive runs only when the current state differs.
        if ((showQuestionsButtonPadding != null) && (showQuestionsButtonPadding.gameObject.activeSelf == _evaluation)) showQuestionsButtonPadding.gameObject.SetActive(_evaluation == false);
    }

    public override void OnButtonClick(object[] @params)
    {
        base.OnButtonClick(@params);

        // Expects the pointer event data first and the clicked button second; other types in those
        // slots make the casts throw.
        PointerEventData tmpEventData = (PointerEventData)@params[0];
        GUIHierarchyButton tmpButton = (GUIHierarchyButton)@params[1];

        // The eye button flips showQuestions, and Update applies the change on the next frame. The
        // next and previous buttons call hooks that are empty here.
        if (tmpButton == showQuestionsButton) SetShowQuestions(showQuestions == false);
        if (tmpButton == showQuestionsNextButton) OnForwardButtonClick();
        if (tmpButton == showQuestionsPreviousButton) OnBackButtonClick();
    }

    public virtual void OnForwardButtonClick()
    {
    }

    public virtual void OnBackButtonClick()
    {
    }
}
