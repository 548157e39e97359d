/*
 * Builds and runs a dialog window: a message label, a thin horizontal separator and a row of up to
 * three buttons (yes, no, cancel) split by vertical separators. InitializeHierarchy creates any
 * missing child through the manager under contentWrapper and configures its layout groups, layout
 * elements and size fitters. Initialize then registers those children, wires each button and calls
 * UpdateText, so it needs the children and their labels to exist already. UpdateText shows only
 * the parts whose strings are non-empty. Button clicks arrive in OnButtonClick, which starts
 * WaitAndHide and reports the chosen button, with the linked kWindowDialog, to
 * k.windowDialogManager.ProcessButtonPress.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Boo.Lang.Runtime;
using Debug = UnityEngine.Debug;

[Serializable]
public class GUIHierarchyWindowDialog : GUIHierarchyWindow
{

public GUIHierarchyElement horizontalSeparatorWrapper;
public GUIHierarchyImage horizontalSeparator;
/// <summary>
/// Index 0 sits between the yes and no buttons and index 1 between no and cancel;
/// InitializeHierarchy and UpdateText both index these two slots directly.
/// </summary>
public GUIHierarchyImage[] verticalSeparators;
public GUIHierarchyElement dialogLabelWrapper;
public GUIHierarchyLabel dialogLabel;
public GUIHierarchyElement buttonWrapper;
public GUIHierarchyButton yesButton;
public GUIHierarchyButton noButton;
public GUIHierarchyButton cancelButton;
/// <summary>
/// An empty string hides the matching part in UpdateText, and the same holds for the three button
/// strings below.
/// </summary>
public string dialogString;
public string yesString;
public string noString;
public string cancelString;
/// <summary>
/// Linked in InitializeCustomWindow and passed along with each button press in OnButtonClick.
/// </summary>
public kWindowDialog windowDialog;
public GUIHierarchyWindowDialog()
{
    // Starting empty keeps verticalSeparators.Length at 0 until AddVerticalSeparator appends, and
    // makes UpdateText hide the message and every button until text is supplied.
    this.verticalSeparators = new GUIHierarchyImage[0];
    this.dialogString = string.Empty;
    this.yesString = string.Empty;
    this.noString = string.Empty;
    this.cancelString = string.Empty;
}

public override void Awake()
{
    base.Awake();
    // With scrolling turned off before initialization, InitializeHierarchy takes its non-scrolling
    // branch and gives bodyContent its own vertical layout group and size fitter.
    this.scrollableContent = false;
}

public override void Start()
{
    base.Start();
}

public override void Update()
{
    base.Update();
}

public override bool InitializationRequirementsMet()
{
    // The only requirement is that the window is not yet initialized.
    return !this.initialized;
}

public override bool ReadyToInitialize()
{
    // Requirements are checked only once initialization is allowed, and both must hold.
    bool ready = this.InitializationAllowed();
    if (ready)
    {
        ready = this.InitializationRequirementsMet();
    }
    return ready;
}

public override void Initialize()
{
    base.Initialize();
    // SetupButton below reads each button's label, so InitializeHierarchy must already have
    // created the buttons and their labels.
    this.AddHierarchyElement(this.dialogLabelWrapper);
    this.AddHierarchyElement(this.dialogLabel);
    this.AddHierarchyElement(this.buttonWrapper);
    this.AddHierarchyElement(this.yesButton);
    this.AddHierarchyElement(this.noButton);
    this.AddHierarchyElement(this.cancelButton);
    this.AddHierarchyElement(this.horizontalSeparator);
    this.AddHierarchyElement(this.horizontalSeparatorWrapper);
    int index = default(int);
    index = 0;
    for (; index < this.verticalSeparators.Length; index++)
    {
        this.AddHierarchyElement(this.verticalSeparators[index]);
    }
    this.SetupButton(this.yesButton);
    this.SetupButton(this.noButton);
    this.SetupButton(this.cancelButton);
    // Text is applied last, so any part whose string is still empty ends up hidden after setup.
    this.UpdateText();
}

public override void InitializeCustomWindow()
{
    base.InitializeCustomWindow();
    if (this.customWindow != null)
    {
        // Links both ways: this view keeps the dialog to pass with each button press, and the
        // dialog receives this view.
        this.windowDialog = (kWindowDialog)this.customWindow;
        if (this.windowDialog != null)
        {
            this.windowDialog.SetGUIHierarchyWindowDialog(this);
        }
    }
}

public virtual void CreateHorizontalSeparator()
{
    // An existing wrapper is reused, but its layout settings are always rebuilt, so calling again
    // resets them.
    if (this.horizontalSeparatorWrapper == null)
    {
        this.horizontalSeparatorWrapper = this.manager.CreateGUIHierarchyElement("horizontalSeparatorWrapper", this.contentWrapper.rectTransform);
    }
    this.horizontalSeparatorWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
    // RectOffset takes left, right, top and bottom, so this gives 5 units of padding above and
    // below and none at the sides.
    this.horizontalSeparatorWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 5, 5);
    this.horizontalSeparatorWrapper.layoutGroupSettings.paddingMirror = true;
    this.horizontalSeparatorWrapper.layoutGroupSettings.childForceExpandWidth = true;
    this.horizontalSeparatorWrapper.layoutGroupSettings.childForceExpandHeight = true;
    this.horizontalSeparatorWrapper.SetHorizontalLayoutGroup(this.horizontalSeparatorWrapper.layoutGroupSettings);
    // The window's own contentSizeFitter field holds the fitter just added; within
    // InitializeHierarchy this is the last assignment to it, so afterwards it refers to this
    // wrapper's fitter.
    this.contentSizeFitter = (ContentSizeFitter)this.horizontalSeparatorWrapper.gameObject.AddComponent(typeof(ContentSizeFitter));
    // Height follows the preferred size of the content, and width is left to the parent.
    this.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
    this.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
    if (this.horizontalSeparator == null)
    {
        this.horizontalSeparator = this.manager.CreateGUIHierarchyImage("horizontalSeparator", this.horizontalSeparatorWrapper.transform, "GUI Help Link");
    }
    this.horizontalSeparator.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
    // Gives a line one unit high, padded by the wrapper's 5 units above and below.
    this.horizontalSeparator.layoutElementSettings.preferredHeight = 1;
    this.horizontalSeparator.SetLayoutElement(this.horizontalSeparator.layoutElementSettings);
}

public virtual void AddVerticalSeparator()
{
    // Each call creates and appends one more separator under the button row; InitializeHierarchy
    // calls it twice, producing the indices 0 and 1 that the row order and UpdateText use.
    GUIHierarchyImage separator = (GUIHierarchyImage)this.manager.CreateGUIHierarchyImage("verticalSeparator", this.buttonWrapper.transform, "GUI Help Link");
    separator.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
    // A minimum width of 1 together with the MinSize horizontal fit holds the separator at one
    // unit wide, while its height is left free.
    separator.layoutElementSettings.minWidth = 1;
    separator.SetLayoutElement(separator.layoutElementSettings);
    separator.contentSizeFitter = (ContentSizeFitter)separator.gameObject.AddComponent(typeof(ContentSizeFitter));
    separator.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
    separator.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.MinSize;
    // AddArrays builds a new array with the separator appended at the end.
    this.verticalSeparators = (GUIHierarchyImage[])RuntimeServices.AddArrays(typeof(GUIHierarchyImage), this.verticalSeparators, new GUIHierarchyImage[] {separator});
}

public virtual void SetupVeticalSeparatorWrapper(GUIHierarchyElement verticalSeparatorWrapper)
{
    // Gives a separator wrapper 5 units of padding top and bottom, expanded children and a width
    // fitted to its preferred size; the window's contentSizeFitter field then refers to that
    // wrapper's fitter.
    verticalSeparatorWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
    verticalSeparatorWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 5, 5);
    verticalSeparatorWrapper.layoutGroupSettings.paddingMirror = true;
    verticalSeparatorWrapper.layoutGroupSettings.childForceExpandWidth = true;
    verticalSeparatorWrapper.layoutGroupSettings.childForceExpandHeight = true;
    verticalSeparatorWrapper.SetHorizontalLayoutGroup(verticalSeparatorWrapper.layoutGroupSettings);
    this.contentSizeFitter = (ContentSizeFitter)verticalSeparatorWrapper.gameObject.AddComponent(typeof(ContentSizeFitter));
    this.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
    this.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
}

public virtual void SetupVeticalSeparator(GUIHierarchyImage verticalSeparator)
{
    verticalSeparator.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
    // A preferred width of 1 sets the thickness of the separator line.
    verticalSeparator.layoutElementSettings.preferredWidth = 1;
    verticalSeparator.SetLayoutElement(verticalSeparator.layoutElementSettings);
}

public override kWindow GetWindowSource()
{
    // Reads the kWindowDialog component on this same game object.
    return (kWindowDialog)this.gameObject.GetComponent(typeof(kWindowDialog));
}

public override void InitializeHierarchy()
{
    // Set before the base call, so anything base.InitializeHierarchy reads from windowType sees
    // Header.
    this.windowType = WindowType.Header;
    base.InitializeHierarchy();
    if (!this.scrollableContent)
    {
        this.bodyContent.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        // There is no padding, children stretch to fill the body, and the body's height follows
        // its content.
        this.bodyContent.layoutGroupSettings.padding = new RectOffset(0, 0, 0, 0);
        this.bodyContent.layoutGroupSettings.paddingMirror = true;
        this.bodyContent.layoutGroupSettings.childForceExpandWidth = true;
        this.bodyContent.layoutGroupSettings.childForceExpandHeight = true;
        this.bodyContent.SetVerticalLayoutGroup(this.bodyContent.layoutGroupSettings);
        this.bodyContent.contentSizeFitter = (ContentSizeFitter)this.bodyContent.gameObject.AddComponent(typeof(ContentSizeFitter));
        this.bodyContent.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        this.bodyContent.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
    }
    if (this.dialogLabelWrapper == null)
    {
        this.dialogLabelWrapper = this.manager.CreateGUIHierarchyElement("dialogLabelWrapper", this.contentWrapper.rectTransform);
    }
    this.dialogLabelWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
    // Leaves 5 units above the message and 15 below it, with the message centred.
    this.dialogLabelWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 5, 15);
    this.dialogLabelWrapper.layoutGroupSettings.paddingMirror = true;
    this.dialogLabelWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
    this.dialogLabelWrapper.layoutGroupSettings.childAlignmentMirror = true;
    this.dialogLabelWrapper.SetHorizontalLayoutGroup(this.dialogLabelWrapper.layoutGroupSettings);
    this.dialogLabelWrapper.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
    // A flexibleWidth of 1 lets the label row take spare width.
    this.dialogLabelWrapper.layoutElementSettings.flexibleWidth = 1;
    this.dialogLabelWrapper.SetLayoutElement(this.dialogLabelWrapper.layoutElementSettings);
    this.contentSizeFitter = (ContentSizeFitter)this.dialogLabelWrapper.gameObject.AddComponent(typeof(ContentSizeFitter));
    this.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
    this.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
    if (this.dialogLabel == null)
    {
        // The placeholder text and the 400-unit maximum width apply only when the label is created
        // here; a label that already exists keeps its own settings.
        this.dialogLabel = this.manager.CreateGUIHierarchyLabel("dialogLabel", this.dialogLabelWrapper.transform, "Window Dialog Label");
        this.dialogLabel.label.SetText("[dialog msg]");
        this.dialogLabel.SetMaxWidth(400);
    }
    this.CreateHorizontalSeparator();
    if (this.buttonWrapper == null)
    {
        this.buttonWrapper = this.manager.CreateGUIHierarchyElement("buttonWrapper", this.contentWrapper.rectTransform);
    }
    this.buttonWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
    this.buttonWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
    this.buttonWrapper.layoutGroupSettings.childAlignmentMirror = true;
    this.buttonWrapper.layoutGroupSettings.childForceExpandHeight = true;
    this.buttonWrapper.SetHorizontalLayoutGroup(this.buttonWrapper.layoutGroupSettings);
    this.buttonWrapper.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
    // Gives the button row a fixed preferred height of 35 units, with its children centred.
    this.buttonWrapper.layoutElementSettings.preferredHeight = 35;
    this.buttonWrapper.SetLayoutElement(this.buttonWrapper.layoutElementSettings);
    if (this.yesButton == null)
    {
        // Each missing button gets a label child and the buttonClick animation. A button supplied
        // in advance must already have a label, because SetupButton and UpdateText use it.
        this.yesButton = this.manager.CreateGUIHierarchyButton("yesButton", this.buttonWrapper.transform, string.Empty, string.Empty);
        this.yesButton.label = this.manager.CreateGUIHierarchyLabel("yeslabel", this.yesButton.transform, "Window Dialog Button");
        this.yesButton.label.label.SetText("[YES]");
        this.yesButton.label.AddAnimationStateData(this.manager.assetDatabase.animationClips.buttonClick, null);
    }
    // This call is unconditional, unlike the button creation around it.
    this.AddVerticalSeparator();
    if (this.noButton == null)
    {
        this.noButton = this.manager.CreateGUIHierarchyButton("noButton", this.buttonWrapper.transform, string.Empty, string.Empty);
        this.noButton.label = this.manager.CreateGUIHierarchyLabel("nolabel", this.noButton.transform, "Window Dialog Button");
        this.noButton.label.label.SetText("[NO]");
        this.noButton.label.AddAnimationStateData(this.manager.assetDatabase.animationClips.buttonClick, null);
    }
    this.AddVerticalSeparator();
    if (this.cancelButton == null)
    {
        this.cancelButton = this.manager.CreateGUIHierarchyButton("cancelButton", this.buttonWrapper.transform, string.Empty, string.Empty);
        this.cancelButton.label = this.manager.CreateGUIHierarchyLabel("cancellabel", this.cancelButton.transform, "Window Dialog Button");
        this.cancelButton.label.label.SetText("[Cancel]");
        this.cancelButton.label.AddAnimationStateData(this.manager.assetDatabase.animationClips.buttonClick, null);
    }
    // The row is registered in its order, so right-to-left reverses it (cancel, no, yes).
    GUIHierarchyElementRectTransformOrder rectTransformOrder = new GUIHierarchyElementRectTransformOrder();
    // Indexing [0] and [1] requires both AddVerticalSeparator calls above to have run.
    rectTransformOrder.elements = new GUIHierarchyElement[] {this.yesButton, this.verticalSeparators[0], this.noButton, this.verticalSeparators[1], this.cancelButton};
    this.AddRectTransformOrder(rectTransformOrder);
}

public virtual void SetupButton(GUIHierarchyButton button)
{
    button.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
    button.SetHorizontalLayoutGroup(button.layoutGroupSettings);
    button.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
    button.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
    button.layoutGroupSettings.childAlignmentMirror = true;
    button.SetHorizontalLayoutGroup(button.layoutGroupSettings);
    button.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
    // The equal flexible weights share leftover row width evenly among the active buttons.
    button.layoutElementSettings.flexibleWidth = 1;
    button.SetLayoutElement(button.layoutElementSettings);
    // Clicks on the button are directed to this dialog's game object, and the label must already
    // exist for the next line.
    button.SetClickCallbackObject(this.gameObject);
    button.label.SetTextUpdateCallbackElement(this);
    button.SetEmptyImage(true);
    button.clickAnimation = true;
}

public override void UpdateSprite()
{
    base.UpdateSprite();
}

public override void SetManager(GUIHierarchyManager _manager)
{
    this.manager = _manager;
    this.SetManager();
}

public override void SetManager()
{
    base.SetManager();
}

public override void SetupAutoLayout()
{
    base.SetupAutoLayout();
}

public override void UpdateAutoLayout()
{
    base.UpdateAutoLayout();
}

public override void LateUpdateAutoLayout()
{
    base.LateUpdateAutoLayout();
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
    base.DoContentChange();
}

public override void EndContentChange()
{
    base.EndContentChange();
}

public virtual void UpdateText(string titleMsg, string dialog, string yes, string no, string cancel)
{
    // Stores all five strings, then reapplies them in one pass.
    this.titleString = titleMsg;
    this.dialogString = dialog;
    this.yesString = yes;
    this.noString = no;
    this.cancelString = cancel;
    this.UpdateText();
}

public virtual void UpdateText()
{
    if (this.title != null)
    {
        this.title.label.SetText(this.titleString, this.titleString);
    }
    if (this.dialogLabel != null)
    {
        // The message wrapper and the horizontal separator are shown and hidden together, so an
        // empty message removes both.
        if (this.dialogString != string.Empty)
        {
            this.dialogLabelWrapper.gameObject.SetActive(true);
            this.horizontalSeparatorWrapper.gameObject.SetActive(true);
            this.dialogLabel.label.SetText(this.dialogString, this.dialogString);
        }
        else
        {
            this.dialogLabelWrapper.gameObject.SetActive(false);
            this.horizontalSeparatorWrapper.gameObject.SetActive(false);
        }
    }
    if (this.yesButton != null)
    {
        // Each button follows the same rule: it is shown with its text when its string is
        // non-empty and hidden otherwise.
        if (this.yesString != string.Empty)
        {
            this.yesButton.gameObject.SetActive(true);
            this.yesButton.label.label.SetText(this.yesString, this.yesString);
        }
        else
        {
            this.yesButton.gameObject.SetActive(false);
        }
    }
    if (this.noButton != null)
    {
        if (this.noString != string.Empty)
        {
            this.noButton.gameObject.SetActive(true);
            this.noButton.label.label.SetText(this.noString, this.noString);
        }
        else
        {
            this.noButton.gameObject.SetActive(false);
        }
    }
    if (this.cancelButton != null)
    {
        if (this.cancelString != string.Empty)
        {
            this.cancelButton.gameObject.SetActive(true);
            this.cancelButton.label.label.SetText(this.cancelString, this.cancelString);
        }
        else
        {
            this.cancelButton.gameObject.SetActive(false);
        }
    }
    // Separators are touched only once both slots exist.
    if (this.verticalSeparators.Length >= 2)
    {
        if (this.verticalSeparators[0] != null)
        {
            // Separator 0 shows when yes is present together with no or cancel. Example: yes "OK",
            // no empty and cancel "Cancel" turn separator 0 on and separator 1 off, giving one
            // divider between OK and Cancel.
            if ((this.yesString != string.Empty && this.noString != string.Empty) || (this.yesString != string.Empty && this.cancelString != string.Empty))
            {
                this.verticalSeparators[0].gameObject.SetActive(true);
            }
            else
            {
                this.verticalSeparators[0].gameObject.SetActive(false);
            }
        }
        if (this.verticalSeparators[1] != null)
        {
            // Separator 1 needs both no and cancel to be present.
            if (this.noString != string.Empty && this.cancelString != string.Empty)
            {
                this.verticalSeparators[1].gameObject.SetActive(true);
            }
            else
            {
                this.verticalSeparators[1].gameObject.SetActive(false);
            }
        }
    }
}

public override void OnButtonClick(object[] @params)
{
    base.OnButtonClick(@params);
    object eventDataObject;
    // params[0] carries the pointer event data and params[1] the clicked button; a value not
    // already of the right type is converted through Boo runtime coercion.
    eventDataObject = @params[0];
    if (!(eventDataObject is PointerEventData))
    {
        eventDataObject = RuntimeServices.Coerce(eventDataObject, typeof(PointerEventData));
    }
    PointerEventData _eventData = (PointerEventData)eventDataObject;
    object buttonObject;
    buttonObject = @params[1];
    if (!(buttonObject is GUIHierarchyButton))
    {
        buttonObject = RuntimeServices.Coerce(buttonObject, typeof(GUIHierarchyButton));
    }
    GUIHierarchyButton button = (GUIHierarchyButton)buttonObject;
    // Matching is by reference against the three buttons, and any other button falls through with
    // no action.
    if (button == this.yesButton)
    {
        Debug.Log("yesButton");
        // Each branch starts WaitAndHide with 0.2, then reports the press with the linked
        // windowDialog and the constant for the chosen button.
        this.StartCoroutine(this.WaitAndHide(0.2f));
        k.windowDialogManager.ProcessButtonPress(this.windowDialog, kConstants.WDIALOG_YESBUTTON);
    }
    else if (button == this.noButton)
    {
        Debug.Log("noButton");
        this.StartCoroutine(this.WaitAndHide(0.2f));
        k.windowDialogManager.ProcessButtonPress(this.windowDialog, kConstants.WDIALOG_NOBUTTON);
    }
    else if (button == this.cancelButton)
    {
        Debug.Log("cancelButton");
        this.StartCoroutine(this.WaitAndHide(0.2f));
        k.windowDialogManager.ProcessButtonPress(this.windowDialog, kConstants.WDIALOG_CANCELBUTTON);
    }
}
}
