/*
 * Builds a fixed-width side page whose body is a vertical scroll panel, and lets the page be
 * closed by its close button or by a horizontal swipe. Initialize runs the base setup, sets a 0.5
 * second transition and starts with the scroll panel hidden; InitializeHierarchy sizes the page
 * and wires the scroll panel's content wrapper in as the window's content wrapper. Each Update
 * checks the drag for a close swipe, attaches graphics from queued elements that have finished
 * initializing, pushes scrollPanelVisibility to the panel one call late, and applies animatedPivot
 * to the rect transform. Closing always goes through CloseButtonClick, which hides the page and
 * passes its lowercased pageId to k.control.SetPage with false. Right-to-left layout mirrors the
 * pivot x and the swipe direction.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityScript.Lang;
using Debug = UnityEngine.Debug;

/// <summary>
/// Implements the EventSystems pointer-enter, pointer-exit and drag interfaces, so Unity calls the
/// PointerEventData handlers below directly.
/// </summary>
[Serializable]
public class GUIHierarchyPage : GUIHierarchyWindow, UnityEngine.EventSystems.IPointerEnterHandler, UnityEngine.EventSystems.IPointerExitHandler, UnityEngine.EventSystems.IDragHandler, UnityEngine.EventSystems.IBeginDragHandler, UnityEngine.EventSystems.IEndDragHandler
{
    /// <summary>
    /// Lowercased and passed to k.control.SetPage by CloseButtonClick.
    /// </summary>
    public string pageId;
    /// <summary>
    /// Defaults to 300 and is read only in InitializeHierarchy, as the rect width and the layout
    /// element minWidth, so a change after that call has no effect.
    /// </summary>
    public int pageWidth;
    public GUIHierarchyScrollPanel scrollPanel;
    /// <summary>
    /// Target visibility for the scroll panel: it reaches the panel one UpdateScrollPanelVisibility
    /// call late, caps each windowContents visibility, and a value of exactly 0 deactivates the
    /// panel's game object.
    /// </summary>
    public float scrollPanelVisibility;
    public PageStyle style;
    /// <summary>
    /// Only assigned through SetControl in this class.
    /// </summary>
    public GUIHierarchyToolButton controllingToolButton;
    /// <summary>
    /// Written to the rect transform pivot on every Update; its x is mirrored (1 - x) in
    /// right-to-left layout.
    /// </summary>
    public Vector2 animatedPivot;
    /// <summary>
    /// Drag start and latest drag point in screen pixels; both are reset to zero only when a swipe
    /// closes the page.
    /// </summary>
    protected Vector2 mouseDragFrom;
    protected Vector2 mouseDragTo;
    /// <summary>
    /// Recomputed from mouseDragTo - mouseDragFrom on every UpdateDrag call.
    /// </summary>
    protected Vector2 dragDelta;
    /// <summary>
    /// True when dragDelta.x points in the closing direction: positive in left-to-right layout,
    /// negative in right-to-left.
    /// </summary>
    protected bool closeDirection;
    /// <summary>
    /// Set by Show and Hide; UpdateAutoLayout picks the pivot x from it.
    /// </summary>
    protected bool shown;
    protected GUIHierarchyLayoutDefault layoutDefault;
    /// <summary>
    /// Value stored by the previous UpdateScrollPanelVisibility call, which is what the panel
    /// actually receives.
    /// </summary>
    protected float lastScrollPanelVisibility;
    /// <summary>
    /// The single target graphic shared by every queued element; each new queued call overwrites
    /// it.
    /// </summary>
    private GUIHierarchyGraphic graphicsFromHierarchyElementListTarget;
    /// <summary>
    /// Elements still waiting to initialize before their child graphics can be added to the target.
    /// </summary>
    private GUIHierarchyElement[] graphicsFromHierarchyElementListQueue;
    /// <summary>
    /// Scratch array that collects the elements still not initialized during one drain pass.
    /// </summary>
    private GUIHierarchyElement[] tempGraphicsFromHierarchyElementListQueue;
    private bool graphicsFromHierarchyElementListQueueUpdated;
    public GUIHierarchyPage() : base()
    {
        this.pageWidth = System.Convert.ToInt32(300);
        this.scrollPanelVisibility = System.Convert.ToSingle(1);
        this.style = PageStyle.Light;
        this.lastScrollPanelVisibility = System.Convert.ToSingle(1);
        // A page sizes itself (pageWidth wide, as high as its place) and scrolls its own panel, so
        // the window's content-fitting layout element is not used.
        this.useGUIHierarchyExtendedLayoutElement = false;
        this.graphicsFromHierarchyElementListQueue = new GUIHierarchyElement[0];
        this.tempGraphicsFromHierarchyElementListQueue = new GUIHierarchyElement[0];
    }
    public virtual void SetLayoutDefault(GUIHierarchyLayoutDefault _layoutDefault)
    {
        // Besides storing the reference, this enables OnPointerEnter and OnPointerExit, which
        // forward to layoutDefault only when it is set.
        this.layoutDefault = _layoutDefault;
        this.layoutDefault.AddMissingReferenceGUIHierarchyWindow(this);
    }
    public override void Awake()
    {
        int _offset = System.Convert.ToInt32(0);
        // Zeroing the offsets after base.Awake means the zeros overwrite anything base.Awake
        // assigns to them.
        base.Awake();
        this.horizontalOffset = System.Convert.ToInt32(_offset);
        this.verticalOffset = System.Convert.ToInt32(_offset);
    }
    public override void Start()
    {
        base.Start();
    }
    public override void Update()
    {
        // Order per frame: the swipe check may call Hide first, then queued graphics are attached,
        // then visibility and pivot are applied.
        base.Update();
        this.UpdateDrag();
        this.UpdateGraphicsFromHierarchyElementListQueue();
        this.UpdateScrollPanelVisibility();
        this.UpdateAnimatedPivot();
    }
    public virtual void UpdateAnimatedPivot()
    {
        // Runs every frame, so the pivot x that UpdateAutoLayout sets lasts only until the next
        // Update. Example: animatedPivot.x of 0.2 gives pivot.x 0.2, or 0.8 when right-to-left.
        if ((rectTransform != null))
        {
            if (manager.isRTL)
            {
                var _x = 1 - (animatedPivot.x);
                Vector2 pivotX = rectTransform.pivot;
                pivotX.x = System.Convert.ToSingle(_x);
                rectTransform.pivot = pivotX;
            }
            else
            {
                var _x2 = animatedPivot.x;
                Vector2 pivotX2 = rectTransform.pivot;
                pivotX2.x = System.Convert.ToSingle(_x2);
                rectTransform.pivot = pivotX2;
            }
            var _y = animatedPivot.y;
            Vector2 pivotY = rectTransform.pivot;
            pivotY.y = System.Convert.ToSingle(_y);
            rectTransform.pivot = pivotY;
        }
    }
    public virtual void UpdateScrollPanelVisibility()
    {
        if ((scrollPanel != null))
        {
            // The panel gets the previous value, and the current target is stored for the next
            // call, so a change reaches scrollPanel.visibility one call later.
            scrollPanel.visibility = System.Convert.ToSingle(lastScrollPanelVisibility);
            lastScrollPanelVisibility = System.Convert.ToSingle(scrollPanelVisibility);
            scrollPanel.UpdateVisibility();
            // Activates only for a target above 0 and deactivates only for exactly 0; a negative
            // target leaves the active state unchanged. Activation also reruns the panel's auto
            // layout.
            if ((!scrollPanel.gameObject.activeSelf && !((scrollPanelVisibility <= 0)))) {
                scrollPanel.gameObject.SetActive(System.Convert.ToBoolean(1));
                scrollPanel.UpdateAutoLayout();
            }
            else
            {
                if ((scrollPanel.gameObject.activeSelf && (scrollPanelVisibility == 0))) {
                    scrollPanel.gameObject.SetActive(System.Convert.ToBoolean(0));
                }
            }
        }
    }
    public override void UpdateHeaderSize()
    {
        base.UpdateHeaderSize();
    }
    public override void UpdateContentFading()
    {
        base.UpdateContentFading();
    }
    public override void UpdateVisibility()
    {
        base.UpdateVisibility();
        for (int i = 0, u = windowContents.Length; i < u; ++i)
        {
            if (windowContents[i] != null) {
                // The capped value is written back, so this method only ever lowers a content's
                // visibility. Example: content at 0.8 with a target of 0.5 becomes 0.5 and stays
                // there when the target returns to 1.
                windowContents[i].visibility = System.Convert.ToSingle(Mathf.Min(windowContents[i].visibility, scrollPanelVisibility));
                windowContents[i].UpdateVisibility();
            }
        }
    }
    /// <summary>
    /// Empty override, so base window positioning does not run for pages.
    /// </summary>
    public override void UpdatePosition()
    {
    }
    /// <summary>
    /// Show and Hide both take their duration from here, which is transitionDuration (set to 0.5 in
    /// Initialize) unless a subclass overrides it.
    /// </summary>
    public virtual float GetTransitionDuration()
    {
        return System.Convert.ToSingle(transitionDuration);
    }
    public override void Show()
    {
        base.Show(System.Convert.ToSingle(this.GetTransitionDuration()));
        // shown is set after the base call, so base.Show still sees the old value.
        shown = System.Convert.ToBoolean(1);
    }
    public override void Hide()
    {
        base.Hide(System.Convert.ToSingle(this.GetTransitionDuration()));
        shown = System.Convert.ToBoolean(0);
    }
    public virtual bool IsShown()
    {
        return shown;
    }
    public override void UpdateSprite()
    {
        base.UpdateSprite();
    }
    public override bool InitializationRequirementsMet()
    {
        // Does not call the base; true only while the page is not yet initialized and has a
        // manager.
        bool result = System.Convert.ToBoolean( ! initialized );
        if (result) {
            result = System.Convert.ToBoolean((manager != null));
        }
        return result;
    }
    public override bool ReadyToInitialize()
    {
        // Short-circuits, so the requirements are checked only when InitializationAllowed returns
        // true.
        bool result = System.Convert.ToBoolean(this.InitializationAllowed());
        if (result) {
            result = System.Convert.ToBoolean(this.InitializationRequirementsMet());
        }
        return result;
    }
    public override void InitializeAnimationStateData()
    {
        // Guards the base call, so calling this from Initialize and elsewhere sets up animation
        // state data only once.
        if ((!animationStateDataInitialized))
        {
            base.InitializeAnimationStateData();
        }
    }
    public override void Initialize()
    {
        base.Initialize();
        // Assigned after base.Initialize, so it replaces any duration the base set.
        transitionDuration = 0.5f;
        // Uses scrollPanel, which InitializeHierarchy creates when none is assigned.
        AddHierarchyElement(scrollPanel);
        AddHierarchyGraphic(title);
        AddContentHierarchyGraphic(scrollPanel);
        this.InitializeAnimationStateData();
        // Starts the page with the scroll panel hidden; the call below deactivates its game object
        // because the target is exactly 0.
        scrollPanelVisibility = System.Convert.ToInt32(0);
        this.UpdateScrollPanelVisibility();
    }
    public override void GetElementImageSettings()
    {
        base.GetElementImageSettings();
        // Styles other than Dark and Light keep the image ids set by the base.
        switch (style)
        {
            case PageStyle.Dark:
                headerImageId = "GUI Window Page Dark Header";
                bodyImageId = "GUI Window Page Dark Body";
                footerImageId = "GUI Window Page Dark Footer";
                break;
            case PageStyle.Light:
                headerImageId = "GUI Window Page Light Header";
                bodyImageId = "GUI Window Page Light Body";
                footerImageId = "GUI Window Page Light Footer";
                break;
        }
    }
    public override void SetupCoreLayoutGroupSettings()
    {
        headerLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        // RectOffset takes left, right, top, bottom: 14 px on the leading side, 7 px above the
        // header.
        headerLayoutGroupSettings.padding = new RectOffset(
            System.Convert.ToInt32(14), 
            System.Convert.ToInt32(5), 
            System.Convert.ToInt32(7), 
            System.Convert.ToInt32(2)
        );
        headerLayoutGroupSettings.fixPadding = new RectOffset(System.Convert.ToInt32(0), System.Convert.ToInt32(0), System.Convert.ToInt32(0), System.Convert.ToInt32(0));
        headerLayoutGroupSettings.paddingMirror = System.Convert.ToBoolean(1);
        bodyLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        GUIHierarchyImageData imgData = null;
        switch (style)
        {
            case PageStyle.Dark:
                imgData = manager.GetImageData("GUI Window Page Dark Footer");
                break;
            case PageStyle.Light:
                imgData = manager.GetImageData("GUI Window Page Light Footer");
                break;
        }
        // The bottom padding equals the bottom visual border of the style's footer image, so body
        // content stops above the footer art. UpdateAutoLayout recomputes the same value.
        bodyLayoutGroupSettings.padding = new RectOffset(System.Convert.ToInt32(14), System.Convert.ToInt32(0), System.Convert.ToInt32(0), imgData.GetVisualBorder().bottom);
        bodyLayoutGroupSettings.fixPadding = new RectOffset(System.Convert.ToInt32(0), System.Convert.ToInt32(0), System.Convert.ToInt32(0), System.Convert.ToInt32(0));
        bodyLayoutGroupSettings.paddingMirror = System.Convert.ToBoolean(1);
        this.footerLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        this.footerLayoutGroupSettings.padding = new RectOffset(
            System.Convert.ToInt32(14),
            System.Convert.ToInt32(5),
            System.Convert.ToInt32(5),
            System.Convert.ToInt32(9)
        );
        this.footerLayoutGroupSettings.fixPadding = new RectOffset(System.Convert.ToInt32(0), System.Convert.ToInt32(0), System.Convert.ToInt32(0), System.Convert.ToInt32(0));
        this.footerLayoutGroupSettings.paddingMirror = System.Convert.ToBoolean(1);
    }
    public override void GetAnimationClips()
    {
        {
            // Skipped entirely when the manager, its asset database or its clip set is missing.
            if (manager && manager.assetDatabase && manager.assetDatabase.animationClips != null)
            {
                // Each clip is filled only if still unset, so a clip assigned beforehand is kept.
                if ((!animationClipClose))
                {
                    animationClipClose = manager.assetDatabase.animationClips.pageClose;
                }
                if ((!animationClipOpen))
                {
                    animationClipOpen = manager.assetDatabase.animationClips.pageOpen;
                }
                if (!animationClipContentFadeIn)
                {
                    animationClipContentFadeIn = manager.assetDatabase.animationClips.pageContentFadeIn;
                }
                if (!animationClipContentFadeOut)
                {
                    animationClipContentFadeOut = manager.assetDatabase.animationClips.pageContentFadeOut;
                }
            }
        }
    }

    public override void InitializeHierarchy()
    {
        base.InitializeHierarchy();
        // The page is pageWidth wide with height 0; its vertical extent comes from the layout
        // rather than this size.
        CreateRectTransformData(TextAnchor.MiddleRight, TextAnchor.MiddleLeft, new Vector2(pageWidth, 0));
        layoutElementSettings = GetBaseLayoutElement();
        layoutElementSettings.minWidth = System.Convert.ToInt32(pageWidth);
        SetLayoutElement(layoutElementSettings);
        contentSizeFitter = (ContentSizeFitter)this.gameObject.AddComponent(typeof(ContentSizeFitter));
        contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
        contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.MinSize;
        UnityEngine.Object.Destroy(((ContentSizeFitter)this.gameObject.GetComponent(typeof(ContentSizeFitter))));
        // An already assigned scrollPanel is reused; otherwise a vertical one is created under
        // bodyContent.
        if (!scrollPanel)
            scrollPanel = manager.CreateGUIHierarchyScrollPanel("scrollPanel", this.bodyContent.transform, GUIHierarchyScrollPanelOrientation.Vertical);
        scrollPanel.CreateRectTransformData(TextAnchor.MiddleCenter, new Vector2(System.Convert.ToInt32(0), System.Convert.ToInt32(0)));
        scrollPanel.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        scrollPanel.layoutGroupSettings.childForceExpandHeight = System.Convert.ToBoolean(1);
        scrollPanel.SetHorizontalLayoutGroup(scrollPanel.layoutGroupSettings);
        scrollPanel.scrollBarSize = System.Convert.ToInt32(6);
        scrollPanel.scrollBarImageId = "GUI Vertical ScrollBar";
        scrollPanel.scrollBarHandleImageId = "GUI Vertical ScrollBar Thumb";
        // Makes this page's game object the panel's drag delegate; the object[] overloads of
        // OnBeginDrag, OnDrag and OnEndDrag below take arguments packed in an array with the
        // PointerEventData first.
        scrollPanel.SetDragDelegateObject(this.gameObject);
        scrollPanel.Initialize();
        scrollPanel.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        scrollPanel.layoutElementSettings.ignoreLayout = System.Convert.ToBoolean(1);
        scrollPanel.SetLayoutElement(scrollPanel.layoutElementSettings);
        // The wrapper stacks children vertically, aligned top-center, stretched to full width,
        // with 5 px above and below.
        scrollPanel.scrollContentRect.contentWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        scrollPanel.scrollContentRect.contentWrapper.layoutGroupSettings.childAlignment = TextAnchor.UpperCenter;
        scrollPanel.scrollContentRect.contentWrapper.layoutGroupSettings.childForceExpandWidth = System.Convert.ToBoolean(1);
        scrollPanel.scrollContentRect.contentWrapper.layoutGroupSettings.padding = new RectOffset(
            System.Convert.ToInt32(0),
            System.Convert.ToInt32(0),
            System.Convert.ToInt32(5),
            System.Convert.ToInt32(5)
        );
        scrollPanel.scrollContentRect.contentWrapper.layoutGroupSettings.paddingMirror = System.Convert.ToBoolean(1);
        scrollPanel.scrollContentRect.contentWrapper.SetVerticalLayoutGroup(scrollPanel.scrollContentRect.contentWrapper.layoutGroupSettings);
        // Pointing the window's scroll rect and both wrapper fields at the panel's wrapper makes
        // base window code that uses these fields work inside the scroll area.
        windowScrollRect = scrollPanel.scrollContentRect;
        scrollContentWrapper = scrollPanel.scrollContentRect.contentWrapper;
        contentWrapper = scrollPanel.scrollContentRect.contentWrapper;
        // The wrapper grows to its preferred size along the scroll axis, so content taller than
        // the panel becomes scrollable instead of being squeezed.
        scrollPanel.contentSizeFitter = (ContentSizeFitter)scrollPanel.scrollContentRect.contentWrapper.gameObject.AddComponent(typeof(ContentSizeFitter));
        if (scrollPanel.orientation == GUIHierarchyScrollPanelOrientation.Vertical)
            scrollPanel.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        if (scrollPanel.orientation == GUIHierarchyScrollPanelOrientation.Horizontal)
            scrollPanel.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        scrollPanel.SetDefaultParent((RectTransform)this.bodyContent.transform);
        scrollPanel.SetVisualParent((RectTransform)this.layoutContainer.transform);
        bodyContent.layoutElementSettings = bodyContent.GetBaseLayoutElement();
        // A very large preferred height makes the body content claim as much height as the
        // enclosing layout allows.
        bodyContent.layoutElementSettings.preferredHeight = 99999;
        bodyContent.SetLayoutElement(bodyContent.layoutElementSettings);
    }
    public virtual void SetControl(GUIHierarchyToolButton _toolButton)
    {
        controllingToolButton = _toolButton;
    }
    public virtual void UpdateGraphicsFromHierarchyElementListQueue()
    {
        // Drains the queue each frame. Example: a queue of [A initialized, B not] hands A to
        // AddGraphicsFromHierarchyElementList and leaves [B].
        if (graphicsFromHierarchyElementListQueue.Length > 0)
        {
            tempGraphicsFromHierarchyElementListQueue = new GUIHierarchyElement[0];
            {
                graphicsFromHierarchyElementListQueueUpdated = false;
                for (int i = 0, u = graphicsFromHierarchyElementListQueue.Length; i < u; ++i)
                {
                    if (graphicsFromHierarchyElementListQueue[i].IsInitialized()) {
                        // A is initialized now, so this call adds its graphics directly and does
                        // not queue it again.
                        AddGraphicsFromHierarchyElementList(graphicsFromHierarchyElementListTarget, graphicsFromHierarchyElementListQueue[i]);
                        graphicsFromHierarchyElementListQueueUpdated = System.Convert.ToBoolean(1);
                    }
                    else
                    {
                        tempGraphicsFromHierarchyElementListQueue = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), tempGraphicsFromHierarchyElementListQueue, new GUIHierarchyElement[] { graphicsFromHierarchyElementListQueue[i] });
                    }
                }
            }
            // The queue is replaced only when at least one element was handled; otherwise it stays
            // as it was.
            if (graphicsFromHierarchyElementListQueueUpdated)
            {
                graphicsFromHierarchyElementListQueue = tempGraphicsFromHierarchyElementListQueue;
                graphicsFromHierarchyElementListQueueUpdated = System.Convert.ToBoolean(0);
            }
        }
    }
    public virtual void AddGraphicsFromHierarchyElementList(GUIHierarchyGraphic guiHierarchyGraphic, GUIHierarchyElement guiHierarchyElement)
    {
        int i= System.Convert.ToInt32(0);
        GUIHierarchyGraphic hierarchyGraphic = null;
        // An initialized element adds each child in hierarchyElements that carries a
        // GUIHierarchyGraphic to the target and registers that graphic as an exception. Children
        // without the component are skipped.
        if ((guiHierarchyElement.IsInitialized()))
        {
            for (i = 0; (i < System.Convert.ToInt32(guiHierarchyElement.hierarchyElements.Length)); i++)
            {
                hierarchyGraphic = (GUIHierarchyGraphic)guiHierarchyElement.hierarchyElements[i].gameObject.GetComponent(typeof(GUIHierarchyGraphic));
                if ((hierarchyGraphic != null)) {
                    guiHierarchyGraphic.AddHierarchyGraphic(hierarchyGraphic);
                    AddGraphicException(hierarchyGraphic, true);
                }
            }
        }
        else
        {
            // An element that is not initialized is queued until
            // UpdateGraphicsFromHierarchyElementListQueue finds it ready. The target is
            // overwritten, so every queued element goes to the last target passed. Adding the same
            // element twice queues it twice.
            graphicsFromHierarchyElementListTarget = guiHierarchyGraphic;
            graphicsFromHierarchyElementListQueue = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), graphicsFromHierarchyElementListQueue, new GUIHierarchyElement[] { guiHierarchyElement });
        }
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
        // A shown page gets pivot x 1 in left-to-right layout and 0 in right-to-left; a hidden
        // page gets the opposite.
        if (this.shown)
        {
            if (this.manager.isRTL)
            {
                Vector2 shownPivot = this.rectTransform.pivot;
                shownPivot.x = System.Convert.ToSingle(0);
                this.rectTransform.pivot = shownPivot;
            }
            else
            {
                Vector2 shownPivot2 = this.rectTransform.pivot;
                shownPivot2.x = System.Convert.ToSingle(1f);
                this.rectTransform.pivot = shownPivot2;
            }
        }
        else
        {
            if (this.manager.isRTL)
            {
                Vector2 hiddenPivot = this.rectTransform.pivot;
                hiddenPivot.x = System.Convert.ToSingle(1f);
                this.rectTransform.pivot = hiddenPivot;
            }
            else
            {
                Vector2 hiddenPivot2 = this.rectTransform.pivot;
                hiddenPivot2.x = System.Convert.ToSingle(0);
                this.rectTransform.pivot = hiddenPivot2;
            }
        }
        if ((body != null))
        {
            GUIHierarchyImageData imgData = null;
            switch (this.style)
            {
                case PageStyle.Dark:
                    imgData = this.manager.GetImageData("GUI Window Page Dark Footer");
                    break;
                case PageStyle.Light:
                    imgData = this.manager.GetImageData("GUI Window Page Light Footer");
                    break;
            }
            // Recomputes the body padding from the style's footer image and reapplies it to body
            // as a horizontal layout group.
            this.bodyLayoutGroupSettings.padding = new RectOffset(System.Convert.ToInt32(14), System.Convert.ToInt32(0), System.Convert.ToInt32(0), imgData.GetVisualBorder().bottom);
            this.body.SetHorizontalLayoutGroup(this.bodyLayoutGroupSettings);
        }
    }
    public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
    {
        base.ForceUpdateAutoLayout(changeType);
    }
    public override void UpdateLayoutOrientation()
    {
        base.UpdateLayoutOrientation();
    }
    public override void UpdateAnimationStates()
    {
        base.UpdateAnimationStates();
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
    public virtual void ResetScroll()
    {
        {
            // Only acts when both the panel and its scroll bar exist; it sets the bar value to 1,
            // the end of its range.
            if (((bool)this.scrollPanel && (bool)this.scrollPanel.scrollBar))
                this.scrollPanel.scrollBar.scrollBar.value = System.Convert.ToSingle(1);
        }
    }
    public override void SetTitle(string _title)
    {
        base.SetTitle(_title : _title);
    }
    public override void SetTitle(string _title, string _rawTitle)
    {
        base.SetTitle(
            _title : _title,
            _rawTitle : _rawTitle
        );
    }
    public override void OnButtonClick(object[] @params)
    {
        // Expects the event data first and the clicked button second; only the close button is
        // handled.
        UnityEngine.EventSystems.PointerEventData eventData = (UnityEngine.EventSystems.PointerEventData)@params[0];
        GUIHierarchyButton target = (GUIHierarchyButton)@params[1];
        if ((((UnityEngine.Object)target) == ((UnityEngine.Object)closeButton)))
        {
            CloseButtonClick();
        }
    }
    public virtual void CloseButtonClick()
    {
        // The swipe check in UpdateDrag also ends here, so both ways of closing hide the page and
        // report it to k.control.SetPage.
        this.Hide();
        k.control.SetPage(Convert.ToString(this.pageId.ToLower()), Convert.ToBoolean(0));
    }
    public override void ClampPosition(RectTransform itemRectTransform, RectTransform screenRectTransform, bool repulsionOffset)
    {
    }
    public override void OnReady()
    {
        base.OnReady();
    }
    public override void OnLanguageChanged(object[] @params)
    {
        base.OnLanguageChanged(@params: @params);
    }
    public override void OnDrag()
    { }
    public virtual void OnDrag(object[] @params)
    {
        // An empty params array is ignored; otherwise the first entry is cast and passed to the
        // PointerEventData overload.
        if (@params.Length > 0)
        {
            UnityEngine.EventSystems.PointerEventData eventData = (UnityEngine.EventSystems.PointerEventData)@params[0];
            this.OnDrag(eventData: eventData);
        }
    }
    public virtual void OnBeginDrag(object[] @params)
    {
        if (@params.Length > 0)
        {
            UnityEngine.EventSystems.PointerEventData eventData = (UnityEngine.EventSystems.PointerEventData)@params[0];
            this.OnBeginDrag(eventData: eventData);
        }
    }
    public virtual void OnEndDrag(object[] @params)
    {
        if (@params.Length > 0)
        {
            UnityEngine.EventSystems.PointerEventData eventData = (UnityEngine.EventSystems.PointerEventData)@params[0];
            this.OnEndDrag(eventData: eventData);
        }
    }
    public virtual void UpdateDrag()
    {
        dragDelta.x = System.Convert.ToSingle(mouseDragTo.x - mouseDragFrom.x);
        dragDelta.y = System.Convert.ToSingle(mouseDragTo.y - mouseDragFrom.y);
        closeDirection = System.Convert.ToBoolean(0);
        // Example, left-to-right: a drag from (100,200) to (250,220) gives a delta of (150,20)
        // with a positive x, so closeDirection is true. In right-to-left layout x must be
        // negative.
        if (manager.isRTL && ! ((double)dragDelta.x >= 0d))
        {
            closeDirection = System.Convert.ToBoolean(1);
        }
        if (!manager.isRTL && ! ((double)dragDelta.x <= 0d))
        {
            closeDirection = System.Convert.ToBoolean(1);
        }
        // The horizontal movement must exceed twice the vertical one: 150 > 2 × 20 = 40 passes.
        if (!(Mathf.Abs(dragDelta.x) <= Mathf.Abs(dragDelta.y)) && closeDirection && ! (Mathf.Abs(dragDelta.x) <= Mathf.Abs(dragDelta.y) * 2))
        {
            // It must also exceed 30% of the page width: on a 300 px page, 150 > 90 closes the
            // page.
            if (  ! (Mathf.Abs(dragDelta.x) <= rectTransform.rect.width * 0.3f))
            {
                // The points are cleared before closing because they stay set between frames and
                // this check runs every Update; clearing them keeps the same swipe from closing
                // the page again.
                mouseDragFrom = Vector2.zero;
                mouseDragTo = Vector2.zero;
                this.CloseButtonClick();
            }
        }
    }
    public override void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // mouseDragTo is updated only while the manager reports the left mouse button down; the
        // debug line records the point.
        if (eventData != null && manager.LeftMouseButtonDown()) {
            mouseDragTo = eventData.position;
            this.SetDebugLinePosition(position : eventData.position, type : GUIHierarchyElementDebugLineType.To);
        }
    }
    public virtual void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (eventData != null)
        {
            // Sets the start point and restarts the debug line; mouseDragTo keeps its previous
            // value until the next OnDrag or OnEndDrag.
            mouseDragFrom = eventData.position;
            this.ClearDebugLinePositions();
            this.AddDebugLinePosition(position : eventData.position, type : GUIHierarchyElementDebugLineType.From);
        }
    }
    public virtual void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (eventData != null) {
            // Records the final point, which UpdateDrag evaluates on the next Update.
            mouseDragTo = eventData.position;
            this.AddDebugLinePosition(position : eventData.position, type : GUIHierarchyElementDebugLineType.To);
        }
    }
    public override void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Forwarded only after SetLayoutDefault has set layoutDefault; before that, pointer enter
        // and exit are ignored.
        if ((layoutDefault != null)) {
            layoutDefault.RegisterPointerEnter(this, eventData);
        }
    }
    public override void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if ((layoutDefault != null)) {
            layoutDefault.RegisterPointerExit(this, eventData);
        }
    }
    /// <summary>
    /// Does nothing here; it is virtual, so a subclass can override it.
    /// </summary>
    public virtual void OnHierarchyElementClick(GUIHierarchyElement hierarchyElement, UnityEngine.EventSystems.PointerEventData eventData)
    {
    }
}
