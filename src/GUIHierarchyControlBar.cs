/*
 * Builds and runs a horizontal control bar. The left side holds a horizontally scrolling strip of
 * control buttons; the right side holds control icons, a separator and a logo. InitializeHierarchy
 * reuses or creates the child containers and layout settings, then InitializeButtons and
 * InitializeIcons fill them from kControlButtons and kControlIcons and register sibling orders.
 * Initialize registers those children and starts the watermark fade-in timer. Each Update refits
 * the button strip against the icon area, steps the watermark visibility logic, updates buttons,
 * icons and logo, and consumes the show and hide flags, while pointer events set a hover flag and
 * go to the manager.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// <Summary>
// GUI Hierarchy Class for the Control Bar
// </Summary>
[System.Serializable]
public class GUIHierarchyControlBar : GUIHierarchyElement, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IDragHandler, IPointerDownHandler {

    /// <summary>
    /// Buttons built by InitializeButtons in kControlButtons order. AddButton replaces the array
    /// with a concatenation that has one more element, so each append allocates a new array.
    /// </summary>
    public GUIHierarchyControlButton[] buttons;

    /// <summary>
    /// Icons on the right side of the bar, kept in sibling order by their iconOrder rather than by
    /// their position in this array. Update casts each entry to GUIHierarchyControlIcon before
    /// updating it.
    /// </summary>
    public GUIHierarchyIcon[] icons;

    /// <summary>
    /// Logo made by CreateControlBarLogo. It is always last in the icon sibling order, and its
    /// width counts toward the icon area only while its GameObject is active.
    /// </summary>
    public GUIHierarchyControlIcon controlBarLogo;

    /// <summary>
    /// Watermark driven by UpdateWaterMarkLogo. When this or its canvasGroup is null, the whole
    /// watermark routine does nothing.
    /// </summary>
    public GUIHierarchyControlIcon waterMarkLogo;

    /// <summary>
    /// Target visibility that the watermark follows once updateWaterMarkVisibility is true; it
    /// defaults to 1. If it is 0 after the fade-in has finished, follow mode is switched on.
    /// </summary>
    public float waterMarkVisibility;

    /// <summary>
    /// Chooses between follow mode (true), where the logo tracks waterMarkVisibility, and the
    /// fade-in stage (false). UpdateWaterMarkLogo sets it true when the fade completes, or when the
    /// target is 0 after fading is over.
    /// </summary>
    public bool updateWaterMarkVisibility;

    /// <summary>
    /// Filler image placed after the last button. When the buttons fit, its preferred width is
    /// stretched to take up the unused width; when the strip has to scroll, its width is set to 0.
    /// </summary>
    public GUIHierarchyImage flexibleSpace;

    /// <summary>
    /// Masked scroll area around the button wrapper. Each refit sets its preferred width to the bar
    /// width minus the icon area width.
    /// </summary>
    public GUIHierarchyControlBarScrollRect controlButtonsScrollRect;


    /// <summary>
    /// Parent of the left scroll space, the buttons, the flexible space and the right scroll space.
    /// Its horizontal ContentSizeFitter lets it grow wider than the scroll rect mask, which is what
    /// lets the strip scroll.
    /// </summary>
    public GUIHierarchyElement controlButtonsWrapper;

    /// <summary>
    /// Right-hand parent of the separator, the icons and the logo. Its total width is what
    /// GetControlIconsWidthSum measures.
    /// </summary>
    public GUIHierarchyElement controlIconsWrapper;

    /// <summary>
    /// Left-aligned horizontal container directly under the bar; it holds the scroll rect.
    /// </summary>
    public GUIHierarchyElement contentLeft;

    /// <summary>
    /// Right-aligned horizontal container directly under the bar; it holds the icons wrapper.
    /// </summary>
    public GUIHierarchyElement contentRight;

    /// <summary>
    /// Spacer in front of the icons, 10 units wide. GetControlIconsWidthSum switches it off when no
    /// icon has width and back on when one does.
    /// </summary>
    public GUIHierarchyImage iconSeparator;

    /// <summary>
    /// Padding image, 100 units wide, at the start of the button strip; it is handed to the scroll
    /// rect.
    /// </summary>
    public GUIHierarchyImage scrollSpaceLeft;

    /// <summary>
    /// Padding image, 100 units wide, at the end of the button strip; it is handed to the scroll
    /// rect.
    /// </summary>
    public GUIHierarchyImage scrollSpaceRight;

    // <Summary>
    // Animation Clip to Play when the GUI Hierarchy Control Bar opens
    // </Summary>
    public AnimationClip animationClipOpen;

    // <Summary>
    // Animation Clip to Play when the GUI Hierarchy Control Bar closes
    // </Summary>
    public AnimationClip animationClipClose;

    /// <summary>
    /// Duration passed to PlayAnimationClip by both Show and Hide; the default is 1.
    /// </summary>
    public float transitionDuration;

    /// <summary>
    /// Request flag. The next Update calls Show once and then clears the flag.
    /// </summary>
    public bool show;

    /// <summary>
    /// Request flag. The next Update calls Hide once and then clears the flag.
    /// </summary>
    public bool hide;

    /// <summary>
    /// fadeInWatermarkStartTime is left at 0 here. UpdateWaterMarkLogo only fades while the start
    /// time is above 0, so no fade runs until Initialize sets a real start time.
    /// lastWaterMarkVisibility starts equal to waterMarkVisibility, so the first follow-mode frame
    /// treats the target as unchanged.
    /// </summary>
    public GUIHierarchyControlBar()
    {
        buttons = new GUIHierarchyControlButton[0];
        icons = new GUIHierarchyIcon[0];
        waterMarkVisibility = 1;
        transitionDuration = 1;
        fadeInWatermarkDelay = 2;
        fadeInWatermarkLength = 2;
        fadeInWatermark = true;
        lastWaterMarkVisibility = 1;
    }

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Scratch reference reused across frames while Update casts and updates each icon.
    /// </summary>
    protected GUIHierarchyControlIcon tempControlIcon;

    public override void Update()
    {
        base.Update();
        // Passes false, so the strip is refit only when the button widths or the available width
        // have changed. It runs before the buttons update, so it measures the widths from the
        // previous frame.
        UpdateControlButtonsScrollRect(false);
        UpdateWaterMarkLogo();
        int i = 0;
        for (i = 0; i < buttons.Length; i++)
        {
            // Unity's object test skips empty or destroyed slots instead of calling into them.
            if (buttons[i])
            {
                buttons[i].Update();
            }

        }

        for (i = 0; i < icons.Length; i++)
        {
            tempControlIcon = (GUIHierarchyControlIcon)(icons[i]);
            if (tempControlIcon)
            {
                tempControlIcon.Update();
            }

        }

        if (controlBarLogo)
        {
            controlBarLogo.Update();
        }


        // Both flags are checked in the same frame. If both are set, Show runs first and Hide
        // second, so the close clip is the one requested last.
        if (show)
        {
            Show();
            show = false;
        }

        if (hide)
        {
            Hide();
            hide = false;
        }


    }

    /// <summary>
    /// True until the fade-in reaches full visibility; after that, UpdateWaterMarkLogo never enters
    /// the fade branch again.
    /// </summary>
    protected bool fadeInWatermark;

    /// <summary>
    /// Fraction of the fade elapsed. It is negative during the delay and can go past 1 on the last
    /// frame; Mathf.Lerp clamps it, so visibility stays between 0 and 1.
    /// </summary>
    protected float waterMarkFadeInProgress;

    /// <summary>
    /// Seconds between Initialize and the start of the fade; the default is 2.
    /// </summary>
    protected float fadeInWatermarkDelay;

    /// <summary>
    /// Seconds the fade takes to go from 0 to 1; the default is 2.
    /// </summary>
    protected float fadeInWatermarkLength;

    /// <summary>
    /// Time.time at which the fade begins; it stays 0 until Initialize sets it.
    /// </summary>
    protected float fadeInWatermarkStartTime;

    /// <summary>
    /// Target from the previous follow-mode frame. It is compared with the current target to tell
    /// whether the target went up or down.
    /// </summary>
    protected float lastWaterMarkVisibility;

    /// <summary>
    /// Per-frame result of the direction check in follow mode.
    /// </summary>
    protected bool allowFollowVisibility;

    /// <summary>
    /// The watermark goes through three stages. In the fade stage it ramps from 0 to 1 after the
    /// delay. In follow mode it tracks waterMarkVisibility. If fading is over and follow mode is
    /// off, it is held at 0 until the target becomes 0, which switches follow mode on.
    /// </summary>
    public virtual void UpdateWaterMarkLogo()
    {
        if ((((UnityEngine.Object)waterMarkLogo) != ((UnityEngine.Object)null) && (((UnityEngine.Object)waterMarkLogo.canvasGroup) != ((UnityEngine.Object)null))))
        {
            if (updateWaterMarkVisibility)
            {
                allowFollowVisibility = false;
                // The logo only moves toward a target that has changed direction in its favour.
                // Example: target rises from 0.2 to 0.8 with the logo at 0.5, so it jumps to 0.8.
                // If the logo were already at 0.9 it would be left there. With a target that is
                // unchanged or falling, the logo is set only when it sits above the target.
                if (!(waterMarkVisibility > lastWaterMarkVisibility))
                {
                    if (waterMarkLogo.visibility > waterMarkVisibility)
                    {
                        allowFollowVisibility = true;
                    }

                }
                else
                {
                    if (waterMarkLogo.visibility < waterMarkVisibility)
                    {
                        allowFollowVisibility = true;
                    }

                }

                // While kGlobals.drawing is set, the logo is updated whatever the direction check
                // says, and it is set to 0. kGlobals.screenshot forces 0 only on frames where the
                // direction check already allowed an update.
                if ((allowFollowVisibility || kGlobals.drawing))
                {
                    waterMarkLogo.visibility = (((kGlobals.drawing || kGlobals.screenshot)) ? (0) : (waterMarkVisibility));
                }

                // Stored after the comparison, so the next frame compares against this frame's
                // target.
                lastWaterMarkVisibility = waterMarkVisibility;
            }
            else
            {
                if (fadeInWatermark)
                {
                    // Guards against fading before Initialize has set a start time.
                    if ((fadeInWatermarkStartTime > 0))
                    {
                        // Example: Initialize at time 10 with a delay of 2 gives a start of 12. At
                        // 13 progress is 0.5 and visibility is 0.5; at 14 progress is 1, the fade
                        // ends and follow mode begins.
                        waterMarkFadeInProgress = ((UnityEngine.Time.time - fadeInWatermarkStartTime) / fadeInWatermarkLength);
                        waterMarkLogo.visibility = (UnityEngine.Mathf.Lerp(((float)(0)), ((float)(1)), waterMarkFadeInProgress));
                        if ((waterMarkFadeInProgress >= 1))
                        {
                            fadeInWatermark = false;
                            updateWaterMarkVisibility = true;
                        }

                    }

                }
                else
                {
                    // A target of 0 switches on follow mode. Either way, the logo is held at 0
                    // this frame.
                    if ((waterMarkVisibility == 0))
                    {
                        updateWaterMarkVisibility = true;
                    }

                    waterMarkLogo.visibility = 0;
                }

            }

        }

    }

    /// <summary>
    /// animationClipsGot is checked before fetching clips. GetAnimationClips only fills clips that
    /// are still null, so clips assigned in the inspector survive repeated calls.
    /// </summary>
    public override void Show()
    {
        base.Show();
        if (!(animationClipsGot))
        {
            GetAnimationClips();
        }

        PlayAnimationClip(animationClipOpen, transitionDuration);
    }

    /// <summary>
    /// Unlike Show, this does not fetch clips itself; it plays whatever animationClipClose holds at
    /// that moment.
    /// </summary>
    public virtual void Hide()
    {
        PlayAnimationClip(animationClipClose, transitionDuration);
    }

    /// <summary>
    /// Each check runs only if the one before it passed. The bar is ready when it is not yet
    /// initialized, has a manager, and the controlIcons and controlButtons objects reached through
    /// k both exist and report IsInitialized.
    /// </summary>
    public override bool InitializationRequirementsMet()
    {
        // A bar that is already initialized reports false, so its requirements are never met a
        // second time.
        bool dependenciesMet = !((bool)initialized);
        if (dependenciesMet)
        {
            dependenciesMet = (((UnityEngine.Object)manager) != ((UnityEngine.Object)null));
        }

        if (dependenciesMet)
        {
            dependenciesMet = (((UnityEngine.Object)k.controlIcons) != ((UnityEngine.Object)null));
        }

        if (dependenciesMet)
        {
            dependenciesMet = k.controlIcons.IsInitialized();
        }

        if (dependenciesMet)
        {
            dependenciesMet = (((UnityEngine.Object)k.controlButtons) != ((UnityEngine.Object)null));
        }

        if (dependenciesMet)
        {
            dependenciesMet = k.controlButtons.IsInitialized();
        }


        return dependenciesMet;
    }

    /// <summary>
    /// InitializationAllowed is tested first; the dependency checks run only when it passes.
    /// </summary>
    public override bool ReadyToInitialize()
    {
        bool readyToInitialize = InitializationAllowed();
        if (readyToInitialize)
        {
            readyToInitialize = InitializationRequirementsMet();
        }

        return readyToInitialize;
    }

    public override void InitializeAnimationStateData()
    {
        // The animationStateDataInitialized guard skips both the base setup and the registration
        // of the open and close clips once they have been done.
        if (!(animationStateDataInitialized))
        {
            base.InitializeAnimationStateData();
            AddAnimationStateData(animationClipOpen, animationClipClose);
        }

    }

    // <Summary>
    // Overrides the standard Initialize function, with custom code, for initializing 
    // GUI Hierarchy Control Bar Elements
    // </Summary>
    public override void Initialize()
    {
        // Registers the structural children, then every button and icon, and the logo if one
        // exists, as hierarchy elements of this bar.
        base.Initialize();
        AddHierarchyElement(controlButtonsScrollRect);
        AddHierarchyElement(controlButtonsWrapper);
        AddHierarchyElement(controlIconsWrapper);
        AddHierarchyElement(flexibleSpace);
        AddHierarchyElement(scrollSpaceLeft);
        AddHierarchyElement(scrollSpaceRight);
        AddHierarchyElement(contentLeft);
        AddHierarchyElement(contentRight);
        int i = 0;
        for (i = 0; i < buttons.Length; i++)
        {
            AddHierarchyElement(buttons[i]);
        }

        for (i = 0; i < icons.Length; i++)
        {
            AddHierarchyElement(icons[i]);
        }

        if (controlBarLogo)
        {
            AddHierarchyElement(controlBarLogo);
        }

        // Registers the open and close clip state data, then forces one layout pass with no
        // specific change type.
        InitializeAnimationStateData();
        ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType.None);
        // The fade starts fadeInWatermarkDelay seconds after this call. Example: called at 10 s
        // with a delay of 2 gives a start time of 12.
        fadeInWatermarkStartTime = (UnityEngine.Time.time + fadeInWatermarkDelay);
    }

    public virtual void GetAnimationClips()
    {
        // Does nothing unless the manager, its assetDatabase and that database's animationClips
        // are all present. Only clips that are still unset are taken from it.
        if (((((UnityEngine.Object)manager) && ((UnityEngine.Object)manager.assetDatabase)) && (manager.assetDatabase.animationClips != null)))
        {
            if (!(animationClipClose))
            {
                animationClipClose = manager.assetDatabase.animationClips.controlBarClose;
            }

            if (!(animationClipOpen))
            {
                animationClipOpen = manager.assetDatabase.animationClips.controlBarOpen;
            }

        }

    }

    // <Summary>
    // Overrides the standard InitializeHierarchy function, with custom code, 
    // for initializing the GUI Hierarchy structure of the GUI Control Bar
    // </Summary>
    public override void InitializeHierarchy()
    {
        // Builds the tree bar → contentLeft → scroll rect → buttons wrapper, and bar →
        // contentRight → icons wrapper. Each existing reference is reused; only missing ones are
        // created under the manager.
        base.InitializeHierarchy();
        GetAnimationClips();
        SetDynamicRectTransform(true);
        layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        // Gives the bar a minimum height of 44. Its ContentSizeFitter sets the height to the
        // layout minimum and leaves the width unconstrained.
        layoutElementSettings.minHeight = 44;
        SetLayoutElement(layoutElementSettings);
        // The contentSizeFitter field is reassigned for each fitter added in this method, so
        // afterwards it holds the icons wrapper's fitter.
        contentSizeFitter = (ContentSizeFitter)gameObject.AddComponent(typeof(ContentSizeFitter));
        contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.MinSize;
        contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
        if (!(contentLeft))
        {
            contentLeft = manager.CreateGUIHierarchyElement("left", transform);
        }

        // layoutGroupSettings gets a fresh object for each child, so a child's settings are never
        // shared with the next child; the field ends up holding the last one.
        layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
        layoutGroupSettings.padding = new RectOffset(0, 0, 0, 0);
        layoutGroupSettings.paddingMirror = true;
        layoutGroupSettings.childAlignmentMirror = true;
        layoutGroupSettings.childForceExpandHeight = true;
        contentLeft.SetHorizontalLayoutGroup(layoutGroupSettings);
        // Both halves use centered anchor data with a zero offset; their horizontal layout groups
        // handle the left and right alignment.
        contentLeft.CreateRectTransformData(TextAnchor.MiddleCenter, new Vector2(0, 0));
        if (!(contentRight))
        {
            contentRight = manager.CreateGUIHierarchyElement("right", transform);
        }

        layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        layoutGroupSettings.childAlignment = TextAnchor.MiddleRight;
        layoutGroupSettings.padding = new RectOffset(0, 0, 0, 0);
        layoutGroupSettings.paddingMirror = true;
        layoutGroupSettings.childAlignmentMirror = true;
        layoutGroupSettings.childForceExpandHeight = true;
        contentRight.SetHorizontalLayoutGroup(layoutGroupSettings);
        contentRight.CreateRectTransformData(TextAnchor.MiddleCenter, new Vector2(0, 0));
        if (!(controlButtonsScrollRect))
        {
            controlButtonsScrollRect = CreateGUIHierarchyControlBarScrollRect("controlButtonsScrollRect", contentLeft.transform);
        }

        // Right-to-left pivot and anchor mirroring is switched off for the scroll rect and the
        // button wrapper. contentLeft, contentRight and the icons wrapper do not switch it off
        // here.
        controlButtonsScrollRect.UseRTLPivot(false);
        controlButtonsScrollRect.UseRTLAnchor(false);
        controlButtonsScrollRect.CreateRectTransformData(TextAnchor.MiddleLeft, new Vector2(0, 0));
        controlButtonsScrollRect.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        controlButtonsScrollRect.SetLayoutElement(controlButtonsScrollRect.layoutElementSettings);
        if (!(controlButtonsWrapper))
        {
            controlButtonsWrapper = manager.CreateGUIHierarchyElement("controlButtonsWrapper", controlButtonsScrollRect.transform);
        }

        if (((UnityEngine.Object)controlButtonsWrapper))
        {
            controlButtonsWrapper.UseRTLPivot(false);
            controlButtonsWrapper.UseRTLAnchor(false);
            controlButtonsWrapper.CreateRectTransformData(TextAnchor.MiddleLeft, new Vector2(0, 0));
            layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
            layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
            layoutGroupSettings.childAlignmentMirror = true;
            layoutGroupSettings.childForceExpandHeight = true;
            controlButtonsWrapper.SetHorizontalLayoutGroup(layoutGroupSettings);
            contentSizeFitter = (ContentSizeFitter)controlButtonsWrapper.gameObject.AddComponent(typeof(ContentSizeFitter));
            // PreferredSize makes the wrapper as wide as the preferred widths of its children,
            // which can be wider than the scroll rect mask.
            contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        }

        if (!(controlIconsWrapper))
        {
            controlIconsWrapper = manager.CreateGUIHierarchyElement("controlIconsWrapper", contentRight.transform);
        }

        if (((UnityEngine.Object)controlIconsWrapper))
        {
            controlIconsWrapper.CreateRectTransformData(TextAnchor.MiddleRight, new Vector2(0, 0));
            layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
            layoutGroupSettings.childAlignment = TextAnchor.MiddleRight;
            layoutGroupSettings.childAlignmentMirror = true;
            layoutGroupSettings.childForceExpandHeight = true;
            controlIconsWrapper.SetHorizontalLayoutGroup(layoutGroupSettings);
            contentSizeFitter = (ContentSizeFitter)controlIconsWrapper.gameObject.AddComponent(typeof(ContentSizeFitter));
            contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        }

        if (!(iconSeparator))
        {
            // The separator reuses the flexible-space sprite that has no line.
            iconSeparator = manager.CreateGUIHierarchyImage("iconSeparator", controlIconsWrapper.transform, "GUI Control Bar Flexible Space Without Line");
        }

        iconSeparator.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        iconSeparator.layoutElementSettings.preferredWidth = 10;
        iconSeparator.SetLayoutElement(iconSeparator.layoutElementSettings);
        if (!(flexibleSpace))
        {
            // The sprite is chosen once, at creation. If the last configured button is an Image
            // button, the filler uses the line-less sprite; otherwise it uses the lined one.
            if ((kControlButtons.buttons[(kControlButtons.buttons.Length - 1)].type == ControlButtonType.Image))
            {
                flexibleSpace = manager.CreateGUIHierarchyImage("flexibleSpace", controlButtonsWrapper.transform, "GUI Control Bar Flexible Space Without Line");
            }
            else
            {
                flexibleSpace = manager.CreateGUIHierarchyImage("flexibleSpace", controlButtonsWrapper.transform, "GUI Control Bar Flexible Space");
            }

        }

        layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        // Starts at zero width; UpdateControlButtonsScrollRect widens it later when there is room
        // to spare.
        layoutElementSettings.preferredWidth = 0;
        flexibleSpace.SetLayoutElement(layoutElementSettings);
        if (!(scrollSpaceLeft))
        {
            scrollSpaceLeft = manager.CreateGUIHierarchyImage("scrollSpaceLeft", controlButtonsWrapper.transform, "GUI Control Bar Scroll Space Left");
        }

        layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        layoutElementSettings.preferredWidth = 100;
        scrollSpaceLeft.SetLayoutElement(layoutElementSettings);
        if (!(scrollSpaceRight))
        {
            scrollSpaceRight = manager.CreateGUIHierarchyImage("scrollSpaceRight", controlButtonsWrapper.transform, "GUI Control Bar Scroll Space Right");
        }

        layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        layoutElementSettings.preferredWidth = 100;
        scrollSpaceRight.SetLayoutElement(layoutElementSettings);
        // The scroll rect gets its wrapper and both scroll spaces before any buttons exist.
        controlButtonsScrollRect.scrollSpaceLeft = scrollSpaceLeft;
        controlButtonsScrollRect.scrollSpaceRight = scrollSpaceRight;
        controlButtonsScrollRect.wrapper = controlButtonsWrapper;
        // Buttons and icons come last because CreateButton and CreateIcon parent under
        // controlButtonsWrapper and controlIconsWrapper, which must already exist.
        InitializeButtons();
        InitializeIcons();
    }

    public virtual GUIHierarchyControlBarScrollRect CreateGUIHierarchyControlBarScrollRect(string name, Transform parent)
    {
        // A single GameObject carries the control-bar scroll component, an Image used as the mask
        // shape, a Mask and a ScrollRect.
        RectTransform rTransform = manager.CreateUIElement(name, parent);
        GUIHierarchyControlBarScrollRect newControlBarScrollRect = (GUIHierarchyControlBarScrollRect)(rTransform.gameObject.AddComponent(typeof(GUIHierarchyControlBarScrollRect)));
        newControlBarScrollRect.image = (Image)rTransform.gameObject.AddComponent(typeof(Image));
        newControlBarScrollRect.mask = (Mask)rTransform.gameObject.AddComponent(typeof(Mask));
        newControlBarScrollRect.scrollRect = (ScrollRect)rTransform.gameObject.AddComponent(typeof(ScrollRect));
        // With showMaskGraphic off, the Image only defines the clipping area and is not drawn.
        newControlBarScrollRect.mask.showMaskGraphic = false;
        newControlBarScrollRect.SetManager(manager);
        // The scroll rect gets the manager and a back reference to this bar before it is returned.
        newControlBarScrollRect.SetControlBar(this);
        return newControlBarScrollRect;
    }

    public override void UpdateSprite()
    {

        base.UpdateSprite();
    }

    public override void SetManager()
    {
        base.SetManager();
        // Passes the manager on to every created button once the base class has set it.
        if (((UnityEngine.Object)manager))
        {
            int i = 0;
            for (i = 0; i < buttons.Length; i++)
            {
                buttons[i].SetManager(manager);
            }

        }

    }

    /// <summary>
    /// Set by the pointer enter and exit handlers; both GetHoverState and IsMouseOver return it.
    /// </summary>
    protected bool hoverState;

    public virtual void SetLayoutDefault(GUIHierarchyLayoutDefault _layoutDefault)
    {
        // Has to be called before InitializeIcons and CreateControlBarLogo, which read
        // layoutDefault.
        layoutDefault = _layoutDefault;
    }

    public virtual bool GetHoverState()
    {
        return hoverState;
    }

    public virtual void SetHoverState(bool _hoverState)
    {
        hoverState = _hoverState;
    }

    public override void SetupAutoLayout()
    {
        base.SetupAutoLayout();
    }

    /// <summary>
    /// Empty hook that runs before every base auto-layout update; subclasses can override it.
    /// </summary>
    public virtual void BeforeUpdateAutoLayout()
    {}

    public override void UpdateAutoLayout()
    {
        BeforeUpdateAutoLayout();
        base.UpdateAutoLayout();
    }

    /// <summary>
    /// Read by Show. While it is false, each Show calls GetAnimationClips.
    /// </summary>
    protected bool animationClipsGot;

    /// <summary>
    /// Layout defaults that supply the icon positions and the showWaterMarkLogo switch.
    /// </summary>
    protected GUIHierarchyLayoutDefault layoutDefault;

    // <Summary>
    // Update the GUIHierarchy according to the layout change type
    // </Summary>
    public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
    {
        base.ForceUpdateAutoLayout(changeType);
    }

    public override void UpdateLayoutOrientation()
    {
        base.UpdateLayoutOrientation();
    }

    // <Summary>
    // Overrides the standard function, with custom code, for initializing 
    // GUI Elements inside the GUI Hierarchy Control Bar
    // </Summary>
    public virtual void InitializeButtons()
    {
        // Clears and rebuilds the buttons, one for each kControlButtons entry. It then registers
        // the sibling order scrollSpaceLeft, buttons, flexibleSpace, scrollSpaceRight, leaving out
        // any that are null. With three buttons this gives an order of six elements.
        int i = 0;
        buttons = new GUIHierarchyControlButton[0];
        for (i = 0; i < kControlButtons.buttons.Length; i++)
        {
            AddButton(kControlButtons.buttons[i]);
        }

        GUIHierarchyElementRectTransformOrder controlButtonRectTransformOrder = new GUIHierarchyElementRectTransformOrder();
        controlButtonRectTransformOrder.elements = new GUIHierarchyElement[0];
        if (((UnityEngine.Object)scrollSpaceLeft))
        {
            controlButtonRectTransformOrder.elements = (GUIHierarchyElement[])(RuntimeServices.AddArrays(typeof(GUIHierarchyElement), controlButtonRectTransformOrder.elements, new GUIHierarchyElement[] {scrollSpaceLeft}));
        }

        for (i = 0; i < buttons.Length; i++)
        {
            controlButtonRectTransformOrder.elements = (GUIHierarchyElement[])(RuntimeServices.AddArrays(typeof(GUIHierarchyElement), controlButtonRectTransformOrder.elements, new GUIHierarchyElement[] {buttons[i]}));
        }

        if (((UnityEngine.Object)flexibleSpace))
        {
            controlButtonRectTransformOrder.elements = (GUIHierarchyElement[])(RuntimeServices.AddArrays(typeof(GUIHierarchyElement), controlButtonRectTransformOrder.elements, new GUIHierarchyElement[] {flexibleSpace}));
        }

        if (((UnityEngine.Object)scrollSpaceRight))
        {
            controlButtonRectTransformOrder.elements = (GUIHierarchyElement[])(RuntimeServices.AddArrays(typeof(GUIHierarchyElement), controlButtonRectTransformOrder.elements, new GUIHierarchyElement[] {scrollSpaceRight}));
        }

        AddRectTransformOrder(controlButtonRectTransformOrder);
    }

    public virtual void AddButton(ControlButtonStruct _controlButtonStruct)
    {
        // Creates the button and appends it to the end of the buttons array.
        buttons = (GUIHierarchyControlButton[])(RuntimeServices.AddArrays(typeof(GUIHierarchyControlButton), buttons, new GUIHierarchyControlButton[] {CreateButton(_controlButtonStruct)}));
    }

    public virtual GUIHierarchyControlButton CreateButton(ControlButtonStruct _controlButtonStruct)
    {
        // Uses the current button count as the index, so the name reflects the slot the new button
        // will take, followed by the id in parentheses.
        return CreateButton((("button_" + manager.GetIndex(buttons.Length, 2)) + ("(" + _controlButtonStruct.id + ")")), controlButtonsWrapper.transform, _controlButtonStruct);
    }

    // <Summary>
    // Overrides the standard function, with custom code, for creating 
    // GUI Elements inside the GUI Hierarchy Control Bar
    // </Summary>
    public virtual GUIHierarchyControlButton CreateButton(string name, Transform parent, ControlButtonStruct _controlButtonStruct)
    {
        // Does nothing without a manager. Otherwise it picks a skin and an image, runs the
        // manager's button setup, adds a label and an expand button where needed, sets padding and
        // minimum width, and registers the order of the button's own children.
        if ((((UnityEngine.Object)manager)))
        {
            RectTransform rTransform = manager.CreateUIElement(name, parent);
            GUIHierarchyControlButton newControlButton = (GUIHierarchyControlButton)(rTransform.gameObject.AddComponent(typeof(GUIHierarchyControlButton)));
            newControlButton.controlButtonStruct = _controlButtonStruct;
            string buttonSkinName = string.Empty;
            bool label = true;
            // Example: a toggle Image button gets "GUI Control Button Toggle Image". A Separator
            // gets the flexible-space skin and no label. Any other type keeps an empty skin name
            // and label set to true.
            switch (newControlButton.controlButtonStruct.type)
            {
                case (ControlButtonType.None):
                case (ControlButtonType.Button):
                case (ControlButtonType.Image):
                case (ControlButtonType.ButtonFixed):
                case (ControlButtonType.ButtonStretched):
                buttonSkinName = "GUI Control Button";
                if (newControlButton.controlButtonStruct.toggle)
                {
                    buttonSkinName = (buttonSkinName + " Toggle");
                }

                if ((newControlButton.controlButtonStruct.type == ControlButtonType.Image))
                {
                    buttonSkinName = (buttonSkinName + " Image");
                }

                label = true;
                break;
                case (ControlButtonType.Separator):
                buttonSkinName = "GUI Control Bar Flexible Space";
                label = false;
                break;
            }

            string imageName = string.Empty;
            // The listed styles get an image named with CB_IMAGE_PREFIX, a space and the style
            // name; any other style leaves the image name empty.
            switch (newControlButton.controlButtonStruct.style)
            {
                case (ControlButtonStyle.NarrAnim):
                case (ControlButtonStyle.Narration):
                case (ControlButtonStyle.Animation):
                case (ControlButtonStyle.QuizGame):
                case (ControlButtonStyle.OtherGame):
                case (ControlButtonStyle.Timeline):
                case (ControlButtonStyle.Walking):
                case (ControlButtonStyle.Related):
                imageName = ((((kConstants.CB_IMAGE_PREFIX + " ")) + (newControlButton.controlButtonStruct.style.ToString())));
                break;
            }

            // For Image buttons, the style-based image name is replaced by one built from the
            // button id, and the struct's image data is registered under that name.
            if (newControlButton.controlButtonStruct.type == ControlButtonType.Image)
            {
                imageName = ((((kConstants.CB_IMAGE_PREFIX + " ")) + (newControlButton.controlButtonStruct.id)));
                manager.imageDataManager.AddImageData(newControlButton.controlButtonStruct, imageName);
            }

            newControlButton = (GUIHierarchyControlButton)(manager.SetupGUIHierarchyButton(newControlButton, buttonSkinName, imageName));
            newControlButton.SetManager(manager);
            newControlButton.SetControlBar(this);
            // A label is created only when the setup step did not already make one and the button
            // type calls for it; its text is looked up by button id.
            if (!(newControlButton.label))
            {
                if (label)
                {
                    newControlButton.label = manager.CreateGUIHierarchyLabel("buttonLabel", newControlButton.transform, "Control Button Label");
                    newControlButton.label.label = k.guiTextDataManager.controlBar.GetControlButtonLabel(newControlButton.controlButtonStruct.id);
                }

            }

            newControlButton.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
            // Image buttons get no horizontal padding. All other buttons get 10 on the left and
            // right; every button gets 5 on the top and bottom.
            if (newControlButton.controlButtonStruct.type == ControlButtonType.Image)
            {
                newControlButton.layoutGroupSettings.padding = new RectOffset(0, 0, 5, 5);
            }
            else
            {
                newControlButton.layoutGroupSettings.padding = new RectOffset(10, 10, 5, 5);
            }

            newControlButton.layoutGroupSettings.paddingMirror = true;
            // Padding is reduced by the image's visual border. Example: padding 10 with a left
            // border of 3 leaves 7, so the content is spaced from the visible edge of the image.
            if (((UnityEngine.Object)newControlButton.imageData != (UnityEngine.Object)null))
            {
                RectOffset imageVisualBorder = newControlButton.imageData.GetVisualBorder();
                newControlButton.layoutGroupSettings.padding.left = (newControlButton.layoutGroupSettings.padding.left - imageVisualBorder.left);
                newControlButton.layoutGroupSettings.padding.right = (newControlButton.layoutGroupSettings.padding.right - imageVisualBorder.right);
            }

            newControlButton.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
            newControlButton.SetHorizontalLayoutGroup(newControlButton.layoutGroupSettings);
            newControlButton.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
            // Stretched buttons have no minimum width; every other type is at least 110 wide.
            if (newControlButton.controlButtonStruct.type != ControlButtonType.ButtonStretched)
            {
                newControlButton.layoutElementSettings.minWidth = 110;
            }

            newControlButton.SetLayoutElement(newControlButton.layoutElementSettings);
            newControlButton.Initialize();
            // An expandable button gets a child expand button whose clicks go to the parent
            // button's GameObject. Its icon area has padding of 6 on the left and -10 on the
            // right, and its icon is 26 by 26.
            if (newControlButton.controlButtonStruct.expandable)
            {
                newControlButton.expandButton = manager.CreateGUIHierarchyButton("expandButton", newControlButton.transform, string.Empty, "GUI Control Button Expand");
                newControlButton.expandButton.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
                newControlButton.expandButton.SetHorizontalLayoutGroup(newControlButton.expandButton.layoutGroupSettings);
                newControlButton.expandButton.SetClickCallbackObject(newControlButton.gameObject);
                newControlButton.expandButton.Initialize();
                newControlButton.expandButton.iconPadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
                newControlButton.expandButton.iconPadding.layoutGroupSettings.padding = new RectOffset(6, -10, 0, 0);
                newControlButton.expandButton.iconPadding.layoutGroupSettings.paddingMirror = true;
                newControlButton.expandButton.iconPadding.SetHorizontalLayoutGroup(newControlButton.expandButton.iconPadding.layoutGroupSettings);
                newControlButton.expandButton.icon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
                newControlButton.expandButton.icon.layoutElementSettings.preferredWidth = 26;
                newControlButton.expandButton.icon.layoutElementSettings.preferredHeight = 26;
                newControlButton.expandButton.icon.SetLayoutElement(newControlButton.expandButton.icon.layoutElementSettings);
                newControlButton.AddHierarchyElement(newControlButton.expandButton);
            }

            // The button's children are ordered icon, label, expand button, skipping any that are
            // missing. No order is registered when none of them exists.
            GUIHierarchyElementRectTransformOrder controlButtonRectTransformOrder = new GUIHierarchyElementRectTransformOrder();
            controlButtonRectTransformOrder.elements = new GUIHierarchyElement[0];
            if (((UnityEngine.Object)newControlButton.icon != (UnityEngine.Object)null))
            {
                controlButtonRectTransformOrder.elements = (GUIHierarchyElement[])(RuntimeServices.AddArrays(typeof(GUIHierarchyElement), controlButtonRectTransformOrder.elements, new GUIHierarchyElement[] {newControlButton.icon}));
            }

            if (((UnityEngine.Object)newControlButton.label != (UnityEngine.Object)null))
            {
                controlButtonRectTransformOrder.elements = (GUIHierarchyElement[])(RuntimeServices.AddArrays(typeof(GUIHierarchyElement), controlButtonRectTransformOrder.elements, new GUIHierarchyElement[] {newControlButton.label}));
            }

            if (((UnityEngine.Object)newControlButton.expandButton != (UnityEngine.Object)null))
            {
                controlButtonRectTransformOrder.elements = (GUIHierarchyElement[])(RuntimeServices.AddArrays(typeof(GUIHierarchyElement), controlButtonRectTransformOrder.elements, new GUIHierarchyElement[] {newControlButton.expandButton}));
            }

            if ((controlButtonRectTransformOrder.elements.Length > 0))
            {
                newControlButton.AddRectTransformOrder(controlButtonRectTransformOrder);
            }

            return (newControlButton);
        }

        return null;
    }

    // <Summary>
    // Adds a Control Icon to the Control Bar's array of icons
    // </Summary>
    public virtual void AddIcon(GUIHierarchyIcon icon)
    {
        // Appends the icon, moves it under the icons wrapper, then reapplies sibling indices for
        // all icons.
        icons = (GUIHierarchyIcon[])(RuntimeServices.AddArrays(typeof(GUIHierarchyIcon), icons, new GUIHierarchyIcon[] {icon}));
        icon.SetParent(controlIconsWrapper.rectTransform);
        UpdateIconSiblingIndex();
    }

    public virtual void UpdateIconSiblingIndex()
    {
        int i = 0;
        // Each icon's sibling index is set from its iconOrder, so the visual order follows
        // iconOrder and not the array.
        for (i = 0; i < icons.Length; i++)
        {
            icons[i].SetSiblingIndex(icons[i].iconOrder);
        }

    }

    public virtual void RemoveIcon(GUIHierarchyIcon icon)
    {
        int i = 0;
        GUIHierarchyIcon[] updatedIcons = new GUIHierarchyIcon[0];
        // Rebuilds the array without every entry whose iconId matches. The removed objects are not
        // reparented or destroyed here.
        for (i = 0; i < icons.Length; i++)
        {
            if (icons[i].iconId != icon.iconId)
            {
                updatedIcons = (GUIHierarchyIcon[])(RuntimeServices.AddArrays(typeof(GUIHierarchyIcon), updatedIcons, new GUIHierarchyIcon[] {icons[i]}));
            }

        }

        icons = updatedIcons;
    }

    // <Summary>
    // Overrides the standard function, with custom code, for initializing 
    // GUI Elements inside the GUI Hierarchy Control Bar
    // </Summary>
    public virtual void InitializeIcons()
    {
        // Rebuilds the icons from kControlIcons.icons, sorts them by iconOrder, and lets
        // layoutDefault position them. It then creates the logo and registers the order separator,
        // icons, logo.
        int i = 0;
        icons = new GUIHierarchyIcon[0];
        for (i = 0; i < kControlIcons.icons.Length; i++)
        {
            AddIcon(kControlIcons.icons[i]);
        }

        UpdateIconSiblingIndex();
        layoutDefault.UpdateIconPositions(icons, this);
        controlBarLogo = CreateControlBarLogo();
        GUIHierarchyElementRectTransformOrder controIconRectTransformOrder = new GUIHierarchyElementRectTransformOrder();
        controIconRectTransformOrder.elements = new GUIHierarchyElement[0];
        controIconRectTransformOrder.elements = ((GUIHierarchyElement[])(RuntimeServices.AddArrays(typeof(GUIHierarchyElement), controIconRectTransformOrder.elements, new GUIHierarchyElement[] {iconSeparator})));
        for (i = 0; i < icons.Length; i++)
        {
            controIconRectTransformOrder.elements = (GUIHierarchyElement[])(RuntimeServices.AddArrays(typeof(GUIHierarchyElement), controIconRectTransformOrder.elements, new GUIHierarchyElement[] {icons[i]}));
        }

        if (((UnityEngine.Object)controlBarLogo))
        {
            controIconRectTransformOrder.elements = (GUIHierarchyElement[])(RuntimeServices.AddArrays(typeof(GUIHierarchyElement), controIconRectTransformOrder.elements, new GUIHierarchyElement[] {controlBarLogo}));
        }

        AddRectTransformOrder(controIconRectTransformOrder);
    }

    public virtual void AddIcon(ControlIconStruct _controlIconStruct)
    {
        // Creates the icon and appends it. CreateIcon already parents it under the icons wrapper,
        // and this overload does no re-sorting.
        icons = (GUIHierarchyIcon[])(RuntimeServices.AddArrays(typeof(GUIHierarchyIcon), icons, new GUIHierarchyIcon[] {CreateIcon(_controlIconStruct)}));
    }

    public virtual GUIHierarchyControlIcon CreateControlBarLogo()
    {
        // The logo is given the fixed id ControlBarLogo and made visible, with padding of 8, 4, 2,
        // 0. It does not get an iconOrder or a control-bar reference.
        RectTransform rTransform = manager.CreateUIElement("controlBarLogo", controlIconsWrapper.transform);
        GUIHierarchyControlIcon newControlIcon = (GUIHierarchyControlIcon)(rTransform.gameObject.AddComponent(typeof(GUIHierarchyControlIcon)));
        newControlIcon = (GUIHierarchyControlIcon)(manager.SetupGUIHierarchyButton(newControlIcon, "GUI Control Bar Flexible Space Without Line", "GUI Control Bar Logo"));
        newControlIcon.SetManager(manager);
        newControlIcon.controlIconStruct = new ControlIconStruct();
        newControlIcon.controlIconStruct.id = "ControlBarLogo";
        newControlIcon.controlIconStruct.visible = true;
        layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        layoutGroupSettings.padding = new RectOffset(8, 4, 2, 0);
        layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
        newControlIcon.SetHorizontalLayoutGroup(layoutGroupSettings);
        if (((UnityEngine.Object)newControlIcon.icon))
        {
            newControlIcon.icon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
            // If an icon exists, its preferred size is taken from its image data, so the logo is
            // laid out at the image's own width and height.
            newControlIcon.icon.layoutElementSettings.preferredWidth = newControlIcon.icon.imageData.GetWidth();
            newControlIcon.icon.layoutElementSettings.preferredHeight = newControlIcon.icon.imageData.GetHeight();
            newControlIcon.icon.SetLayoutElement(newControlIcon.icon.layoutElementSettings);
        }

        // When layoutDefault turns the watermark logo off, the logo is deactivated, which also
        // removes its width from GetControlIconsWidthSum.
        if (!(layoutDefault.showWaterMarkLogo))
        {
            newControlIcon.gameObject.SetActive(false);
        }

        return newControlIcon;
    }

    public virtual GUIHierarchyControlIcon CreateIcon(ControlIconStruct _controlIconStruct)
    {
        if ((((UnityEngine.Object)manager)))
        {
            // Does nothing without a manager. The name uses the current icon count as the index
            // followed by the id, and iconId and iconOrder are copied from the struct.
            RectTransform rTransform = manager.CreateUIElement((("icon_" + manager.GetIndex(icons.Length, 2)) + ("(" + _controlIconStruct.id + ")")), controlIconsWrapper.transform);
            GUIHierarchyControlIcon newControlIcon = (GUIHierarchyControlIcon)(rTransform.gameObject.AddComponent(typeof(GUIHierarchyControlIcon)));
            newControlIcon.controlIconStruct = _controlIconStruct;
            newControlIcon.iconId = _controlIconStruct.id;
            newControlIcon.iconOrder = _controlIconStruct.order;
            string imageName = null;
            // Custom icons take their image name from the id and register their image data. Every
            // other style uses CI_IMAGE_PREFIX followed by the style name.
            switch (_controlIconStruct.style)
            {
                case (ControlIconStyle.Custom):
                imageName = ((((kConstants.CI_IMAGE_PREFIX + " ")) + (_controlIconStruct.id)));
                manager.imageDataManager.AddImageData(_controlIconStruct, imageName);
                break;
                default:
                imageName = ((((kConstants.CI_IMAGE_PREFIX + " ")) + (_controlIconStruct.style.ToString())));
                break;
            }

            newControlIcon = (GUIHierarchyControlIcon)(manager.SetupGUIHierarchyButton(newControlIcon, "GUI Control Bar Flexible Space Without Line", imageName));
            newControlIcon.SetManager(manager);
            newControlIcon.SetControlBar(this);
            newControlIcon.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
            // Each icon gets 4 units of padding on the left and right, and its image is laid out
            // at the width and height of its image data.
            newControlIcon.layoutGroupSettings.padding = new RectOffset(4, 4, 0, 0);
            newControlIcon.layoutGroupSettings.paddingMirror = true;
            newControlIcon.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
            newControlIcon.layoutGroupSettings.childAlignmentMirror = true;
            newControlIcon.SetHorizontalLayoutGroup(newControlIcon.layoutGroupSettings);
            newControlIcon.icon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
            newControlIcon.icon.layoutElementSettings.preferredWidth = newControlIcon.icon.imageData.GetWidth();
            newControlIcon.icon.layoutElementSettings.preferredHeight = newControlIcon.icon.imageData.GetHeight();
            newControlIcon.icon.SetLayoutElement(newControlIcon.icon.layoutElementSettings);
            return (newControlIcon);
        }

        return null;
    }

    public virtual bool IsMouseOver()
    {
        return hoverState;
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        if (!(((object)eventData) == null))
        {
            if (manager.LeftMouseButtonDown())
            { }

        }

    }

    // <Summary>
    // Handles this objects Unity on pointer enter, for IPointerEnterHandler
    // </Summary>
    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        // The hover flag is set before the manager check, so it stays correct even when there is
        // no manager.
        SetHoverState(true);
        if (((UnityEngine.Object)manager != (UnityEngine.Object)null))
        {
            manager.RegisterPointerEnter(this, eventData);
        }

    }

    // <Summary>
    // Handles this objects Unity on pointer exit, for IPointerExitHandler
    // </Summary>
    public virtual void OnPointerExit(PointerEventData eventData)
    {
        // The hover flag is cleared even when there is no manager to notify.
        SetHoverState(false);
        if (((UnityEngine.Object)manager != (UnityEngine.Object)null))
        {
            manager.RegisterPointerExit(this, eventData);
        }

    }

    // <Summary>
    // Handles this objects Unity on pointer click, for IPointerClickHandler
    // </Summary>
    public virtual void OnPointerClick(PointerEventData eventData)
    {
        // The click is passed to the manager only; the bar keeps no click state of its own.
        if (((UnityEngine.Object)manager != (UnityEngine.Object)null))
        {
            manager.RegisterPointerClick(this, eventData);
        }

    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        manager.RegisterPointerDown(this, eventData);
    }

    protected float buttonsWidthSum;

    protected float lastButtonsWidthSum;

    public virtual float GetButtonsWidthSum()
    {
        // Adds up the rect widths of buttons whose GameObject is active, in local units. Example:
        // active buttons 110, 140 and 120 give 370.
        buttonsWidthSum = 0;
        int i = 0;
        for (i = 0; i < buttons.Length; i++)
        {
            if (buttons[i].gameObject.activeSelf)
            {
                buttonsWidthSum = (buttonsWidthSum + buttons[i].rectTransform.rect.width);
            }

        }

        return buttonsWidthSum;
    }

    protected float iconsWidthSum;

    public virtual float GetControlIconsWidthSum()
    {
        // Adds up the GetWidth of active icons. The separator is switched off when that sum is 0;
        // otherwise it is switched on and its width is added. The logo's width is added while it
        // is active. Example: icons 40+40, separator 10, logo 60 give 150.
        iconsWidthSum = 0;
        int i = 0;
        for (i = 0; i < icons.Length; i++)
        {
            if (icons[i].gameObject.activeSelf)
            {
                iconsWidthSum = (iconsWidthSum + icons[i].GetWidth());
            }

        }

        if ((iconsWidthSum == 0))
        {
            if (iconSeparator.gameObject.activeSelf)
            {
                iconSeparator.SetActive(false);
            }

        }
        else
        {
            if (!(iconSeparator.gameObject.activeSelf))
            {
                iconSeparator.SetActive(true);
            }

            if (iconSeparator.gameObject.activeSelf)
            {
                iconsWidthSum = (iconsWidthSum + iconSeparator.rectTransform.rect.width);
            }

        }

        if (controlBarLogo.gameObject.activeSelf)
        {
            iconsWidthSum = (iconsWidthSum + controlBarLogo.rectTransform.rect.width);
        }

        return iconsWidthSum;
    }

    protected float controlIconsWrapperWidth;

    protected float maskWidth;

    public virtual void UpdateControlButtonsScrollRect(bool needUpdate)
    {
        if ((((UnityEngine.Object)controlButtonsScrollRect != (UnityEngine.Object)null) && ((UnityEngine.Object)controlIconsWrapper != (UnityEngine.Object)null)))
        {
            controlIconsWrapperWidth = GetControlIconsWidthSum();
            // The width left for the button strip is the bar width minus the icon area. Example:
            // 800 − 150 gives 650.
            maskWidth = (rectTransform.rect.width - controlIconsWrapperWidth);
            buttonsWidthSum = GetButtonsWidthSum();
            // A change in the total button width since the previous call forces a refit.
            if ((buttonsWidthSum != lastButtonsWidthSum))
            {
                needUpdate = true;
                lastButtonsWidthSum = buttonsWidthSum;
            }

            // A mismatch between the mask and the scroll rect's preferred width forces a refit,
            // but only while the icon area has a positive width.
            if (((controlButtonsScrollRect.layoutElement.preferredWidth != maskWidth) && !(controlIconsWrapperWidth <= 0)))
            {
                needUpdate = true;
            }

            if (needUpdate)
            {
                controlButtonsScrollRect.layoutElementSettings = controlButtonsScrollRect.GetBaseLayoutElement();
                // The settings object stores the width divided by manager.skinSize, while the live
                // LayoutElement gets the raw value. Example: with skinSize 2, the settings get 325
                // and the component gets 650.
                controlButtonsScrollRect.layoutElementSettings.preferredWidth = (maskWidth / manager.skinSize);
                controlButtonsScrollRect.layoutElement.preferredWidth = maskWidth;
                // The flexible space's base settings and its LayoutElement component are looked up
                // on the first refit and cached for later ones.
                if (flexibleSpaceLayoutElement == null)
                {
                    flexibleSpaceLayoutElement = flexibleSpace.GetBaseLayoutElement();
                }

                if (flexibleSpaceLayoutElementComponent == null)
                {
                    flexibleSpaceLayoutElementComponent = (LayoutElement)flexibleSpace.GetComponent(typeof(LayoutElement));
                }

                // Example: buttons 700 wider than a 650 mask, so scrolling is switched on, the
                // filler collapses to 0 and the shadow is shown. With buttons of 500, scrolling is
                // off and the filler becomes (800 − 500) / skinSize, which is 300 when skinSize is
                // 1.
                if ((buttonsWidthSum > maskWidth))
                {
                    // Scroll rect needs to scroll, enable the scroll rect
                    controlButtonsScrollRect.scrollRect.enabled = true;
                    if ((flexibleSpaceLayoutElement.preferredWidth != 0))
                    {
                        flexibleSpaceLayoutElement.preferredWidth = 0;
                        flexibleSpace.UpdateLayoutElement();
                    }

                    controlButtonsScrollRect.SetScrollRectShadow(true);
                }
                else
                {
                    // Scroll rect doesn't need to scroll, fill the space with flexible space image
                    controlButtonsScrollRect.scrollRect.enabled = false;
                    if (((flexibleSpaceLayoutElement.preferredWidth * manager.skinSize) != (maskWidth - buttonsWidthSum)))
                    {
                        flexibleSpaceLayoutElement.preferredWidth = ((rectTransform.rect.width - buttonsWidthSum) / manager.skinSize);
                        flexibleSpace.UpdateLayoutElement();
                    }

                    controlButtonsScrollRect.SetScrollRectShadow(false);
                }

            }

        }

    }

    /// <summary>
    /// Cached layout settings of flexibleSpace, filled on first use by
    /// UpdateControlButtonsScrollRect.
    /// </summary>
    public GUIHierarchyElementLayoutElementSettings flexibleSpaceLayoutElement;

    /// <summary>
    /// Cached LayoutElement component of flexibleSpace, filled on first use.
    /// </summary>
    public LayoutElement flexibleSpaceLayoutElementComponent;

    public virtual void HideThumbnails()
    {
        int i = 0;
        // Calls HideThumbnail on every button.
        for (i = 0; i < buttons.Length; i++)
        {
            buttons[i].HideThumbnail();
        }
    }
}
