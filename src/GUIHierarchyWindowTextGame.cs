/*
 * Shows the answer buttons of a text game inside a quiz-style window and routes their clicks to
 * the kTextGameWindow found on the custom window. Answers are queued with
 * AddButton(TextGameButton), which arms a two-frame countdown; once the body and quiz wrapper have
 * been active for those frames, UpdateContent reuses existing button views or creates new ones,
 * marks leftover slots done and shuffles the visual order. Every frame UpdateButtons hides done
 * buttons (and unselected ones in compact mode), restyles buttons whose state changed and decides
 * which separators show. The help and window-mode header buttons keep their icons in step with
 * helpButtonState and windowMode.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using kspCSLib;
using kspDLLLib;
using kspMultiKeyDictionary;

[System.Serializable]
public class GUIHierarchyWindowTextGame : GUIHierarchyWindowQuizBase {

    /// <summary>
    /// Vertical, content-fitted container that holds one wrapper per answer button; built in
    /// InitializeHierarchy when not assigned.
    /// </summary>
    public GUIHierarchyElement buttonsWrapper;
    public GUIHierarchyElement buttonCloneWrapper;
    /// <summary>
    /// Kept out of bodyContent's layout (ignoreLayout) so it takes no space there; its
    /// defaultParent is bodyContent and its visualParent is the window canvas.
    /// </summary>
    public GUIHierarchyElement buttonCloneWrapperParent;
    public Mask buttonCloneWrapperMask;
    public Image buttonCloneWrapperImage;
    /// <summary>
    /// Alpha of this group is copied from the window's visibility on every Update, so whatever sits
    /// under buttonCloneWrapper fades with the window.
    /// </summary>
    public CanvasGroup buttonCloneWrapperCanvasGroup;
    /// <summary>
    /// Button views, indexed by slot. Views are reused across rounds and only ever appended, so the
    /// array never shrinks; slots with no answer this round are hidden by marking their item done.
    /// </summary>
    public GUIHierarchyWindowTextGameButton[] buttons = new GUIHierarchyWindowTextGameButton[0];
    /// <summary>
    /// In Compact mode UpdateButtons hides every button whose state is None, leaving only selected
    /// or wrong ones visible.
    /// </summary>
    public TextGameWindowMode windowMode = TextGameWindowMode.Full;
    /// <summary>
    /// Reset to true on every Show; true pairs with the help button's "Disabled" sprite in
    /// DoSetHelpButtonState.
    /// </summary>
    public bool helpButtonState = true;
    public GUIHierarchyButton helpButton;
    public GUIHierarchyElement helpButtonPadding;
    public GUIHierarchyButton windowModeButton;
    public GUIHierarchyElement windowModeButtonPadding;
    /// <summary>
    /// Answers queued for the next UpdateContent. UpdateContent reads it without clearing it; only
    /// ClearButtons empties the queue.
    /// </summary>
    protected TextGameButton[] newButtons = new TextGameButton[0];
    protected string[] newAnswers;
    /// <summary>
    /// Frames left before UpdateContent runs; -1 means nothing is pending.
    /// </summary>
    protected int updateContentCountDown = -1;
    /// <summary>
    /// Two frames: the first eligible Update lowers 2 to 1, the second lowers it to 0 and calls
    /// UpdateContent, and the next one takes it to -1 without a call.
    /// </summary>
    protected int updateContentCountDownStart = 2;
    /// <summary>
    /// Set by InitializeCustomWindow from the custom window's game object; OnButtonClick calls it
    /// without a null check, so clicks need it to be linked.
    /// </summary>
    public kTextGameWindow textGameWindow;
    protected GUIHierarchyLayoutDefault layoutDefault;

    /// <summary>
    /// Stores the layout and registers this window with it, so GetLayoutDefault will not search the
    /// scene afterwards.
    /// </summary>
    public virtual void SetLayoutDefault(GUIHierarchyLayoutDefault _layoutDefault) {
        this.layoutDefault = _layoutDefault;
        this.layoutDefault.AddMissingReferenceGUIHierarchyWindow((GUIHierarchyWindow)this);
    }

    public virtual GUIHierarchyLayoutDefault GetLayoutDefault() {
        // Falls back to a scene-wide FindObjectOfType the first time when none was set, and caches
        // the result; Show relies on this returning a layout that has a popupMenu.
        if(this.layoutDefault == null) this.layoutDefault = (GUIHierarchyLayoutDefault)GameObject.FindObjectOfType(typeof(GUIHierarchyLayoutDefault));
        return this.layoutDefault;
    }

    public override void Awake() {

        base.Awake();

        // Set after base.Awake so this value overrides whatever the base chose.
        this.useShowQuestionsButton = false;

    }

    public override void Show() {
        base.Show();
        // Each Show restores the help state field to true; the help button's sprite is not
        // refreshed here.
        this.helpButtonState = true;
        // Hides the shared popup menu whenever this window appears.
        GetLayoutDefault().popupMenu.Hide();
    }

    public override void Start() {
        base.Start();
    }

    public override void Update() {

        base.Update();

        // Runs before the content countdown, so on the frame UpdateContent fires the button
        // visibility is not recomputed until the next frame.
        this.UpdateButtons();

        // The countdown only advances while both bodyContent and quizWrapper exist and are active
        // in the hierarchy; a hidden window keeps answers queued until it is shown.
        if(this.updateContentCountDown > -1 && this.bodyContent != null && this.quizWrapper != null && this.bodyContent.gameObject.activeInHierarchy && this.quizWrapper.gameObject.activeInHierarchy) {
            this.updateContentCountDown--;    
            // Reaching 0 fires UpdateContent once; AddButton calls made before that reset the
            // countdown to 2, so several answers added in the same frame are applied together.
            if(this.updateContentCountDown == 0) this.UpdateContent();
        }

        //sync
        if(this.buttonCloneWrapperCanvasGroup != null) this.buttonCloneWrapperCanvasGroup.alpha = this.visibility;
    }

    public virtual void UpdateButtons() {
        int i;
        int j;
        int k;
        bool updateAutoLayout = false;
        for(i = 0; i < this.buttons.Length; i++) {

            // A button is shown unless its item is done, or the window is Compact and the button's
            // state is None.
            bool enable = true;

            if(this.buttons[i].textGameButton.textGameItem.done) { enable = false; }
            else if(this.windowMode == TextGameWindowMode.Compact && this.buttons[i].textGameButton.state == TextGameButtonState.None) {
                enable = false;
            }

            this.buttons[i].done = this.buttons[i].textGameButton.textGameItem.done;

            // Only a change of visibility toggles the game object, so the height and auto layout
            // pass below runs just on frames where something appeared or disappeared.
            if(enable != this.buttons[i].gameObject.activeSelf) {
                this.buttons[i].SetActive(enable);
                this.buttons[i].gameObject.SetActive(enable);
                updateAutoLayout = true;
            }

            // Restyling runs for every button, shown or hidden, so a hidden button is already
            // styled correctly when it reappears.
            this.UpdateButton(this.buttons[i]);
        }

        if(updateAutoLayout) {
            this.UpdateHeight();
            this.UpdateAutoLayout();
        }

        // Walks the visual positions from last to first; buttonIndexes[j] == k is taken as the
        // button placed at position k. The first active one met is the bottom visible button and
        // gets no separator; every other active button shows its separator and hidden ones never
        // do. Example with three positions where position 2 is hidden: position 1 has no
        // separator, position 0 shows one.
        bool show = false;
        for(k = this.buttons.Length - 1; k >= 0; k--) { 

            for(j = 0; j < this.buttonIndexes.Length; j++) {
                if(this.buttonIndexes[j] == k) {
                    i = j;
                    break;
                }
            }

            // If no entry in buttonIndexes equals k, i keeps the value it already had from before.
            if(this.buttons[i] != null && this.buttons[i].separator != null) {

                if(this.buttons[i].gameObject.activeSelf) {
                    if(!show) {
                        this.buttons[i].separator.SetActive(false);
                        show = true;
                    }
                    else {
                        this.buttons[i].separator.SetActive(true);
                    }
                }
                else {
                    this.buttons[i].separator.SetActive(false);
                }
            }
        }
    }

    // -------------------------------------------------------------
    // UpdateButton
    // -------------------------------------------------------------
    public virtual void UpdateButton(GUIHierarchyWindowTextGameButton button) {

        // The view caches the state it last drew; nothing is redrawn until the model's state
        // differs from that cached value.
        if(button.textGameButton.state != button.GetTextGameButtonState()) {

            button.SetTextGameButtonState(button.textGameButton.state);
            TextGameButtonState buttonState = button.GetTextGameButtonState();

            // None and Wrong both drop the background image and differ only in font; Selected adds
            // the highlight image. Any other state only updates the cached value and the layout.
            if(buttonState == TextGameButtonState.None) {
                button.SetEmptyImage(true);
                button.label.fontData = new GUIFontDatabaseItem(this.manager.guiFontDatabase.GetFontData("Text Game Button Normal"));
            }
            else if(buttonState == TextGameButtonState.Selected) {
                button.SetImageData(this.manager.GetImageData("GUI Window Button Highlight"));
                button.SetEmptyImage(false);
                button.label.fontData = new GUIFontDatabaseItem(this.manager.guiFontDatabase.GetFontData("Text Game Button Selected"));
            }

            else if(buttonState == TextGameButtonState.Wrong) {
                button.SetEmptyImage(true);
                button.label.fontData = new GUIFontDatabaseItem(this.manager.guiFontDatabase.GetFontData("Text Game Button Wrong"));
            }


            // Font changes can change the label size, so the button's layout is refreshed after
            // any state change.
            button.ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType.None);
        }
    }

    public override bool InitializationRequirementsMet() {
        // True only while not yet initialized, so ReadyToInitialize returns true at most until
        // Initialize has run, and only when InitializationAllowed also agrees.
        return (!this.initialized);
    }

    public override bool ReadyToInitialize() {
        bool result = this.InitializationAllowed();
        if(result) {
            result = this.InitializationRequirementsMet();
        }
        return result;
    }

    public override void Initialize() {
        base.Initialize();
        // The buttons wrapper is registered with the window before UpdateContent creates buttons
        // under it.
        this.AddHierarchyElement(this.buttonsWrapper);
        // Applies any answers queued before initialization straight away instead of waiting for
        // the countdown.
        this.UpdateContent();
        // The title that the text game window set before the title label existed is read again.
        if(this.textGameWindow != null) this.textGameWindow.UpdateTexts();
    }

    public override void InitializeCustomWindow() {
        base.InitializeCustomWindow();
        if(this.customWindow != null) {
            // Links to the kTextGameWindow on the custom window and tells it about this view;
            // without a custom window textGameWindow stays unset.
            this.textGameWindow = (kTextGameWindow)this.customWindow.gameObject.GetComponent(typeof(kTextGameWindow));
            if(this.textGameWindow != null) this.textGameWindow.SetGUIHierarchyWindowTextGame(this);
        }
    }

    public override void InitializeHierarchy() {

        // Style names are assigned ahead of base.InitializeHierarchy, so any use of them during
        // the base setup sees these values.
        this.evaluateLabelStyle = "Text Game Evaluation Label";
        this.restartLabelStyle = "Text Game Restart Button";

        base.InitializeHierarchy();

        // childForceExpandWidth makes each body child, and later each answer button, span the full
        // window width.
        this.bodyContent.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        this.bodyContent.layoutGroupSettings.childForceExpandWidth = true;
        this.bodyContent.SetVerticalLayoutGroup(this.bodyContent.layoutGroupSettings);

        this.footerLayoutGroupSettings = this.footer.GetBaseVerticalLayoutGroup();
        // This changes the padding on the object returned by GetBaseVerticalLayoutGroup; no Set
        // call follows here, so it takes effect only if the footer uses that same object.
        this.footerLayoutGroupSettings.padding = new RectOffset(5, 5, 3, 2);

        // Buttons grow downward: the wrapper fits its preferred height and leaves width to the
        // parent layout.
        if(this.buttonsWrapper == null) this.buttonsWrapper = this.manager.CreateGUIHierarchyElement("buttonsWrapper", this.quizWrapper.transform);
        this.buttonsWrapper.contentSizeFitter = (ContentSizeFitter)this.buttonsWrapper.gameObject.AddComponent(typeof(ContentSizeFitter));
        this.buttonsWrapper.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
        this.buttonsWrapper.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

        this.buttonsWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        this.buttonsWrapper.layoutGroupSettings.childForceExpandWidth = true;
        this.buttonsWrapper.SetVerticalLayoutGroup(this.buttonsWrapper.layoutGroupSettings);

        if(this.buttonCloneWrapperParent == null) this.buttonCloneWrapperParent = this.manager.CreateGUIHierarchyElement("buttonCloneWrapperParent", this.bodyContent.transform);
        this.buttonCloneWrapperParent.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        this.buttonCloneWrapperParent.layoutElementSettings.ignoreLayout = true;
        this.buttonCloneWrapperParent.SetLayoutElement(this.buttonCloneWrapperParent.layoutElementSettings);
        this.buttonCloneWrapperParent.CreateRectTransformData(TextAnchor.MiddleCenter, new Vector2(0, 0));
        this.buttonCloneWrapperParent.defaultParent = (RectTransform)this.bodyContent.transform;
        this.buttonCloneWrapperParent.visualParent = (RectTransform)this.windowCanvas.transform;

        // A Mask needs a Graphic on the same object, so an Image is added for it; both start
        // disabled and showMaskGraphic is off, so nothing is masked or drawn until they are
        // enabled.
        this.buttonCloneWrapperImage = (Image)this.buttonCloneWrapperParent.gameObject.AddComponent(typeof(Image));
        this.buttonCloneWrapperImage.enabled = false;
        this.buttonCloneWrapperMask = (Mask)this.buttonCloneWrapperParent.gameObject.AddComponent(typeof(Mask));
        this.buttonCloneWrapperMask.showMaskGraphic = false;
        this.buttonCloneWrapperMask.enabled = false;

        // Parented to the window canvas directly, not to bodyContent, so it is not moved by the
        // body's layout or scrolling.
        if(this.buttonCloneWrapper == null) this.buttonCloneWrapper = this.manager.CreateGUIHierarchyElement("buttonCloneWrapper", this.windowCanvas.transform);
        this.buttonCloneWrapper.CreateRectTransformData(TextAnchor.MiddleCenter, new Vector2(0, 0));

        if(this.buttonCloneWrapperCanvasGroup == null) this.buttonCloneWrapperCanvasGroup = (CanvasGroup)this.buttonCloneWrapper.gameObject.AddComponent(typeof(CanvasGroup));
        this.buttonCloneWrapperCanvasGroup.alpha = this.visibility;

        if(this.iconsWrapper != null) {
            this.iconsWrapper.layoutGroupSettings = this.iconsWrapper.GetBaseHorizontalLayoutGroup();
            this.iconsWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 0, 0);
        }

        // The padding element is created and appended to headerContentRightChildren only once;
        // when it already exists its layout settings are simply rebuilt.
        if(!this.helpButtonPadding) {
            this.helpButtonPadding = this.manager.CreateGUIHierarchyElement("helpButtonPadding", this.headerContentRight.rectTransform);
            this.headerContentRightChildren = (GUIHierarchyElement[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GUIHierarchyElement), this.headerContentRightChildren, new GUIHierarchyElement[]{this.helpButtonPadding});
        }
        this.helpButtonPadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        this.helpButtonPadding.layoutGroupSettings.padding = new RectOffset(0, 2, 0, 0);
        // Right padding of 2 gives the help button a small gap to its right; paddingMirror is left
        // for the element to interpret.
        this.helpButtonPadding.layoutGroupSettings.paddingMirror = true;
        this.helpButtonPadding.SetHorizontalLayoutGroup(this.helpButtonPadding.layoutGroupSettings);
        // The window's own contentSizeFitter and layoutElementSettings fields are reused as
        // scratch here; after this method they refer to the window-mode button's objects.
        this.contentSizeFitter = (ContentSizeFitter)this.helpButtonPadding.gameObject.AddComponent(typeof(ContentSizeFitter));
        this.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        this.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;

        // Starts with the "Disabled" sprite, which is the one DoSetHelpButtonState uses for the
        // initial helpButtonState of true.
        if(!this.helpButton) this.helpButton = this.manager.CreateGUIHierarchyButton("helpButton", this.helpButtonPadding.transform, "GUI Text Game Help Button Disabled");
        else this.helpButton.SetParent((RectTransform)this.helpButtonPadding.transform);
        this.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        // Fixes the header button at 26 by 26 so it keeps the same size in the header row.
        this.layoutElementSettings.minWidth = 26;
        this.layoutElementSettings.minHeight = 26;
        this.layoutElementSettings.preferredWidth = 26;
        this.layoutElementSettings.preferredHeight = 26;
        this.helpButton.SetLayoutElement(this.layoutElementSettings);
        // Clicks go to this window's game object, where OnButtonClick compares the sender with
        // helpButton.
        this.helpButton.SetClickCallbackObject(this.gameObject);



        if(!this.windowModeButtonPadding) {
            this.windowModeButtonPadding = this.manager.CreateGUIHierarchyElement("windowModeButtonPadding", this.headerContentRight.rectTransform);
            this.headerContentRightChildren = (GUIHierarchyElement[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GUIHierarchyElement), this.headerContentRightChildren, new GUIHierarchyElement[]{this.windowModeButtonPadding});
        }
        this.windowModeButtonPadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        // A negative right padding of -4 pulls the window-mode button 4 units toward the right
        // edge.
        this.windowModeButtonPadding.layoutGroupSettings.padding = new RectOffset(0, -4, 0, 0);
        this.windowModeButtonPadding.layoutGroupSettings.paddingMirror = true;
        this.windowModeButtonPadding.SetHorizontalLayoutGroup(this.windowModeButtonPadding.layoutGroupSettings);
        this.contentSizeFitter = (ContentSizeFitter)this.windowModeButtonPadding.gameObject.AddComponent(typeof(ContentSizeFitter));
        this.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        this.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;

        // Starts with the "Compact" sprite, matching windowMode Full: DoSetMode always shows the
        // icon of the mode a click would switch to.
        if(!this.windowModeButton) this.windowModeButton = this.manager.CreateGUIHierarchyButton("windowModeButton", this.windowModeButtonPadding.transform, "GUI Text Game Window Button Compact");
        else this.windowModeButton.SetParent((RectTransform)this.windowModeButtonPadding.transform);
        this.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        this.layoutElementSettings.minWidth = 26;
        this.layoutElementSettings.minHeight = 26;
        this.layoutElementSettings.preferredWidth = 26;
        this.layoutElementSettings.preferredHeight = 26;
        this.windowModeButton.SetLayoutElement(this.layoutElementSettings);
        this.windowModeButton.SetClickCallbackObject(this.gameObject);

        this.evaluateLabelWrapper.layoutGroupSettings = this.evaluateLabelWrapper.GetBaseHorizontalLayoutGroup();
        // Adds 55 above and 60 below the evaluation label.
        this.evaluateLabelWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 55, 60);
        this.evaluateLabelWrapper.SetHorizontalLayoutGroup(this.evaluateLabelWrapper.layoutGroupSettings);

        this.windowScrollRect.contentWrapper.layoutGroupSettings = this.windowScrollRect.contentWrapper.GetBaseVerticalLayoutGroup();
        // Removes the scroll content's vertical padding so the answer list starts and ends flush
        // with the scroll area.
        this.windowScrollRect.contentWrapper.layoutGroupSettings.padding.top = 0;
        this.windowScrollRect.contentWrapper.layoutGroupSettings.padding.bottom = 0;
    }

    /// <summary>
    /// Overridden with an empty body, so the base setup for the evaluation label wrapper does not
    /// run for this window.
    /// </summary>
    public override void SetupEvaluateLabelWrapper(bool scoreGoodEnough) {
    }

    public override void UpdateSprite() {
        base.UpdateSprite();
    }

// -------------------------------------------------------------
// SetActive
// -------------------------------------------------------------
    public override void SetActive(bool _active) {

        base.SetActive(_active);

        // Clones follow the window's active state; every button is expected to have a clone set,
        // since it is dereferenced without a check.
        int i;
        for(i = 0; i < this.buttons.Length; i++) {
            this.buttons[i].clone.gameObject.SetActive(_active);
        }
    }

// -------------------------------------------------------------
// SetManager
// -------------------------------------------------------------
    public override void SetManager(GUIHierarchyManager _manager) {
        // Assigns the manager first so the parameterless overload and the base work on it.
        this.manager = _manager;
        this.SetManager();
    }

    public override void SetManager() {
        base.SetManager();
    }

// -------------------------------------------------------------
// SetupAutoLayout
// -------------------------------------------------------------
    public override void SetupAutoLayout() {
        base.SetupAutoLayout();
    }

// -------------------------------------------------------------
// UpdateAutoLayout
// -------------------------------------------------------------
    public override void UpdateAutoLayout() {
        base.UpdateAutoLayout();
    }

// -------------------------------------------------------------
// UpdateMaxWidth
// -------------------------------------------------------------
    public override void UpdateMaxWidth() {
        base.UpdateMaxWidth();

        int i;
        for(i = 0; i < this.buttons.Length; i++) {

            if(this.buttons[i] != null && this.buttons[i].label != null) {

                if(this.buttons[i].horizontalLayoutGroup == null) this.buttons[i].horizontalLayoutGroup = (HorizontalLayoutGroup)this.buttons[i].GetComponent(typeof(HorizontalLayoutGroup));
                this.buttonPadding = this.buttons[i].horizontalLayoutGroup.padding.left + this.buttons[i].horizontalLayoutGroup.padding.right;
                // Each label may be as wide as the scroll view minus its button's left and right
                // padding; with a 300-wide view and padding 5 and 5 the label gets 290.
                this.buttons[i].label.SetMaxWidth(this.windowScrollRect.rectTransform.rect.width - this.buttonPadding);
                this.buttons[i].label.UpdateLabelLayoutElement();
            }
        }
    }

// -------------------------------------------------------------
// LateUpdateAutoLayout
// -------------------------------------------------------------
    public override void LateUpdateAutoLayout() {
        base.LateUpdateAutoLayout();
        // Height is recomputed after the base layout pass so it reflects labels that wrapped to
        // new widths.
        this.UpdateHeight();
    }

    // -------------------------------------------------------------
    // ForceUpdateAutoLayout
    // -------------------------------------------------------------
    public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType) {
        base.ForceUpdateAutoLayout(changeType);
    }

// -------------------------------------------------------------
// UpdateLayoutOrientation
// -------------------------------------------------------------
    public override void UpdateLayoutOrientation() {
        base.UpdateLayoutOrientation();
    }

// -------------------------------------------------------------
// StartContentChange
// -------------------------------------------------------------
    public override void StartContentChange() {
        base.StartContentChange();
    }

// -------------------------------------------------------------
// DoContentChange
// -------------------------------------------------------------
    public override void DoContentChange() {
        base.DoContentChange();
    }

    public override void UpdateContent() {

        base.UpdateContent();

        int i;
        for(i = 0; i < this.buttons.Length; i++) {
            // Items that were used, and items in slots this round will not refill, are marked done,
            // which hides their buttons. Every view button is flagged done either way.
            if(this.buttons[i].textGameButton.textGameItem.used || i >= this.newButtons.Length) this.buttons[i].textGameButton.textGameItem.done = true;
            this.buttons[i].done = true;
        }


        // Restarts the window's own update countdown so the window refreshes after the content
        // change.
        this.updateWindowCountdown = this.updateWindowCountdownStart;
        this.buttonIndex = 0;
        for(i = 0; i < this.newButtons.Length; i++) {
            // Indexes run 0, 1, 2, … so existing views are refilled in order and any extra answer
            // is appended at the index equal to the array's length.
            this.AddButton(this.buttonIndex, this.newButtons[i]);
            this.buttonIndex++;
        }
        // Shuffling happens on every content update, so the answers change order each round.
        this.RandomizeButtons();
    }

    public override void EndContentChange() {
        base.EndContentChange();
    }

    public override kWindow GetWindowSource() {
        // Returns the kTextGameWindow on this game object, which may be a different component from
        // textGameWindow, the one taken from the custom window.
        return (kTextGameWindow)this.gameObject.GetComponent(typeof(kTextGameWindow));
    }

    // -------------------------------------------------------------
    // AddButton
    // -------------------------------------------------------------
    public virtual void AddButton(int index, TextGameButton textGameButton) {

        // Reusing a view resets its label, visibility, done and used flags and cached state; the
        // TextGameButton's own state is left as it was passed in.
        if(index < this.buttons.Length) {
            this.buttons[index].textGameButton = textGameButton;
            this.buttons[index].SetLabelText(textGameButton.textGameItem.label.GetText());
            this.buttons[index].gameObject.SetActive(true);
            this.buttons[index].used = false;
            this.buttons[index].done = false;
            this.buttons[index].textGameButton.textGameItem.done = false;
            this.buttons[index].SetTextGameButtonState(TextGameButtonState.None);
        }
        else {
            // A new view is only created when the index is past the end; CreateButton names it
            // "button_" plus the current length, which is the slot it fills.
            this.buttons = (GUIHierarchyWindowTextGameButton[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GUIHierarchyWindowTextGameButton), this.buttons, new GUIHierarchyWindowTextGameButton[]{ this.CreateButton(textGameButton) });
        }
    }

    public virtual void RandomizeButtons() {

        // buttonIndexes maps slot to visual position and is rebuilt from 0..n-1 on every call.
        this.buttonIndexes = new int[0];

        int i;
        int n;
        int j = 0;
        for(i = 0; i < this.buttons.Length; i++) { 
            this.buttonIndexes = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), this.buttonIndexes, new int[]{ i });
        }

        for(i = 0; i < this.buttons.Length; i++) { 
            // Each slot swaps with a slot chosen from the whole range; UnityEngine.Random.Range
            // with int arguments excludes the upper bound, so j stays within the array.
            j = UnityEngine.Random.Range(0, this.buttons.Length);
            n = this.buttonIndexes[i];
            this.buttonIndexes[i] = this.buttonIndexes[j];
            this.buttonIndexes[j] = n;
        }

        for(i = 0; i < this.buttons.Length; i++) {
            // Wrappers are renamed after their new position and moved to that sibling index, which
            // reorders them inside buttonsWrapper; UpdateButtons reads the same buttonIndexes to
            // find the bottom button.
            this.buttons[i].buttonWrapper.gameObject.name = buttonIndexes[i] + "_buttonWrapper";
            this.buttons[i].buttonWrapper.SetSiblingIndex(buttonIndexes[i]);
        }
    }

    public virtual GUIHierarchyWindowTextGameButton CreateButton(TextGameButton textGameButton) {
        // Regular answer buttons are never clones, so each gets its own wrapper and separator.
        return this.CreateButton(textGameButton, false);
    }

    public virtual GUIHierarchyWindowTextGameButton CreateButton(TextGameButton textGameButton, bool clone) {

        Transform parentTransform = null;
        
        GUIHierarchyElement buttonWrapper = null;
        // A regular button sits in its own vertical wrapper together with its separator; a clone
        // goes straight under buttonsWrapper and has no wrapper, so its buttonWrapper stays null.
        if(!clone) {
            buttonWrapper = this.manager.CreateGUIHierarchyElement("buttonWrapper", this.buttonsWrapper.transform);
            buttonWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
            buttonWrapper.layoutGroupSettings.childForceExpandWidth = true;
            buttonWrapper.SetVerticalLayoutGroup(buttonWrapper.layoutGroupSettings);
            buttonWrapper.contentSizeFitter = (ContentSizeFitter)buttonWrapper.gameObject.AddComponent(typeof(ContentSizeFitter));
            buttonWrapper.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            buttonWrapper.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
            parentTransform = buttonWrapper.transform;
        }
        else {
            parentTransform = this.buttonsWrapper.transform;
        }

        RectTransform buttonRectTransform = this.manager.CreateUIElement("button_" + this.buttons.Length, parentTransform);
        GUIHierarchyWindowTextGameButton button = (GUIHierarchyWindowTextGameButton)buttonRectTransform.gameObject.AddComponent(typeof(GUIHierarchyWindowTextGameButton));
        // Empty arguments are passed; the button's look is set later through SetEmptyImage and
        // UpdateButton.
        this.manager.SetupGUIHierarchyButton(button as GUIHierarchyButton, string.Empty, string.Empty);
        
        GUIHierarchyElement buttonContentWrapper = this.manager.CreateGUIHierarchyElement("buttonContentWrapper", button.transform);
        buttonContentWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        buttonContentWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
        buttonContentWrapper.layoutGroupSettings.childForceExpandWidth = true;
        buttonContentWrapper.SetHorizontalLayoutGroup(buttonContentWrapper.layoutGroupSettings);
        
        // The label starts with the normal font; UpdateButton changes the font when the state
        // changes.
        if(!button.label) button.label = this.manager.CreateGUIHierarchyLabel("buttonLabel", buttonContentWrapper.transform, "Text Game Button Normal");
        if(button.label != null) button.label.label.SetText(textGameButton.textGameItem.label.GetText());
        
        button.textGameButton = textGameButton;
        
        button.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        // Minimum height of 45, with 5 units of padding on each side, so short answers still give
        // a tall click target while long ones grow through the content size fitter.
        button.layoutElementSettings.minHeight = 45;
        button.SetLayoutElement(button.layoutElementSettings);
        
        button.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        button.layoutGroupSettings.padding = new UnityEngine.RectOffset(5, 5, 5, 5);
        button.layoutGroupSettings.paddingMirror = true;
        button.layoutGroupSettings.childForceExpandHeight = true;
        
        button.SetHorizontalLayoutGroup(button.layoutGroupSettings);
        button.contentSizeFitter = (ContentSizeFitter)button.gameObject.AddComponent(typeof(ContentSizeFitter));
        button.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        button.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
        
        if(!clone) {
            // The separator is a 1-unit-high image placed after the button in its wrapper;
            // UpdateButtons decides whether it shows.
            button.separator = this.manager.CreateGUIHierarchyImage(button.name + "_separator", parentTransform, "GUI Text Game Button Separator");
            button.separator.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
            button.separator.layoutElementSettings.preferredHeight = 1;
            button.separator.SetLayoutElement(button.separator.layoutElementSettings);
        }
        
        button.SetGUIHierarchyWindowTextGame(this);
        // Clicks on the answer come back to this window's OnButtonClick, which forwards non-clone
        // buttons to textGameWindow.
        button.SetClickCallbackObject(this.gameObject);
        button.SetEmptyImage(true);
        button.buttonWrapper = buttonWrapper;
        this.AddHierarchyElement(button);
        // Registered both as a hierarchy element and as a content graphic, so the window's layout
        // and visibility passes include it.
        this.AddContentHierarchyGraphic(button);
        return button;
    }

    public virtual void CorrectAnswerClicked(int index) {
    }

    public virtual void WrongAnswerClicked(int index) {
    }

    public virtual void SetSize(int newWidth, int newHeight) {
    }

    public virtual void SetHelpButtonState(bool _helpButtonState) {
        // The field is stored before the icon changes, so OnButtonClick's next toggle reads the
        // new value.
        this.helpButtonState = _helpButtonState;
        this.DoSetHelpButtonState(_helpButtonState);
    }

    public virtual void SetMode(TextGameWindowMode _mode) {
        // windowMode drives visibility in the next UpdateButtons as well as the icon set by
        // DoSetMode.
        this.windowMode = _mode;
        this.DoSetMode(this.windowMode);
    }

    public virtual void AddButton(TextGameButton textGameButton) {
        // Queued only; nothing is shown until the countdown in Update runs out and UpdateContent
        // runs.
        this.newButtons = (TextGameButton[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(TextGameButton), this.newButtons, new TextGameButton[]{textGameButton});
        this.updateContentCountDown = this.updateContentCountDownStart;
    }

    public virtual void ClearButtons() {
        // Empties the queue and resets state, done and used on every current button's item; it
        // does not arm the countdown, so views change only after the next AddButton or
        // UpdateContent.
        this.newButtons = new TextGameButton[0];

        int i;
        for(i = 0; i < this.buttons.Length; i++) {
            this.buttons[i].textGameButton.state = TextGameButtonState.None;
            this.buttons[i].textGameButton.textGameItem.done = false;
            this.buttons[i].textGameButton.textGameItem.used = false;
        }
    }

    public virtual void RemoveButton(TextGameButton button) {
    }

    public virtual void SelectButton(TextGameButton button) {
        int i;
        for(i = 0; i < this.buttons.Length; i++) {
            // Matching is by item reference: buttons sharing the selected item become Selected and
            // every other one goes back to None; UpdateButton restyles them on the next frame.
            if(this.buttons[i].textGameButton.textGameItem == button.textGameItem) this.buttons[i].textGameButton.state = TextGameButtonState.Selected;
            else this.buttons[i].textGameButton.state = TextGameButtonState.None;
        }
    }

    public virtual void UnselectButton(TextGameButton button) {
    }

    public virtual void UnselectButton() {
    }

    public virtual void MarkButtonAsWrong(TextGameButton button) {
    }

    // -------------------------------------------------------------
    // SetEvaluation
    // -------------------------------------------------------------
    public override void SetEvaluation(bool _enabled) {
        base.SetEvaluation(_enabled);
    }

    // -------------------------------------------------------------
    // SetEvaluationIndex
    // -------------------------------------------------------------
    public virtual void SetEvaluationIndex(int index) {
    }

    public virtual void ResetScores() {
    }

    public override void SetScores(int _scoreCorrect, int _scoreWrong, int _currentQuestion, int _maxQuestion) {
        base.SetScores(_scoreCorrect, _scoreWrong, _currentQuestion, _maxQuestion);
    }

    public virtual void SetScores(int _scoreCorrect, int _scoreWrong, int _currentQuestion, int _maxQuestion, bool showTextures) {
        // The showTextures argument is ignored; scores go to the base exactly as in the
        // four-argument overload.
        base.SetScores(_scoreCorrect, _scoreWrong, _currentQuestion, _maxQuestion);
    }

    public virtual void ResetButtonStates() {
    }

    public virtual void SetTexture(Texture2D texture) {
        this.SetTextures(texture);
    }

    // -------------------------------------------------------------
    // DoSetHelpButtonState
    // -------------------------------------------------------------
    public virtual void DoSetHelpButtonState(bool _helpButtonState) {

        #pragma warning disable
        bool TEST_TRUE = true;
        bool TEST_FALSE = false;
        bool BOOLTEST_0 = _helpButtonState;
        // True shows the "Disabled" help sprite and false the "Enabled" one.
        if(BOOLTEST_0 == TEST_TRUE) {
            if(this.helpButton != null) this.helpButton.SetImageData(this.manager.GetImageData("GUI Text Game Help Button Disabled"));
        }
        else if(BOOLTEST_0 == TEST_FALSE) {
            if(this.helpButton != null) this.helpButton.SetImageData(this.manager.GetImageData("GUI Text Game Help Button Enabled"));
        }
        #pragma warning restore
    }

    // -------------------------------------------------------------
    // DoSetMode
    // -------------------------------------------------------------
    public virtual void DoSetMode(TextGameWindowMode windowMode) {

        #pragma warning disable
        TextGameWindowMode BOOLTEST_0 = windowMode;
        // The icon shows the other mode: Compact gets the "Full" sprite and Full the "Compact"
        // sprite; any other mode leaves the sprite as it was.
        if(BOOLTEST_0 == TextGameWindowMode.Compact) {
            if(this.windowModeButton != null) this.windowModeButton.SetImageData(this.manager.GetImageData("GUI Text Game Window Button Full"));
        }
        else if(BOOLTEST_0 == TextGameWindowMode.Full) {
            if(this.windowModeButton != null) this.windowModeButton.SetImageData(this.manager.GetImageData("GUI Text Game Window Button Compact"));
        }
        #pragma warning restore
    }

    // -------------------------------------------------------------
    // OnButtonClick
    // -------------------------------------------------------------
    public override void OnButtonClick(object[] @params)
    {
        base.OnButtonClick(@params);

        // The click callback passes the pointer event first and the clicked GUIHierarchyButton
        // second.
        PointerEventData pointerEventData = (PointerEventData)@params[0];
        GUIHierarchyButton buttonGUIHierarchy = (GUIHierarchyButton)@params[1];

        GUIHierarchyWindowTextGameButton buttonGUIHierarchyWindowTextGameButton = buttonGUIHierarchy as GUIHierarchyWindowTextGameButton;
        // Only non-clone answer buttons reach the game logic; the window sends the button's
        // TextGameButton to textGameWindow.DoButtonClick.
        if(buttonGUIHierarchyWindowTextGameButton != null && !buttonGUIHierarchyWindowTextGameButton.IsClone()) this.textGameWindow.DoButtonClick(buttonGUIHierarchyWindowTextGameButton.textGameButton);

        else if(buttonGUIHierarchy == this.helpButton) {
            // The change goes through textGameWindow with the inverse of the current field instead
            // of setting it here directly.
            this.textGameWindow.SetHelpButtonState(!this.helpButtonState);
        }
        else if(buttonGUIHierarchy == this.evaluateRestartButton) {
            // After k.textGame.PlayNext, help is set back to true and the mode to Full through the
            // text game window.
            k.textGame.PlayNext();
            this.textGameWindow.SetHelpButtonState(true);
            this.textGameWindow.SetMode(TextGameWindowMode.Full);
        }
        else if(buttonGUIHierarchy == this.windowModeButton) {
            // Toggles between the two modes through the text game window; any other mode value is
            // left unchanged.
            if(this.windowMode == TextGameWindowMode.Compact) this.textGameWindow.SetMode(TextGameWindowMode.Full);
            else if(this.windowMode == TextGameWindowMode.Full) this.textGameWindow.SetMode(TextGameWindowMode.Compact);
        }
    }
}
