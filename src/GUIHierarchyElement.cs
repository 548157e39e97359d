/*
 * Drives a Unity UI element's layout, ordering, visibility, legacy animation and queued actions
 * from its own Update loop. The owning GUIHierarchyManager supplies skin size, right-to-left mode
 * and timing, and initialization is gated through its queue. Stored base settings are rescaled by
 * skin size and mirrored for right-to-left whenever layout is refreshed, either from one-shot
 * flags or on request. Show and Hide style actions run one at a time through SendMessage, and each
 * waits for its animation clip to end before the next one starts. Concealment fades the element
 * out through a CanvasGroup and freezes the animation states until the element is revealed.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Debug = UnityEngine.Debug;

[Serializable]
public class GUIHierarchyElement : MonoBehaviour
{
    /// <summary>
    /// When true, UpdateAutoLayout leaves the RectTransform's geometry alone instead of rewriting
    /// it from rectTransformData.
    /// </summary>
    public bool dynamicRectTransform = false;
    
    /// <summary>
    /// Gates both AddFrameDebugger methods; when true they also need the manager to be set.
    /// </summary>
    public bool updateFrameDebugger = false;
    
    public RectTransform rectTransform = null;
    
    /// <summary>
    /// Alignment, pivot alignment and size description that SetRectTransform turns into
    /// RectTransform values; UpdateRectTransformData rewrites its derived fields in place on every
    /// apply.
    /// </summary>
    public GUIHierarchyElementRectTransformData rectTransformData = null;
    
    /// <summary>
    /// This flag and the three below it, plus forceUpdateAutoLayout, are one-shot requests: Update
    /// runs the matching refresh at most once per frame and then clears the flag.
    /// </summary>
    public bool updateHorizontalLayoutGroup = false;
    
    public bool updateVerticalLayoutGroup = false;
    
    public bool updateLayoutElement = false;
    
    public bool updateAutoLayout = false;
    
    public bool forceUpdateAutoLayout = false;
    
    /// <summary>
    /// Set at the end of Initialize; once true, InitializationRequirementsMet returns false and the
    /// initialization path in Update stops.
    /// </summary>
    public bool initialized = false;
    
    /// <summary>
    /// Source of skinSize, isRTL, desiredSkinSize, scale factor, canvas and animation delta time;
    /// the layout methods fall back to skin size 1 and left-to-right when it is null, while
    /// GetWorldRect, GetLocalPosition, UpdateAnimationTime and the debug layout position require
    /// it.
    /// </summary>
    protected GUIHierarchyManager manager = null;
    
    protected VerticalLayoutGroup verticalLayoutGroup = null;
    
    public HorizontalLayoutGroup horizontalLayoutGroup = null;
    
    public LayoutElement layoutElement = null;
    
    public CanvasGroup canvasGroup = null;
    
    /// <summary>
    /// The three base settings objects below keep the unscaled values given to the Set methods;
    /// each Update method rebuilds the live component values from them, so repeated refreshes with
    /// a changed skin size never compound.
    /// </summary>
    protected GUIHierarchyElementLayoutGroupSettings baseVerticalLayoutGroupSettings = null;
    
    protected GUIHierarchyElementLayoutGroupSettings baseHorizontalLayoutGroupSettings = null;
    
    protected GUIHierarchyElementLayoutElementSettings baseLayoutElementSettings = null;
    
    /// <summary>
    /// Groups whose elements UpdateLayoutOrientation places in sibling order; Awake empties it, so
    /// orders must be added after Awake runs.
    /// </summary>
    protected GUIHierarchyElementRectTransformOrder[] rectTransformOrder = new GUIHierarchyElementRectTransformOrder[0];
    
    /// <summary>
    /// Child elements that ForceUpdateAutoLayout recurses into; Initialize empties it.
    /// </summary>
    public GUIHierarchyElement[] hierarchyElements = new GUIHierarchyElement[0];
    
    protected EventTrigger eventTrigger = null;
    
    /// <summary>
    /// Set through SetUpdateAutoLayout and SetForceUpdateAutoLayout and consumed by
    /// UpdatePendingActions near the end of Update, after the countdowns have been stepped.
    /// </summary>
    protected bool pendingUpdateAutoLayout = false;
    
    protected bool pendingForceUpdateAutoLayout = false;
    
    /// <summary>
    /// True once the manager has accepted this element into its initialization queue; it is never
    /// set when no manager is assigned.
    /// </summary>
    protected bool inInitializationQueue = false;
    
    /// <summary>
    /// Set from outside through SetReadyToInitialize; InitializationAllowed only returns it once
    /// the element is queued.
    /// </summary>
    protected bool readyToInitialize = false;
    
    public bool testMode = false;
    
    /// <summary>
    /// True between ConcealHierarchy and RevealHierarchy; while true the action queue is paused and
    /// any animation that gets played is frozen.
    /// </summary>
    protected bool isConcealed = false;
    
    public GUIHierarchyElementLayoutGroupSettings layoutGroupSettings = null;
    
    public GUIHierarchyElementLayoutElementSettings layoutElementSettings = null;
    
    public ContentSizeFitter contentSizeFitter = null;
    
    /// <summary>
    /// Scratch buffer for GetWorldCorners, filled as bottom-left, top-left, top-right,
    /// bottom-right; GetRect, SetElementPosition and GetLocalPosition reuse it, and GetWorldRect
    /// fills the inspected element's own buffer.
    /// </summary>
    public Vector3[] worldCorners = new Vector3[4];
    
    /// <summary>
    /// Each entry pairs an alpha and a beta clip; clip lookups scan this array in order and stop at
    /// the first match.
    /// </summary>
    protected GUIHierarchyElementAnimationStateData[] animationStateDatas = new GUIHierarchyElementAnimationStateData[0];
    
    protected bool animationStateDataInitialized = false;
    
    public GUIHierarchyElementAnimationStateData currentAnimationStateData = null;
    
    /// <summary>
    /// Snapshots of animation states taken by FreezeAnimationStates and restored by
    /// ThawAnimationStates; empty whenever the states are not frozen.
    /// </summary>
    public GUIHierarchyElementAnimationStateVariableStruct[] animationStateVariables = new GUIHierarchyElementAnimationStateVariableStruct[0];
    
    /// <summary>
    /// Actions are appended and stepped strictly in order by UpdateActionQueue; entries are only
    /// removed all at once, by ClearEndedActions.
    /// </summary>
    public GUIHierarchyElementActionData[] actionQueue = new GUIHierarchyElementActionData[0];
    
    /// <summary>
    /// Counts Update calls down to RevealHierarchy; -1 means no reveal is pending.
    /// </summary>
    protected int revealCountdown = -1;
    
    protected int revealCountdownFrom = 10;
    
    protected GUIHierarchyElementDebugLineData[] debugLines = new GUIHierarchyElementDebugLineData[0];
    
    protected Animation animationComponent = null;
    
    /// <summary>
    /// Distinct names of every clip played; freezing, progress updates and AllAnimationEnded
    /// iterate over this list.
    /// </summary>
    protected string[] animationStateNames = new string[0];
    
    protected AnimationState tempAnimationState = null;
    
    /// <summary>
    /// Parent that UpdateAutoLayout attaches the element to before laying it out; visualParent
    /// below is attached two Update calls later by LateUpdateAutoLayout.
    /// </summary>
    public RectTransform defaultParent = null;
    
    public RectTransform visualParent = null;
    
    /// <summary>
    /// Stepped in Update by decrementing first and then testing for zero, so a start value of 2
    /// fires on the second Update after it is set.
    /// </summary>
    protected int lateUpdateAutoLayoutCountdown = -1;
    
    protected int lateUpdateAutoLayoutCountdownStart = 2;
    
    protected int lateInitializeHierarchyCountdown = -1;
    
    protected int lateInitializeHierarchyCountdownStart = 2;
    
    /// <summary>
    /// Scratch copies of the manager's skin size and RTL flag that each layout method resets at its
    /// start before reading the manager.
    /// </summary>
    protected float usedSkinSize = 1;
    
    protected bool usedRTL = false;
    
    /// <summary>
    /// Once siblingIndexSet is true, Update moves the transform back to siblingIndex whenever
    /// anything else changes its position among its siblings.
    /// </summary>
    protected int siblingIndex = 0;
    
    protected bool siblingIndexSet = false;
    
    protected Vector2 relativePosition;
    
    protected Rect worldRect;
    
    protected RectTransform rectTransformParent;
    
    /// <summary>
    /// While true, new playback speeds are stored in the snapshots instead of the live animation
    /// states, and UpdateAnimationTime stops advancing the clip.
    /// </summary>
    protected bool animationStatesFreezed = false;
    
    /// <summary>
    /// Function names queued since the last UpdateActionQueue call; CreateQueuedAction uses it to
    /// drop a duplicate request made within the same frame.
    /// </summary>
    protected string[] addedActionNames = new string[0];
    
    protected int thawAnimationStatesCountdown = -1;
    
    /// <summary>
    /// Rect whose width and height fractional LayoutElement sizes are measured against;
    /// UpdateLayoutElement falls back to the parent RectTransform when none is set.
    /// </summary>
    protected RectTransform relativeRectTransformReference = null;
    
    /// <summary>
    /// Both flags only matter in right-to-left mode, where they decide whether horizontal pivots
    /// and anchors are flipped to the opposite edge.
    /// </summary>
    private bool useRTLPivot = true;
    
    private bool useRTLAnchor = true;
    
    /// <summary>
    /// Reused buffers for GetRect, so a call allocates no new Rect.
    /// </summary>
    protected Rect rect = new Rect(0,0,0,0);
    
    protected Rect returnRect = new Rect(0,0,0,0);
    
    /// <summary>
    /// Looks up the RectTransform only when none was assigned, and empties the order list before
    /// any other code can add to it.
    /// </summary>
    public virtual void Awake()
    {
        if(!rectTransform){
            rectTransform = (gameObject.GetComponent(typeof(RectTransform)) as RectTransform);
        }
        rectTransformOrder = new GUIHierarchyElementRectTransformOrder[0];
    }
    
    public virtual void AddRectTransformOrder( GUIHierarchyElementRectTransformOrder newRectTransformOrder )
    {
        // Appends by building a new, longer array; duplicates are kept, and each one is processed
        // again by UpdateLayoutOrientation.
        rectTransformOrder = (GUIHierarchyElementRectTransformOrder[])RuntimeServices.AddArrays(typeof(GUIHierarchyElementRectTransformOrder), rectTransformOrder, new GUIHierarchyElementRectTransformOrder[]{newRectTransformOrder});
    }
    
    /// <summary>
    /// SetupAutoLayout is an empty hook that subclasses can override to prepare components before
    /// the first full layout pass and orientation pass.
    /// </summary>
    public virtual void Start()
    {
        SetupAutoLayout();
        UpdateAutoLayout();
        UpdateLayoutOrientation();
    }
    
    public virtual void SetUpdateAutoLayout( bool _updateAutoLayout )
    {
        if(testMode){
            Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gameObject.name, " - SetUpdateAutoLayout("), _updateAutoLayout), ")"));
        }
        // Deferred rather than run right away, so several requests in one frame lead to a single
        // UpdateAutoLayout call in UpdatePendingActions.
        pendingUpdateAutoLayout = _updateAutoLayout;
    }
    
    public virtual void SetForceUpdateAutoLayout( bool _forceUpdateAutoLayout )
    {
        pendingForceUpdateAutoLayout = _forceUpdateAutoLayout;
    }
    
    /// <summary>
    /// Runs once per frame while the component is enabled; ConcealHierarchy with doDisable stops
    /// all of it, including countdowns and the action queue, until Show or RevealHierarchy enables
    /// it again.
    /// </summary>
    public virtual void Update()
    {
        // The one-shot flags are handled before initialization, so a refresh requested in the same
        // frame uses the pre-initialization hierarchyElements list.
        if(updateHorizontalLayoutGroup){
            UpdateHorizontalLayoutGroup();
            updateHorizontalLayoutGroup = false;
        }
        
        if(updateVerticalLayoutGroup){
            UpdateVerticalLayoutGroup();
            updateVerticalLayoutGroup = false;
        }
        
        if(updateLayoutElement){
            UpdateLayoutElement();
            updateLayoutElement = false;
        }
        
        if(updateAutoLayout){
            UpdateAutoLayout();
            updateAutoLayout = false;
        }
        
        if(forceUpdateAutoLayout){
            ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType.None);
            forceUpdateAutoLayout = false;
        }
        
        // The first check usually only enqueues the element with the manager; Initialize runs in a
        // later frame, once the element is both queued and marked ready.
        if(ReadyToInitialize()){
            Initialize();
        }
        
        // Tested before decrementing: Show sets 10, which is then seen as 10, 9, down to 0, so the
        // reveal happens on the eleventh Update call and the counter ends at -1.
        if(revealCountdown > -1){
            if(revealCountdown == 0){
                RevealHierarchy();
            }
            revealCountdown -= 1;
        }
        
        if(animationComponent != null){
            UpdateAnimationStates();
        }
        
        UpdateActionQueue();
        
        // UpdateAutoLayout sets this countdown to 2; if that happened earlier in this same Update
        // it already drops to 1 here, so LateUpdateAutoLayout runs on the next frame.
        if(lateUpdateAutoLayoutCountdown > -1){
            lateUpdateAutoLayoutCountdown -= 1;
            if(lateUpdateAutoLayoutCountdown == 0){
                LateUpdateAutoLayout();
            }
        }
        
        if(lateInitializeHierarchyCountdown > -1){
            lateInitializeHierarchyCountdown -= 1;
            if(lateInitializeHierarchyCountdown == 0){
                LateInitializeHierarchy();
            }
        }
        
        // Pending requests are handled after the countdown step, so a layout started here restarts
        // the countdown at 2 and the reparent to visualParent comes two frames later.
        UpdatePendingActions();
        CheckRectTransform();
        
        // With timeScale at zero the legacy Animation component stops advancing, so the clip time
        // is pushed forward by hand using the manager's own delta time.
        if(Time.timeScale == 0){
            UpdateAnimationTime();
        }
        
        // Re-asserts the recorded sibling index whenever something else has moved this transform
        // among its siblings.
        if(siblingIndexSet && rectTransform.GetSiblingIndex() != siblingIndex){
            if(testMode){
                var str = String.Empty;
                var pTransform = transform;
                for( var i = 0; i < 10; i += 1 ){
                    if(pTransform != null){
                        str = RuntimeServices.op_Addition(RuntimeServices.op_Addition(pTransform.name, "/"), str);
                        pTransform = pTransform.parent;
                    } else {
                        break;
                    }
                }
            }
            // Runs every frame the indices differ, so the recorded index always wins over external
            // reordering.
            rectTransform.SetSiblingIndex(siblingIndex);
        }
        
        // Unlike the layout countdowns, this one fires when it reads zero before decrementing, and
        // ThawAnimationStates itself resets it to -1.
        if(thawAnimationStatesCountdown > -1){
            if(thawAnimationStatesCountdown == 0){
                ThawAnimationStates();
            }
            thawAnimationStatesCountdown -= 1;
        }
    }
    
    public virtual void UpdateAnimationTime()
    {
        // Only the clip assigned as the Animation's default clip is advanced, and nothing moves
        // while the states are frozen.
        if(gameObject.GetComponent<Animation>() != null && (gameObject.GetComponent<Animation>().clip != null && !animationStatesFreezed)){
            // Scales the step by the state's speed: a delta of 0.02 at speed 2 adds 0.04 seconds
            // to the clip time.
            gameObject.GetComponent<Animation>()[gameObject.GetComponent<Animation>().clip.name].time += manager.GetAnimationDeltaTime() * gameObject.GetComponent<Animation>()[gameObject.GetComponent<Animation>().clip.name].speed;
        }
    }
    
    public virtual void CheckRectTransform()
    {
    }
    
    /// <summary>
    /// Both requests may run in the same frame; the forced one runs UpdateAutoLayout again and then
    /// walks the children.
    /// </summary>
    public virtual void UpdatePendingActions()
    {
        if(pendingUpdateAutoLayout){
            UpdateAutoLayout();
            pendingUpdateAutoLayout = false;
        }
        
        if(pendingForceUpdateAutoLayout){
            ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType.None);
            pendingForceUpdateAutoLayout = false;
        }
    }
    
    public virtual void ConcealHierarchy()
    {
        ConcealHierarchy(true);
    }
    
    /// <summary>
    /// Reuses an existing CanvasGroup or adds one, then hides the element and blocks input without
    /// deactivating the GameObject, so layout and hierarchy stay intact.
    /// </summary>
    public virtual void ConcealHierarchy( bool doDisable )
    {
        if(doDisable){
            // Disabling the component stops its Update, so countdowns, queued actions and
            // animation bookkeeping pause until it is enabled again.
            enabled = false;
        }
        
        isConcealed = true;
        canvasGroup = (gameObject.GetComponent(typeof(CanvasGroup)) as CanvasGroup);
        
        if(canvasGroup == null){
            canvasGroup = (gameObject.AddComponent(typeof(CanvasGroup)) as CanvasGroup);
        }
        
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
        canvasGroup.alpha = 0;
    }
    
    /// <summary>
    /// Only restores the CanvasGroup if one exists; an element that was never concealed just
    /// becomes enabled and unconcealed.
    /// </summary>
    public virtual void RevealHierarchy()
    {
        enabled = true;
        isConcealed = false;
        
        if(canvasGroup == null){
            canvasGroup = (gameObject.GetComponent(typeof(CanvasGroup)) as CanvasGroup);
        }
        
        if(canvasGroup != null){
            canvasGroup.blocksRaycasts = true;
            canvasGroup.interactable = true;
            canvasGroup.alpha = 1.0f;
        }
    }
    
    /// <summary>
    /// Does nothing unless concealed; enabling the component lets Update run the countdown down to
    /// RevealHierarchy.
    /// </summary>
    public virtual void Show()
    {
        if(isConcealed){
            revealCountdown = revealCountdownFrom;
            enabled = true;
        }
    }
    
    public virtual void SetDynamicRectTransform( bool _dynamicRectTransform )
    {
        dynamicRectTransform = _dynamicRectTransform;
    }
    
    public virtual void SetReadyToInitialize( bool _readyToInitialize )
    {
        readyToInitialize = _readyToInitialize;
    }
    
    /// <summary>
    /// Without a manager nothing is queued and inInitializationQueue stays false, so
    /// InitializationAllowed tries again on every Update.
    /// </summary>
    public virtual void AddToInitializationQueue()
    {
        if(manager){
            manager.AddToInitializationQueue(this);
            inInitializationQueue = true;
        }
    }
    
    /// <summary>
    /// The first block only writes a log line for one specific element name; it has no effect on
    /// the list.
    /// </summary>
    public virtual void AddHierarchyElement( GUIHierarchyElement element )
    {
        if(element != null){
            if(element.name == "quizWrapper"){
                Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gameObject.name, " - AddHierarchyElement( "), element.name), String.Empty));
            }
        }
        // Unity's object truthiness skips null and destroyed elements; duplicates are appended
        // again and get refreshed twice by ForceUpdateAutoLayout.
        if(element){
            hierarchyElements = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), hierarchyElements, new GUIHierarchyElement[]{element});
        }
    }
    
    /// <summary>
    /// Returns true only for an uninitialized element that is already queued and marked ready; the
    /// first qualifying call enqueues it and returns false.
    /// </summary>
    public virtual bool InitializationAllowed()
    {
        if(InitializationRequirementsMet()){
            if(inInitializationQueue){
                return readyToInitialize;
            } else {
                AddToInitializationQueue();
                return false;
            }
        }
        return false;
    }
    
    public virtual bool InitializationRequirementsMet()
    {
        return !initialized;
    }
    
    /// <summary>
    /// Requirements are checked again after InitializationAllowed, so a subclass override of
    /// InitializationRequirementsMet is honoured on both sides of the queue check.
    /// </summary>
    public virtual bool ReadyToInitialize()
    {
        bool ret = InitializationAllowed();
        if(ret){
            ret = InitializationRequirementsMet();
        }
        return ret;
    }
    
    /// <summary>
    /// Base version only records that the hook ran; UpdateCurrentAnimationState calls it when no
    /// state data exists.
    /// </summary>
    public virtual void InitializeAnimationStateData()
    {
        if(!animationStateDataInitialized){
            animationStateDataInitialized = true;
        }
    }
    
    /// <summary>
    /// InitializeHierarchy schedules LateInitializeHierarchy two Updates later; the orientation
    /// pass is repeated here only when k.data is present and k.data.IsRightToLeft() returns true.
    /// </summary>
    public virtual void Initialize()
    {
        InitializeHierarchy();
        if(k.data != null && k.data.IsRightToLeft()){
            UpdateLayoutOrientation();
        }
        // Clearing the children means later ForceUpdateAutoLayout calls on this element no longer
        // reach them.
        hierarchyElements = new GUIHierarchyElement[0];
        initialized = true;
    }
    
    public virtual void InitializeHierarchy()
    {
        lateInitializeHierarchyCountdown = lateInitializeHierarchyCountdownStart;
    }
    
    public virtual void LateInitializeHierarchy()
    {
    }
    
    public virtual void UpdateSprite()
    {
    }
    
    /// <summary>
    /// Stores the manager first and then calls the parameterless hook, so overrides of SetManager()
    /// can already use it.
    /// </summary>
    public virtual void SetManager( GUIHierarchyManager _manager )
    {
        manager = _manager;
        SetManager();
    }
    
    public virtual void SetManager()
    {
    }
    
    public virtual bool IsInitialized()
    {
        return initialized;
    }
    
    public virtual bool InTestMode()
    {
        return testMode;
    }
    
    public virtual bool IsChildOf( GUIHierarchyElement childElement, GUIHierarchyElement parentElement )
    {
        return IsChildOf(childElement, parentElement, false);
    }
    
    /// <summary>
    /// Walks up the transform parents from the child, or from the child itself when includeSelf is
    /// set, comparing GameObjects; a null on either side gives false, and so does an element tested
    /// against itself unless includeSelf is true.
    /// </summary>
    public virtual bool IsChildOf( GUIHierarchyElement childElement, GUIHierarchyElement parentElement, bool includeSelf )
    {
        if(childElement != null && parentElement != null){
            Transform t = null;
            if (includeSelf) {
                t = childElement.transform;
            } else {
                t = childElement.transform.parent;
            }
            for(; t != null; t = t.parent){
                if(t.gameObject == parentElement.gameObject){
                    return true;
                }
            }
        }
        return false;
    }
    
    public virtual void SetTestMode( bool _testMode )
    {
        testMode = _testMode;
    }
    
    public virtual void SetDefaultParent( RectTransform _defaultParent )
    {
        defaultParent = _defaultParent;
    }
    
    public virtual void SetVisualParent( RectTransform _visualParent )
    {
        visualParent = _visualParent;
    }
    
    public virtual int GetSiblingIndex()
    {
        return siblingIndex;
    }
    
    /// <summary>
    /// Records the index so Update can keep re-applying it, then applies it at once if a
    /// RectTransform can be found.
    /// </summary>
    public virtual void SetSiblingIndex( int index )
    {
        if(testMode){
            Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gameObject.name, " - SetSiblingIndex("), index), ") "), String.Empty));
        }
        siblingIndexSet = true;
        siblingIndex = index;
        if(!rectTransform){
            rectTransform = (gameObject.GetComponent(typeof(RectTransform)) as RectTransform);
        }
        
        if(rectTransform){
            rectTransform.SetSiblingIndex(index);
        }
    }
    
    public virtual GUIHierarchyManager GetManager()
    {
        return manager;
    }
    
    public virtual void SetupAutoLayout()
    {
    }
    
    /// <summary>
    /// Order matters: reparent to defaultParent, write the rect geometry, rebuild the layout
    /// components from their base settings, reorder children for the current direction, then
    /// schedule the move to visualParent.
    /// </summary>
    public virtual void UpdateAutoLayout()
    {
        if(defaultParent != null){
            SetParent(defaultParent);
        }
        if(!dynamicRectTransform){
            SetRectTransform();
        }
        UpdateHorizontalLayoutGroup();
        UpdateVerticalLayoutGroup();
        UpdateLayoutElement();
        UpdateLayoutOrientation();
        // Two Updates later LateUpdateAutoLayout attaches the element to visualParent, so layout
        // runs under defaultParent first.
        lateUpdateAutoLayoutCountdown = lateUpdateAutoLayoutCountdownStart;
    }
    
    public virtual void LateUpdateAutoLayout()
    {
        if(visualParent != null){
            SetParent(visualParent);
        }
    }
    
    /// <summary>
    /// Depth-first: this element is refreshed before each child, which recurses through its own
    /// hierarchyElements with the same changeType.
    /// </summary>
    public virtual void ForceUpdateAutoLayout( GUIHierarchyLayoutChangeType changeType )
    {
        UpdateAutoLayout();
        
        for( var i = 0; i < hierarchyElements.Length; i += 1 ){
            if(hierarchyElements[i]){
                hierarchyElements[i].ForceUpdateAutoLayout(changeType);
            }
        }
    }
    
    /// <summary>
    /// For left-to-right, element j of a group gets sibling index j; for right-to-left the order is
    /// reversed, so a group of 3 receives 2, 1 and 0.
    /// </summary>
    public virtual void UpdateLayoutOrientation()
    {
        if(testMode){
            Debug.Log("UpdateLayoutOrientation()");
        }
        usedRTL = false;
        if(manager != null){
            usedRTL = manager.isRTL;
        }
        for( var i = 0; i < rectTransformOrder.Length; i += 1 ){
            for( var j = 0; j < rectTransformOrder[i].elements.Length; j += 1 ){
                if(rectTransformOrder[i].elements[j] != null){
                    if(rectTransformOrder[i].elements[j].rectTransform != null){
                        if(usedRTL){
                            rectTransformOrder[i].elements[j].SetSiblingIndex(rectTransformOrder[i].elements.Length - 1 - j);
                            if(testMode){
                                Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gameObject.name, " - rectTransformOrder[i].elements[j].SetSiblingIndex(rectTransformOrder[i].elements.Length - 1 - j); "), String.Empty));
                            }
                        } else {
                            rectTransformOrder[i].elements[j].SetSiblingIndex(j);
                        }
                    }
                    // Recurses even when the element has no RectTransform, so nested groups are
                    // still reordered.
                    rectTransformOrder[i].elements[j].UpdateLayoutOrientation();
                }
            }
        }
    }
    
    /// <summary>
    /// Reuses a VerticalLayoutGroup already on the GameObject before adding a new one, so repeated
    /// calls never stack components.
    /// </summary>
    public virtual void AddVerticalLayoutGroup()
    {
        if(verticalLayoutGroup == null){
            verticalLayoutGroup = (gameObject.GetComponent(typeof(VerticalLayoutGroup)) as VerticalLayoutGroup);
            if(verticalLayoutGroup == null){
                verticalLayoutGroup = (gameObject.AddComponent(typeof(VerticalLayoutGroup)) as VerticalLayoutGroup);
            }
        }
    }
    
    public virtual void AddHorizontalLayoutGroup()
    {
        if(horizontalLayoutGroup == null){
            horizontalLayoutGroup = (gameObject.GetComponent(typeof(HorizontalLayoutGroup)) as HorizontalLayoutGroup);
            if(horizontalLayoutGroup == null){
                horizontalLayoutGroup = (gameObject.AddComponent(typeof(HorizontalLayoutGroup)) as HorizontalLayoutGroup);
            }
        }
    }
    
    public virtual void AddLayoutElement()
    {
        if(!layoutElement){
            layoutElement = (gameObject.GetComponent(typeof(LayoutElement)) as LayoutElement);
            if(!layoutElement){
                layoutElement = (gameObject.AddComponent(typeof(LayoutElement)) as LayoutElement);
            }
        }
    }
    
    /// <summary>
    /// Copies every field of the given settings into a fresh base object, so the caller's object is
    /// not the one stored, and then applies the result at once.
    /// </summary>
    public virtual void SetVerticalLayoutGroup( GUIHierarchyElementLayoutGroupSettings layoutGroupSettings )
    {
        if(testMode){
            Debug.Log(RuntimeServices.op_Addition(gameObject.name, " - SetVerticalLayoutGroup"));
        }
        AddVerticalLayoutGroup();
        if(verticalLayoutGroup){
            baseVerticalLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
            baseVerticalLayoutGroupSettings.spacing = 0;
            baseVerticalLayoutGroupSettings.padding = new RectOffset(0, 0, 0, 0);
            baseVerticalLayoutGroupSettings.fixPadding = new RectOffset(0, 0, 0, 0);
            baseVerticalLayoutGroupSettings.SetPaddingRTL(new RectOffset(0, 0, 0, 0));
            baseVerticalLayoutGroupSettings.padding = layoutGroupSettings.padding;
            baseVerticalLayoutGroupSettings.spacing = layoutGroupSettings.spacing;
            baseVerticalLayoutGroupSettings.fixPadding = layoutGroupSettings.fixPadding;
            baseVerticalLayoutGroupSettings.paddingMirror = layoutGroupSettings.paddingMirror;
            baseVerticalLayoutGroupSettings.SetPaddingRTL(layoutGroupSettings.GetPaddingRTL());
            baseVerticalLayoutGroupSettings.childAlignment = layoutGroupSettings.childAlignment;
            baseVerticalLayoutGroupSettings.childAlignmentMirror = layoutGroupSettings.childAlignmentMirror;
            baseVerticalLayoutGroupSettings.childForceExpandWidth = layoutGroupSettings.childForceExpandWidth;
            baseVerticalLayoutGroupSettings.childForceExpandHeight = layoutGroupSettings.childForceExpandHeight;
            UpdateVerticalLayoutGroup();
        }
    }
    
    /// <summary>
    /// Rebuilds live padding from the base settings: RTL mode takes the RTL padding and the RTL
    /// child alignment, otherwise the normal padding and alignment are used.
    /// </summary>
    public virtual void UpdateVerticalLayoutGroup()
    {
        usedSkinSize = 1;
        usedRTL = false;
        if(manager != null){
            usedSkinSize = manager.skinSize;
            usedRTL = manager.isRTL;
        }
        if(verticalLayoutGroup != null){
            if(usedRTL){
                // Each side is truncated to int after scaling: 10 at skin size 1.25 gives 12.
                verticalLayoutGroup.padding.left = (int)(baseVerticalLayoutGroupSettings.GetPaddingRTL().left * usedSkinSize);
                verticalLayoutGroup.padding.right = (int)(baseVerticalLayoutGroupSettings.GetPaddingRTL().right * usedSkinSize);
                verticalLayoutGroup.padding.top = (int)(baseVerticalLayoutGroupSettings.GetPaddingRTL().top * usedSkinSize);
                verticalLayoutGroup.padding.bottom = (int)(baseVerticalLayoutGroupSettings.GetPaddingRTL().bottom * usedSkinSize);
                verticalLayoutGroup.childAlignment = baseVerticalLayoutGroupSettings.GetChildAlignmentRTL(this);
            } else {
                if(baseVerticalLayoutGroupSettings.padding != null){
                    verticalLayoutGroup.padding.left = (int)(baseVerticalLayoutGroupSettings.padding.left * usedSkinSize);
                    verticalLayoutGroup.padding.right = (int)(baseVerticalLayoutGroupSettings.padding.right * usedSkinSize);
                    verticalLayoutGroup.padding.top = (int)(baseVerticalLayoutGroupSettings.padding.top * usedSkinSize);
                    verticalLayoutGroup.padding.bottom = (int)(baseVerticalLayoutGroupSettings.padding.bottom * usedSkinSize);
                }
                verticalLayoutGroup.childAlignment = baseVerticalLayoutGroupSettings.childAlignment;
            }
            // The vertical group adds fixPadding without scaling, so padding 10 and fixPadding 4
            // at skin size 1.5 give 15 + 4 = 19.
            if(baseVerticalLayoutGroupSettings.fixPadding != null){
                verticalLayoutGroup.padding.left = verticalLayoutGroup.padding.left + baseVerticalLayoutGroupSettings.fixPadding.left;
                verticalLayoutGroup.padding.right = verticalLayoutGroup.padding.right + baseVerticalLayoutGroupSettings.fixPadding.right;
                verticalLayoutGroup.padding.top = verticalLayoutGroup.padding.top + baseVerticalLayoutGroupSettings.fixPadding.top;
                verticalLayoutGroup.padding.bottom = verticalLayoutGroup.padding.bottom + baseVerticalLayoutGroupSettings.fixPadding.bottom;
            }
            verticalLayoutGroup.childForceExpandWidth = baseVerticalLayoutGroupSettings.childForceExpandWidth;
            verticalLayoutGroup.childForceExpandHeight = baseVerticalLayoutGroupSettings.childForceExpandHeight;
            verticalLayoutGroup.spacing = baseVerticalLayoutGroupSettings.spacing;
        }
    }
    
    /// <summary>
    /// The log also fires when the settings object itself is in test mode; otherwise this mirrors
    /// SetVerticalLayoutGroup for the horizontal group.
    /// </summary>
    public virtual void SetHorizontalLayoutGroup( GUIHierarchyElementLayoutGroupSettings layoutGroupSettings )
    {
        if(testMode || layoutGroupSettings.testMode){
            Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gameObject.name, " - SetHorizontalLayoutGroup p("), layoutGroupSettings.padding.left), ", "), layoutGroupSettings.padding.right), ", "), layoutGroupSettings.padding.top), ", "), layoutGroupSettings.padding.bottom), ") "));
        }
        AddHorizontalLayoutGroup();
        if(horizontalLayoutGroup){
            baseHorizontalLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
            baseHorizontalLayoutGroupSettings.spacing = 0;
            baseHorizontalLayoutGroupSettings.padding = new RectOffset(0, 0, 0, 0);
            baseHorizontalLayoutGroupSettings.fixPadding = new RectOffset(0, 0, 0, 0);
            baseHorizontalLayoutGroupSettings.SetPaddingRTL(new RectOffset(0, 0, 0, 0));
            baseHorizontalLayoutGroupSettings.padding = layoutGroupSettings.padding;
            baseHorizontalLayoutGroupSettings.spacing = layoutGroupSettings.spacing;
            baseHorizontalLayoutGroupSettings.paddingMirror = layoutGroupSettings.paddingMirror;
            baseHorizontalLayoutGroupSettings.fixPadding = layoutGroupSettings.fixPadding;
            baseHorizontalLayoutGroupSettings.SetPaddingRTL(layoutGroupSettings.GetPaddingRTL());
            baseHorizontalLayoutGroupSettings.childAlignment = layoutGroupSettings.childAlignment;
            baseHorizontalLayoutGroupSettings.childAlignmentMirror = layoutGroupSettings.childAlignmentMirror;
            baseHorizontalLayoutGroupSettings.childForceExpandWidth = layoutGroupSettings.childForceExpandWidth;
            baseHorizontalLayoutGroupSettings.childForceExpandHeight = layoutGroupSettings.childForceExpandHeight;
            UpdateHorizontalLayoutGroup();
        }
    }
    
    /// <summary>
    /// Same rebuild as UpdateVerticalLayoutGroup except for how fixPadding is handled.
    /// </summary>
    public virtual void UpdateHorizontalLayoutGroup()
    {
        usedSkinSize = 1;
        usedRTL = false;
        if(manager != null){
            usedSkinSize = manager.skinSize;
            usedRTL = manager.isRTL;
        }
        if(horizontalLayoutGroup != null){
            if(usedRTL){
                horizontalLayoutGroup.padding.left = (int)(baseHorizontalLayoutGroupSettings.GetPaddingRTL().left * usedSkinSize);
                horizontalLayoutGroup.padding.right = (int)(baseHorizontalLayoutGroupSettings.GetPaddingRTL().right * usedSkinSize);
                horizontalLayoutGroup.padding.top = (int)(baseHorizontalLayoutGroupSettings.GetPaddingRTL().top * usedSkinSize);
                horizontalLayoutGroup.padding.bottom = (int)(baseHorizontalLayoutGroupSettings.GetPaddingRTL().bottom * usedSkinSize);
                horizontalLayoutGroup.childAlignment = baseHorizontalLayoutGroupSettings.GetChildAlignmentRTL(this);
            } else {
                if(baseHorizontalLayoutGroupSettings.padding != null){
                    horizontalLayoutGroup.padding.left = (int)(baseHorizontalLayoutGroupSettings.padding.left * usedSkinSize);
                    horizontalLayoutGroup.padding.right = (int)(baseHorizontalLayoutGroupSettings.padding.right * usedSkinSize);
                    horizontalLayoutGroup.padding.top = (int)(baseHorizontalLayoutGroupSettings.padding.top * usedSkinSize);
                    horizontalLayoutGroup.padding.bottom = (int)(baseHorizontalLayoutGroupSettings.padding.bottom * usedSkinSize);
                }
                horizontalLayoutGroup.childAlignment = baseHorizontalLayoutGroupSettings.childAlignment;
            }
            // Here fixPadding is scaled by skin size before the int truncation, so padding 10 and
            // fixPadding 4 at skin size 1.5 give (int)(15 + 6) = 21.
            if(baseHorizontalLayoutGroupSettings.fixPadding != null){
                horizontalLayoutGroup.padding.left = (int)(horizontalLayoutGroup.padding.left + baseHorizontalLayoutGroupSettings.fixPadding.left * usedSkinSize);
                horizontalLayoutGroup.padding.right = (int)(horizontalLayoutGroup.padding.right + baseHorizontalLayoutGroupSettings.fixPadding.right * usedSkinSize);
                horizontalLayoutGroup.padding.top = (int)(horizontalLayoutGroup.padding.top + baseHorizontalLayoutGroupSettings.fixPadding.top * usedSkinSize);
                horizontalLayoutGroup.padding.bottom = (int)(horizontalLayoutGroup.padding.bottom + baseHorizontalLayoutGroupSettings.fixPadding.bottom * usedSkinSize);
            }
            horizontalLayoutGroup.childForceExpandWidth = baseHorizontalLayoutGroupSettings.childForceExpandWidth;
            horizontalLayoutGroup.childForceExpandHeight = baseHorizontalLayoutGroupSettings.childForceExpandHeight;
            horizontalLayoutGroup.spacing = baseHorizontalLayoutGroupSettings.spacing;
        }
    }
    
    /// <summary>
    /// Copies the given values into a fresh base object and applies them at once; those values are
    /// stored unscaled.
    /// </summary>
    public virtual void SetLayoutElement( GUIHierarchyElementLayoutElementSettings layoutElementSettings )
    {
        if(testMode){
            Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gameObject.name, " - SetLayoutElement preferredWidth - "), layoutElementSettings.preferredWidth), " preferredHeight - "), layoutElementSettings.preferredHeight));
        }
        AddLayoutElement();
        if(layoutElement){
            baseLayoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
            baseLayoutElementSettings.ignoreLayout = layoutElementSettings.ignoreLayout;
            baseLayoutElementSettings.minWidth = layoutElementSettings.minWidth;
            baseLayoutElementSettings.minHeight = layoutElementSettings.minHeight;
            baseLayoutElementSettings.preferredWidth = layoutElementSettings.preferredWidth;
            baseLayoutElementSettings.preferredHeight = layoutElementSettings.preferredHeight;
            baseLayoutElementSettings.flexibleWidth = layoutElementSettings.flexibleWidth;
            baseLayoutElementSettings.flexibleHeight = layoutElementSettings.flexibleHeight;
            baseLayoutElementSettings.forcePixelValue = layoutElementSettings.forcePixelValue;
            UpdateLayoutElement();
        }
    }
    
    public virtual void SetRelativeRectTransformReference( RectTransform _relativeRectTransformReference )
    {
        relativeRectTransformReference = _relativeRectTransformReference;
    }
    
    /// <summary>
    /// The reference rect is resolved before sizing and kept afterwards, so a parent found on the
    /// first call is still used after the element is reparented.
    /// </summary>
    public virtual void UpdateLayoutElement()
    {
        if(relativeRectTransformReference == null){
            if(rectTransform == null){
                rectTransform = (gameObject.GetComponent(typeof(RectTransform)) as RectTransform);
            }
            if(rectTransform != null){
                relativeRectTransformReference = (rectTransform.parent as RectTransform);
            }
        }
        usedSkinSize = 1;
        if(manager != null){
            usedSkinSize = manager.skinSize;
        }
        if(layoutElement && baseLayoutElementSettings != null){
            layoutElement.ignoreLayout = baseLayoutElementSettings.ignoreLayout;
            // Values strictly between 0 and 1 count as fractions of the reference rect unless
            // forcePixelValue is set: 0.5 against a width of 800 gives 400, and skin size is not
            // applied to it.
            if(baseLayoutElementSettings.minWidth > 0 && (baseLayoutElementSettings.minWidth < 1 && !baseLayoutElementSettings.forcePixelValue)){
                layoutElement.minWidth = relativeRectTransformReference.rect.width * baseLayoutElementSettings.minWidth;
            } else {
                // Any other value counts as pixels scaled by skin size: 120 at 1.5 gives 180. A
                // negative value stays negative, so it is still treated as unset, and 1 means one
                // pixel, not the full width.
                layoutElement.minWidth = baseLayoutElementSettings.minWidth * usedSkinSize;
            }
            if(baseLayoutElementSettings.minHeight > 0 && (baseLayoutElementSettings.minHeight < 1 && !baseLayoutElementSettings.forcePixelValue)){
                layoutElement.minHeight = relativeRectTransformReference.rect.height * baseLayoutElementSettings.minHeight;
            } else {
                layoutElement.minHeight = baseLayoutElementSettings.minHeight * usedSkinSize;
            }
            if(baseLayoutElementSettings.preferredWidth > 0 && (baseLayoutElementSettings.preferredWidth < 1 && !baseLayoutElementSettings.forcePixelValue)){
                layoutElement.preferredWidth = relativeRectTransformReference.rect.width * baseLayoutElementSettings.preferredWidth;
                if(testMode){
                    Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("layoutElement.preferredWidth ", layoutElement.preferredWidth), " = relativeRectTransformReference("), relativeRectTransformReference.name), ").rect.width "), relativeRectTransformReference.rect.width), " * baseLayoutElementSettings.preferredWidth;"), baseLayoutElementSettings.preferredWidth));
                }
            } else {
                layoutElement.preferredWidth = baseLayoutElementSettings.preferredWidth * usedSkinSize;
            }
            if(baseLayoutElementSettings.preferredHeight > 0 && (baseLayoutElementSettings.preferredHeight < 1 && !baseLayoutElementSettings.forcePixelValue)){
                layoutElement.preferredHeight = relativeRectTransformReference.rect.height * baseLayoutElementSettings.preferredHeight;
                if(testMode){
                    Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("layoutElement.preferredHeight ", layoutElement.preferredHeight), " = relativeRectTransformReference("), relativeRectTransformReference.name), ").rect.height "), relativeRectTransformReference.rect.height), " * baseLayoutElementSettings.preferredHeight;"), baseLayoutElementSettings.preferredHeight));
                }
            } else {
                layoutElement.preferredHeight = baseLayoutElementSettings.preferredHeight * usedSkinSize;
            }
            // Flexible weights are relative shares, so they are copied without any skin scaling.
            layoutElement.flexibleWidth = baseLayoutElementSettings.flexibleWidth;
            layoutElement.flexibleHeight = baseLayoutElementSettings.flexibleHeight;
        }
    }
    
    /// <summary>
    /// Each call adds a new entry, so registering the same action twice makes it run twice per
    /// event; the event data is discarded and the action is called with no arguments.
    /// </summary>
    public virtual void AddEventTrigger( UnityAction action, EventTriggerType triggerType )
    {
        if(!eventTrigger){
            eventTrigger = (gameObject.GetComponent(typeof(EventTrigger)) as EventTrigger);
            if(!eventTrigger){
                eventTrigger = (gameObject.AddComponent(typeof(EventTrigger)) as EventTrigger);
            }
        }
        var trigger = new EventTrigger.TriggerEvent();
        trigger.AddListener(delegate(BaseEventData eventData){ action(); });
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.callback = trigger;
        entry.eventID = triggerType;
        if(eventTrigger.delegates == null){
            eventTrigger.delegates = new List<EventTrigger.Entry>();
        }
        eventTrigger.delegates.Add(entry);
    }
    
    /// <summary>
    /// Swaps left and right within the same row; the three centered anchors map to themselves, and
    /// any other value gives MiddleCenter.
    /// </summary>
    public virtual TextAnchor MirrorTextAnchor( TextAnchor textAnchor )
    {
        var ret = (TextAnchor.MiddleCenter);
        var anchor = textAnchor;
        if(anchor == TextAnchor.UpperLeft){
            ret = TextAnchor.UpperRight;
        } else if(anchor == TextAnchor.UpperRight){
            ret = TextAnchor.UpperLeft;
        } else if(anchor == TextAnchor.UpperCenter){
            ret = TextAnchor.UpperCenter;
        } else if(anchor == TextAnchor.MiddleLeft){
            ret = TextAnchor.MiddleRight;
        } else if(anchor == TextAnchor.MiddleRight){
            ret = TextAnchor.MiddleLeft;
        } else if(anchor == TextAnchor.MiddleCenter){
            ret = TextAnchor.MiddleCenter;
        } else if(anchor == TextAnchor.LowerLeft){
            ret = TextAnchor.LowerRight;
        } else if(anchor == TextAnchor.LowerRight){
            ret = TextAnchor.LowerLeft;
        } else if(anchor == TextAnchor.LowerCenter){
            ret = TextAnchor.LowerCenter;
        } else {
            ret = TextAnchor.MiddleCenter;
        }
        return ret;
    }
    
    public virtual LayoutElement GetLayoutElement()
    {
        return layoutElement;
    }
    
    public virtual VerticalLayoutGroup GetVerticalLayoutGroup()
    {
        return verticalLayoutGroup;
    }
    
    public virtual HorizontalLayoutGroup GetHorizontalLayoutGroup()
    {
        return horizontalLayoutGroup;
    }
    
    public virtual GUIHierarchyElementLayoutElementSettings GetBaseLayoutElement()
    {
        if(testMode){
            Debug.Log(RuntimeServices.op_Addition(gameObject.name, " - GetBaseLayoutElement"));
        }
        return baseLayoutElementSettings;
    }
    
    public virtual GUIHierarchyElementLayoutGroupSettings GetBaseHorizontalLayoutGroup()
    {
        if(testMode){
            Debug.Log(RuntimeServices.op_Addition(gameObject.name, " - GetBaseHorizontalLayoutGroup"));
        }
        return baseHorizontalLayoutGroupSettings;
    }
    
    public virtual GUIHierarchyElementLayoutGroupSettings GetBaseVerticalLayoutGroup()
    {
        if(testMode){
            Debug.Log(RuntimeServices.op_Addition(gameObject.name, " - GetBaseVerticalLayoutGroup"));
        }
        return baseVerticalLayoutGroupSettings;
    }
    
    /// <summary>
    /// Only applies the data when a RectTransform exists and the data reports itself initialized;
    /// the direction comes from the manager and is left-to-right without one.
    /// </summary>
    public virtual void SetRectTransform()
    {
        GUIHierarchyElement _this = this;
        usedRTL = false;
        if(manager != null){
            usedRTL = manager.isRTL;
        }
        if(rectTransform && (rectTransformData != null && rectTransformData.IsInitialized())){
            _this.SetRectTransform(rectTransform, rectTransformData, usedRTL);
        }
    }
    
    /// <summary>
    /// Writes the properties in a fixed order: offsets first, then sizeDelta and anchoredPosition,
    /// which are written later and so decide the final size and position.
    /// </summary>
    private void SetRectTransform( RectTransform rectTransform, GUIHierarchyElementRectTransformData rectTransformData, bool isRTL )
    {
        UpdateRectTransformData(rectTransformData, isRTL);
        if(rectTransformData.IsInitialized()){
            rectTransform.anchorMin = rectTransformData.anchorMin;
            rectTransform.anchorMax = rectTransformData.anchorMax;
            rectTransform.offsetMin = rectTransformData.offsetMin;
            rectTransform.offsetMax = rectTransformData.offsetMax;
            rectTransform.pivot = rectTransformData.pivot;
            rectTransform.sizeDelta = rectTransformData.sizeDelta;
            rectTransform.anchoredPosition = rectTransformData.anchoredPosition;
            rectTransform.anchoredPosition3D = rectTransformData.anchoredPosition3D;
            rectTransform.localEulerAngles = rectTransformData.localEulerAngles;
            rectTransform.localScale = rectTransformData.localScale;
        }
    }
    
    /// <summary>
    /// This overload uses the alignment for the pivot as well; both overloads apply the new data
    /// right away through SetRectTransform.
    /// </summary>
    public virtual void CreateRectTransformData( TextAnchor alignment, Vector2 size )
    {
        rectTransformData = new GUIHierarchyElementRectTransformData(alignment, alignment, size);
        SetRectTransform();
    }
    
    public virtual void CreateRectTransformData( TextAnchor alignment, TextAnchor pivotAlignment, Vector2 size )
    {
        rectTransformData = new GUIHierarchyElementRectTransformData(alignment, pivotAlignment, size);
        SetRectTransform();
    }
    
    /// <summary>
    /// Positive values are the overlap width and negative values the gap. For example, rect1 at x
    /// 100 width 50 and rect2 at x 0 width 120 give 120 - 100 = 20. Equal centers return 0.
    /// </summary>
    public virtual float GetHorizontalOverlap( Rect rect1, Rect rect2 )
    {
        float temp1 = 0;
        float temp2 = 0;
        if(rect1.center.x > rect2.center.x){
            temp1 = rect1.x;
            temp2 = rect2.x + rect2.width;
            return temp2 - temp1;
        } else if(rect1.center.x < rect2.center.x){
            temp1 = rect1.x + rect1.width;
            temp2 = rect2.x;
            return temp1 - temp2;
        } else {
            return 0;
        }
    }
    
    public virtual void UseRTLPivot( bool _useRTLPivot )
    {
        useRTLPivot = _useRTLPivot;
    }
    
    public virtual void UseRTLAnchor( bool _useRTLAnchor )
    {
        useRTLAnchor = _useRTLAnchor;
    }
    
    /// <summary>
    /// Derives anchors, pivot, offsets and size from alignment, pivotAlignment and size on every
    /// call, so skin scaling is never applied twice. For example, UpperLeft with size (200, 50),
    /// left-to-right and skin size 1 gives anchors (0, 1), offsetMax (200, -50) and sizeDelta (200,
    /// 50).
    /// </summary>
    public virtual void UpdateRectTransformData( GUIHierarchyElementRectTransformData rectTransformData, bool isRTL )
    {
        bool usedUseRTLPivot = useRTLPivot && isRTL;
        bool usedUseRTLAnchor = useRTLAnchor && isRTL;
        usedSkinSize = 1;
        if(manager != null){
            usedSkinSize = manager.skinSize;
        }
        var horizontalAlignment = rectTransformData.alignment;
        if(horizontalAlignment == TextAnchor.UpperLeft || horizontalAlignment == TextAnchor.MiddleLeft || horizontalAlignment == TextAnchor.LowerLeft){
            rectTransformData.anchorMin.x = !usedUseRTLAnchor ? 0 : 1;
            rectTransformData.anchorMax.x = !usedUseRTLAnchor ? 0 : 1;
            rectTransformData.pivot.x = !usedUseRTLPivot ? 0 : 1;
            if(rectTransformData.size.x > 0){
                // In right-to-left mode the size extends leftward from the anchor: size.x 200
                // gives offsets -200 and 0 instead of 0 and 200.
                rectTransformData.offsetMin.x = !isRTL ? 0 : rectTransformData.size.x * -1;
                rectTransformData.offsetMax.x = isRTL ? 0 : rectTransformData.size.x;
            } else {
                rectTransformData.offsetMin.x = 0;
                rectTransformData.offsetMax.x = 0;
            }
        } else if(horizontalAlignment == TextAnchor.UpperRight || horizontalAlignment == TextAnchor.MiddleRight || horizontalAlignment == TextAnchor.LowerRight){
            rectTransformData.anchorMin.x = (!usedUseRTLAnchor ? (1) : (0));
            rectTransformData.anchorMax.x = (!usedUseRTLAnchor ? (1) : (0));
            rectTransformData.pivot.x = (!usedUseRTLPivot ? (1) : (0));
            if(rectTransformData.size.x > 0){
                rectTransformData.offsetMin.x = !isRTL ? 0 : rectTransformData.size.x;
                rectTransformData.offsetMax.x = isRTL ? 0 : rectTransformData.size.x * -1;
            } else {
                rectTransformData.offsetMin.x = 0;
                rectTransformData.offsetMax.x = 0;
            }
        } else if(horizontalAlignment == TextAnchor.UpperCenter || horizontalAlignment == TextAnchor.MiddleCenter || horizontalAlignment == TextAnchor.LowerCenter){
            // Centered alignments stretch across the parent's full width with zero offsets, and
            // any width comes from sizeDelta.
            rectTransformData.anchorMin.x = 0;
            rectTransformData.anchorMax.x = 1;
            rectTransformData.pivot.x = 0.5f;
            rectTransformData.offsetMin.x = 0;
            rectTransformData.offsetMax.x = 0;
        }
        var verticalAlignment = rectTransformData.alignment;
        if(verticalAlignment == TextAnchor.LowerLeft || verticalAlignment == TextAnchor.LowerRight || verticalAlignment == TextAnchor.LowerCenter){
            rectTransformData.anchorMin.y = 0;
            rectTransformData.anchorMax.y = 0;
            rectTransformData.pivot.y = 0;
            if(rectTransformData.size.y > 0){
                rectTransformData.offsetMin.y = 0;
                rectTransformData.offsetMax.y = rectTransformData.size.y;
            } else {
                rectTransformData.offsetMin.y = 0;
                rectTransformData.offsetMax.y = 0;
            }
        } else if(verticalAlignment == TextAnchor.UpperLeft || verticalAlignment == TextAnchor.UpperRight || verticalAlignment == TextAnchor.UpperCenter){
            rectTransformData.anchorMin.y = 1;
            rectTransformData.anchorMax.y = 1;
            rectTransformData.pivot.y = 1;
            if(rectTransformData.size.y > 0){
                rectTransformData.offsetMin.y = 0;
                rectTransformData.offsetMax.y = rectTransformData.size.y * -1;
            } else {
                rectTransformData.offsetMin.y = 0;
                rectTransformData.offsetMax.y = 0;
            }
        } else if(verticalAlignment == TextAnchor.MiddleLeft || verticalAlignment == TextAnchor.MiddleRight || verticalAlignment == TextAnchor.MiddleCenter){
            rectTransformData.anchorMin.y = 0;
            rectTransformData.anchorMax.y = 1;
            rectTransformData.pivot.y = 0.5f;
            rectTransformData.offsetMin.y = 0;
            rectTransformData.offsetMax.y = 0;
        }
        var cornerAlignment = rectTransformData.alignment;
        // The four corner alignments pin both anchors to the corner, even in right-to-left mode;
        // the final pivot is taken from pivotAlignment in the two passes below.
        if(cornerAlignment == TextAnchor.UpperLeft){
            rectTransformData.anchorMin.x = 0;
            rectTransformData.anchorMax.x = 0;
            rectTransformData.anchorMin.y = 1;
            rectTransformData.anchorMax.y = 1;
            rectTransformData.pivot = new Vector2(0.5f, 0.5f);
        } else if(cornerAlignment == TextAnchor.UpperRight){
            rectTransformData.anchorMin.x = 1;
            rectTransformData.anchorMax.x = 1;
            rectTransformData.anchorMin.y = 1;
            rectTransformData.anchorMax.y = 1;
            rectTransformData.pivot = new Vector2(0.5f, 0.5f);
        } else if(cornerAlignment == TextAnchor.LowerLeft){
            rectTransformData.anchorMin.x = 0;
            rectTransformData.anchorMax.x = 0;
            rectTransformData.anchorMin.y = 0;
            rectTransformData.anchorMax.y = 0;
            rectTransformData.pivot = new Vector2(0.5f, 0.5f);
        } else if(cornerAlignment == TextAnchor.LowerRight){
            rectTransformData.anchorMin.x = 1;
            rectTransformData.anchorMax.x = 1;
            rectTransformData.anchorMin.y = 0;
            rectTransformData.anchorMax.y = 0;
            rectTransformData.pivot = new Vector2(0.5f, 0.5f);
        }
        // The pivot is finally derived from pivotAlignment, which can differ from the anchoring
        // alignment; only its horizontal part is flipped in right-to-left mode.
        var horizontalPivotAlignment = rectTransformData.pivotAlignment;
        if(horizontalPivotAlignment == TextAnchor.UpperLeft || horizontalPivotAlignment == TextAnchor.MiddleLeft || horizontalPivotAlignment == TextAnchor.LowerLeft){
            rectTransformData.pivot.x = !usedUseRTLPivot ? 0 : 1;
        } else if(horizontalPivotAlignment == TextAnchor.UpperRight || horizontalPivotAlignment == TextAnchor.MiddleRight || horizontalPivotAlignment == TextAnchor.LowerRight){
            rectTransformData.pivot.x = (!usedUseRTLPivot ? (1) : (0));
        } else if(horizontalPivotAlignment == TextAnchor.UpperCenter || horizontalPivotAlignment == TextAnchor.MiddleCenter || horizontalPivotAlignment == TextAnchor.LowerCenter){
            rectTransformData.pivot.x = 0.5f;
        }
        var verticalPivotAlignment = rectTransformData.pivotAlignment;
        if(verticalPivotAlignment == TextAnchor.LowerLeft || verticalPivotAlignment == TextAnchor.LowerRight || verticalPivotAlignment == TextAnchor.LowerCenter){
            rectTransformData.pivot.y = 0;
        } else if(verticalPivotAlignment == TextAnchor.UpperLeft || verticalPivotAlignment == TextAnchor.UpperRight || verticalPivotAlignment == TextAnchor.UpperCenter){
            rectTransformData.pivot.y = 1;
        } else if(verticalPivotAlignment == TextAnchor.MiddleLeft || verticalPivotAlignment == TextAnchor.MiddleRight || verticalPivotAlignment == TextAnchor.MiddleCenter){
            rectTransformData.pivot.y = 0.5f;
        }
        // The element is placed at its anchors with no rotation and unit scale; the offsets and
        // size are then multiplied by skin size, so size 200 at 1.5 becomes 300.
        rectTransformData.sizeDelta = rectTransformData.size;
        rectTransformData.anchoredPosition = new Vector2(0, 0);
        rectTransformData.anchoredPosition3D = new Vector3(0, 0, 0);
        rectTransformData.localEulerAngles = Vector3.zero;
        rectTransformData.localScale = Vector3.one;
        rectTransformData.offsetMin = rectTransformData.offsetMin * usedSkinSize;
        rectTransformData.offsetMax = rectTransformData.offsetMax * usedSkinSize;
        rectTransformData.sizeDelta = rectTransformData.sizeDelta * usedSkinSize;
    }
    
    /// <summary>
    /// Registers a new alpha and beta pair on every call, and selects it as current if the
    /// Animation's default clip is one of the two clips.
    /// </summary>
    public virtual void AddAnimationStateData( AnimationClip alphaAnimationClip, AnimationClip betaAnimationClip )
    {
        if(testMode){
            Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gameObject.name, " - AddAnimationStateData - "), alphaAnimationClip.name), " "), betaAnimationClip.name));
        }
        GUIHierarchyElementAnimationStateData animationStateData = new GUIHierarchyElementAnimationStateData(alphaAnimationClip, betaAnimationClip, GetAnimationActionTarget());
        animationStateDatas = (GUIHierarchyElementAnimationStateData[])RuntimeServices.AddArrays(typeof(GUIHierarchyElementAnimationStateData), animationStateDatas, new GUIHierarchyElementAnimationStateData[]{animationStateData});
        if(gameObject.GetComponent<Animation>() != null && (gameObject.GetComponent<Animation>() != null && (gameObject.GetComponent<Animation>().clip == alphaAnimationClip || gameObject.GetComponent<Animation>().clip == betaAnimationClip))){
            UpdateCurrentAnimationState(gameObject.GetComponent<Animation>().clip);
        }
    }
    
    /// <summary>
    /// The base version targets the element itself; the result is passed into each new state data.
    /// </summary>
    public virtual GUIHierarchyElement GetAnimationActionTarget()
    {
        return this;
    }
    
    public virtual bool IsAnimationStateDataAvailable( AnimationClip animationClip )
    {
        for( var i = 0; i < animationStateDatas.Length; i += 1 ){
            if(animationStateDatas[i].alpha.animationClip == animationClip){
                return true;
            }
            if(animationStateDatas[i].beta.animationClip == animationClip){
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Only calls SetActive when the state actually changes.
    /// </summary>
    public virtual void SetActive( bool _active )
    {
        if(testMode){
            Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gameObject.name, " - SetActive("), _active), " : boolean) "), String.Empty));
        }
        if(gameObject.activeSelf != _active){
            gameObject.SetActive(_active);
        }
    }
    
    /// <summary>
    /// Uses Transform.SetParent without the worldPositionStays argument, so the world position is
    /// kept; the warning path needs a non-null parent because it reads its name.
    /// </summary>
    public virtual void SetParent( RectTransform parent )
    {
        if(rectTransform == null){
            rectTransform = (gameObject.GetComponent(typeof(RectTransform)) as RectTransform);
        }
        if(rectTransform != null){
            rectTransform.SetParent((Transform)parent);
        } else {
            Debug.LogWarning(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gameObject.name, " - SetParent("), " ?-> "), parent.name), ") "), String.Empty));
        }
    }
    
    public virtual Rect GetRect( bool relativeToParent )
    {
        if(relativeToParent){
            Debug.Log("dickbutt");
            return default(Rect);
        } else {
            // The world rectangle from GetRect is only used when relativeToParent is false.
            return GetRect();
        }
    }
    
    /// <summary>
    /// Builds the rectangle from the world corners: position from bottom-left, width from
    /// top-right.x - top-left.x, height from top-left.y - bottom-left.y.
    /// </summary>
    public virtual Rect GetRect()
    {
        rectTransform.GetWorldCorners(worldCorners);
        rect.x = worldCorners[0].x;
        rect.y = worldCorners[0].y;
        rect.width = worldCorners[2].x - worldCorners[1].x;
        rect.height = worldCorners[1].y - worldCorners[0].y;
        returnRect = rect;
        if(returnRect.x == 0 && (returnRect.y == 0 && (returnRect.width == 0 && returnRect.height == 0))){
            returnRect = rect;
        }
        return returnRect;
    }
    
    /// <summary>
    /// The position is the world-space center divided by the manager's desired skin size, and the
    /// size is the local rect size: corners at x 100 and 300 with desired skin size 2 give x = 100.
    /// </summary>
    public virtual Rect GetWorldRect( GUIHierarchyElement guiHierarchyElement )
    {
        worldRect = new Rect(0, 0, guiHierarchyElement.rectTransform.rect.width, guiHierarchyElement.rectTransform.rect.height);
        guiHierarchyElement.rectTransform.GetWorldCorners(guiHierarchyElement.worldCorners);
        float cornerMinX = guiHierarchyElement.worldCorners[0].x;
        float cornerMaxX = guiHierarchyElement.worldCorners[2].x;
        float cornerMinY = guiHierarchyElement.worldCorners[0].y;
        float cornerMaxY = guiHierarchyElement.worldCorners[1].y;
        worldRect.x = ((cornerMaxX - cornerMinX) * 0.5f + cornerMinX) / manager.desiredSkinSize;
        worldRect.y = ((cornerMaxY - cornerMinY) * 0.5f + cornerMinY) / manager.desiredSkinSize;
        return worldRect;
    }
    
    /// <summary>
    /// Caches the parent RectTransform before branching; the branch taken depends on the local
    /// localReposition flag.
    /// </summary>
    public virtual void SetElementPosition( Vector2 position )
    {
        bool localReposition = false;
        rectTransformParent = (rectTransform.parent as RectTransform);
        if(localReposition){
            position /= manager.GetScaleFactor();
            rectTransformParent.GetWorldCorners(worldCorners);
            position.x = (position.x - worldCorners[1].x / manager.GetScaleFactor());
            position.y = (position.y - (manager.GetCanvasRectTransform().rect.height - worldCorners[1].y / manager.GetScaleFactor()));
            RectTransform parentRectTransform = (RectTransform)rectTransform.parent;
            SetParent(parentRectTransform);
            relativePosition = new Vector2(position.x - parentRectTransform.rect.width * parentRectTransform.pivot.x, position.y - parentRectTransform.rect.height * parentRectTransform.pivot.y);
            rectTransform.localPosition = new Vector3(relativePosition.x, relativePosition.y, 0);
        } else {
            // Moves the pivot and both anchors to the bottom-left, so anchoredPosition measures
            // from the parent's lower-left corner.
            Vector2 tempPivot;
            tempPivot = rectTransform.pivot;
            tempPivot.x = 0;
            rectTransform.pivot = tempPivot;
            tempPivot = rectTransform.pivot;
            tempPivot.y = 0;
            rectTransform.pivot = tempPivot;
            Vector2 tempAnchorMin;
            tempAnchorMin = rectTransform.anchorMin;
            tempAnchorMin.x = 0;
            rectTransform.anchorMin = tempAnchorMin;
            tempAnchorMin = rectTransform.anchorMin;
            tempAnchorMin.y = 0;
            rectTransform.anchorMin = tempAnchorMin;
            Vector2 tempAnchorMax;
            tempAnchorMax = rectTransform.anchorMax;
            tempAnchorMax.x = 0;
            rectTransform.anchorMax = tempAnchorMax;
            tempAnchorMax = rectTransform.anchorMax;
            tempAnchorMax.y = 0;
            rectTransform.anchorMax = tempAnchorMax;
            Vector2 tempAnchoredPosition;
            tempAnchoredPosition = rectTransform.anchoredPosition;
            // The offset uses this element's size times the parent's pivot: position x 300, width
            // 100 and parent pivot 0.5 give 250.
            tempAnchoredPosition.x = position.x - rectTransform.rect.width * rectTransformParent.pivot.x;
            rectTransform.anchoredPosition = tempAnchoredPosition;
            tempAnchoredPosition = rectTransform.anchoredPosition;
            tempAnchoredPosition.y = position.y - rectTransform.rect.height * rectTransformParent.pivot.y;
            rectTransform.anchoredPosition = tempAnchoredPosition;
        }
    }
    
    /// <summary>
    /// Passes the clip and action to every state data, which decides for itself whether the clip
    /// belongs to it.
    /// </summary>
    public virtual void SetAction( AnimationClip _animationClip, GUIHierarchyElementAnimationAction _action )
    {
        for( var i = 0; i < animationStateDatas.Length; i += 1 ){
            animationStateDatas[i].SetAction(_animationClip, _action);
        }
    }
    
    /// <summary>
    /// Ignores null clips and names that are already listed, so each clip name appears once.
    /// </summary>
    protected virtual void AddAnimationStateName( AnimationClip animationClip )
    {
        if(animationClip != null){
            for( var i = 0; i < animationStateNames.Length; i += 1 ){
                if(animationStateNames[i] == animationClip.name){
                    return;
                }
            }
            animationStateNames = (string[])RuntimeServices.AddArrays(typeof(string), animationStateNames, new string[]{animationClip.name});
        }
    }
    
    /// <summary>
    /// Picks the first state data whose alpha or beta clip matches; currentAnimationStateData is
    /// null when none does.
    /// </summary>
    protected virtual void UpdateCurrentAnimationState( AnimationClip animationClip )
    {
        if(animationStateDatas.Length == 0){
            InitializeAnimationStateData();
        }
        currentAnimationStateData = null;
        for( var i = 0; i < animationStateDatas.Length; i += 1 ){
            if(animationStateDatas[i].alpha.animationClip == animationClip || animationStateDatas[i].beta.animationClip == animationClip){
                currentAnimationStateData = animationStateDatas[i];
                break;
            }
        }
    }
    
    /// <summary>
    /// Unpacks a message-style argument array of clip then duration; a duration of 0 means the
    /// clip's own length, so it plays at speed 1.
    /// </summary>
    protected virtual void PlayAnimationClip( object[] @params )
    {
        AnimationClip animationClip = ((AnimationClip)RuntimeServices.Coerce(@params[0], typeof(AnimationClip)));
        System.Single duration = RuntimeServices.UnboxSingle(@params[1]);
        if(duration == 0){
            duration = animationClip.length;
        }
        PlayAnimationClip(animationClip, duration);
    }
    
    public virtual void PlayAnimationClip( AnimationClip animationClip )
    {
        PlayAnimationClip(animationClip, animationClip.length);
    }
    
    /// <summary>
    /// Speed is clip length divided by transition duration: a 1 second clip over 0.5 seconds plays
    /// at speed 2. The Animation component is added lazily with automatic playback turned off.
    /// </summary>
    protected virtual void PlayAnimationClip( AnimationClip animationClip, float transitionDuration )
    {
        if(testMode){
            Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gameObject.name, "<color=red> - PlayAnimationClip: "), (animationClip != null ? animationClip.name : "?")), "</color>"));
        }
        AddAnimationStateName(animationClip);
        if(animationComponent == null){
            animationComponent = (gameObject.AddComponent(typeof(Animation)) as Animation);
            animationComponent.playAutomatically = false;
        }
        if(animationComponent != null && animationClip != null){
            animationComponent.clip = animationClip;
            // A clip missing from the component is added under its own name before its state is
            // used.
            tempAnimationState = animationComponent[animationComponent.clip.name];
            if(tempAnimationState == null){
                animationComponent.AddClip(animationClip, animationClip.name);
                tempAnimationState = animationComponent[animationComponent.clip.name];
            }
            // A speed change made while frozen goes into the matching snapshot, so thawing
            // restores the new speed and not the old one.
            for( var i = 0; i < animationStateVariables.Length; i += 1 ){
                if(animationStateVariables[i].animationState == tempAnimationState){
                    animationStateVariables[i].speed = animationClip.length / transitionDuration;
                    break;
                }
            }
            if(!animationStatesFreezed){
                tempAnimationState.speed = animationClip.length / transitionDuration;
            }
            // State data is updated only when a matching pair exists; progress is refreshed before
            // the clip is marked active.
            UpdateCurrentAnimationState(animationClip);
            if(currentAnimationStateData != null){
                currentAnimationStateData.SetAnimationState(tempAnimationState);
                currentAnimationStateData.SetDirection(animationClip, transitionDuration);
                if(!animationStatesFreezed){
                    currentAnimationStateData.SetSpeed(animationClip, animationClip.length / transitionDuration);
                }
                UpdateAnimationStates();
                currentAnimationStateData.SetActiveClip(animationClip);
            }
        }
        // Playing while concealed snapshots every known state right away, so nothing visibly
        // advances until the element is revealed.
        if(isConcealed){
            FreezeAnimationStates();
        }
    }
    
    /// <summary>
    /// Restores every snapshot and then discards them, so the next freeze captures fresh state.
    /// </summary>
    public virtual void ThawAnimationStates()
    {
        if(testMode){
            Debug.Log(RuntimeServices.op_Addition(gameObject.name, " - ThawAnimationStates()"));
        }
        for( var i = 0; i < animationStateVariables.Length; i += 1 ){
            animationStateVariables[i].Thaw();
        }
        animationStateVariables = new GUIHierarchyElementAnimationStateVariableStruct[0];
        animationStatesFreezed = false;
        thawAnimationStatesCountdown = -1;
    }
    
    public virtual void FreezeAnimationStates()
    {
        if(testMode){
            Debug.Log(RuntimeServices.op_Addition(gameObject.name, " - FreezeAnimationStates()"));
        }
        // Snapshots are taken only when none exist, so a second freeze keeps the first snapshot
        // and does not overwrite it.
        if(animationStateVariables.Length == 0){
            for( var i = 0; i < animationStateNames.Length; i += 1 ){
                animationStateVariables = (GUIHierarchyElementAnimationStateVariableStruct[])RuntimeServices.AddArrays(typeof(GUIHierarchyElementAnimationStateVariableStruct), animationStateVariables, new GUIHierarchyElementAnimationStateVariableStruct[]{new GUIHierarchyElementAnimationStateVariableStruct(animationComponent[animationStateNames[i]])});
            }
            for( var i = 0; i < animationStateVariables.Length; i += 1 ){
                animationStateVariables[i].Freeze();
            }
        }
        animationStatesFreezed = true;
    }
    
    public virtual void UpdateAnimationStates()
    {
        if(animationComponent != null){
            // Thaws automatically once the element is no longer concealed, unless a thaw countdown
            // is still pending.
            if(animationStatesFreezed && (!isConcealed && thawAnimationStatesCountdown < 0)){
                ThawAnimationStates();
            }
            // Feeds every known state into every state data, so each pair can pick out its own
            // clips; the cost grows with names times pairs.
            for( var i = 0; i < animationStateNames.Length; i += 1 ){
                for( var j = 0; j < animationStateDatas.Length; j += 1 ){
                    if(animationStateDatas[j] != null && animationComponent[animationStateNames[i]] != null){
                        animationStateDatas[j].UpdateProgress(animationComponent[animationStateNames[i]]);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Reports started if the current pair flags the clip as enabled, or if the live state is
    /// enabled with a weight above 0.
    /// </summary>
    protected virtual bool AnimationClipStarted( AnimationClip animationClip )
    {
        if(currentAnimationStateData != null){
            if(currentAnimationStateData.alpha.animationClip == animationClip && currentAnimationStateData.alpha.animationStateEnabled){
                return true;
            }
            if(currentAnimationStateData.beta.animationClip == animationClip && currentAnimationStateData.beta.animationStateEnabled){
                return true;
            }
        }
        if(animationComponent != null && animationClip != null){
            tempAnimationState = animationComponent[animationClip.name];
            if(tempAnimationState != null && (tempAnimationState.enabled && !(tempAnimationState.weight <= 0))){
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// The first pair that holds the clip with an assigned state decides: ended at progress 1 or
    /// more, or when its animation is skipped.
    /// </summary>
    protected virtual bool AnimationClipEnded( AnimationClip animationClip )
    {
        if(animationComponent != null && animationClip != null){
            GUIHierarchyElementAnimationStateDataStruct animationStateDataStruct = null;
            for( var i = 0; i < animationStateDatas.Length; i += 1 ){
                if(animationStateDatas[i].alpha.animationClip == animationClip){
                    animationStateDataStruct = animationStateDatas[i].alpha;
                } else if(animationStateDatas[i].beta.animationClip == animationClip){
                    animationStateDataStruct = animationStateDatas[i].beta;
                }
                if(animationStateDataStruct != null && animationStateDataStruct.animationState != null){
                    bool progressBelow = animationStateDataStruct.progress < 1.0f;
                    bool skipAnimation = animationStateDataStruct.skipAnimation;
                    return !progressBelow || skipAnimation;
                }
            }
            // Fallback on the live state: ended once time passes length, and also when the state
            // is disabled or missing; a null clip or a missing component reports not ended.
            tempAnimationState = animationComponent[animationClip.name];
            if(tempAnimationState != null && tempAnimationState.enabled){
                if(tempAnimationState.time > tempAnimationState.length){
                    return true;
                }
            } else {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Empties the queue only when every action has ended; a single action that has not ended keeps
    /// them all.
    /// </summary>
    public virtual void ClearEndedActions()
    {
        if(actionQueue.Length > 0){
            int ended = 0;
            for( var i = 0; i < actionQueue.Length; i += 1 ){
                if(actionQueue[i].state != GUIHierarchyElementActionDataState.Ended){
                    ended += 1;
                    break;
                }
            }
            if(ended == 0){
                actionQueue = new GUIHierarchyElementActionData[0];
            }
        }
    }
    
    public virtual void CreateQueuedAction( string functionName, object[] @params )
    {
        CreateQueuedAction(functionName, @params, functionName);
    }
    
    /// <summary>
    /// Duplicates are detected by function name, not by display name, and only against names queued
    /// since the last UpdateActionQueue call; the same function queued in a later frame is appended
    /// again.
    /// </summary>
    public virtual void CreateQueuedAction( string functionName, object[] @params, string name )
    {
        if(testMode){
            Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gameObject.name, " - ***CREATEQUEUEDACTION***("), functionName), ") "), name));
        }
        if(!ActionAlreadyAdded(functionName)){
            GUIHierarchyElementActionData actionData = new GUIHierarchyElementActionData();
            actionData.name = name;
            actionData.type = GUIHierarchyElementActionDataType.None;
            actionData.functionName = functionName;
            actionData.parameter = new GUIHierarchyElementActionParameterData(@params);
            actionData.state = GUIHierarchyElementActionDataState.None;
            actionQueue = (GUIHierarchyElementActionData[])RuntimeServices.AddArrays(typeof(GUIHierarchyElementActionData), actionQueue, new GUIHierarchyElementActionData[]{actionData});
            addedActionNames = (string[])RuntimeServices.AddArrays(typeof(string), addedActionNames, new string[]{functionName});
        }
    }
    
    public virtual bool ActionAlreadyAdded( string actionName )
    {
        for( var i = 0; i < addedActionNames.Length; i += 1 ){
            if(addedActionNames[i] == actionName){
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// The trailing null in each parameter array is passed on unchanged to the handler through
    /// SendMessage.
    /// </summary>
    public virtual void CreateSetAnchorPositionAction( Vector2 position )
    {
        object[] parameters = new object[]{
            position,
            null
        };
        CreateQueuedAction("SetAnchorPosition", parameters, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Position(", position.x), ", "), position.y), ")"));
    }
    
    public virtual void CreateSetPositionByAnchorAction()
    {
        object[] parameters = new object[]{
            null
        };
        CreateQueuedAction("SetPositionByAnchor", parameters, "SetPositionByAnchor()");
    }
    
    /// <summary>
    /// A duration of 0 is later read as the clip's own length, which means normal speed.
    /// </summary>
    public virtual void CreateHideAction( AnimationClip animationClipClose )
    {
        CreateHideAction(animationClipClose, 0F);
    }
    
    public virtual void CreateHideAction( AnimationClip animationClipClose, float transitionDuration )
    {
        object[] parameters = new object[]{
            animationClipClose,
            transitionDuration,
            null
        };
        CreateQueuedAction("Hide", parameters, RuntimeServices.op_Addition("Hide: transitionDuration - ", transitionDuration));
    }
    
    public virtual void CreateShowAction( AnimationClip animationClipOpen )
    {
        CreateShowAction(animationClipOpen, 0F);
    }
    
    public virtual void CreateShowAction( AnimationClip animationClipOpen, float transitionDuration )
    {
        object[] parameters = new object[]{
            animationClipOpen,
            transitionDuration,
            null
        };
        CreateQueuedAction("Show", parameters, RuntimeServices.op_Addition("Show: transitionDuration - ", transitionDuration));
    }
    
    /// <summary>
    /// Walks the queue in order: the first action not yet started is started, and the walk stops
    /// there; a started action blocks everything after it until it is done or all animations have
    /// ended. Once it ends, the next one starts in the same call.
    /// </summary>
    public virtual void UpdateActionQueue()
    {
        if(!IsConcealed()){
            for( var i = 0; i < actionQueue.Length; i += 1 ){
                if(actionQueue[i] != null && actionQueue[i].state != GUIHierarchyElementActionDataState.Ended){
                    if(actionQueue[i].state == GUIHierarchyElementActionDataState.None){
                        StartAction(actionQueue[i]);
                        actionQueue[i].state = GUIHierarchyElementActionDataState.Started;
                        break;
                    } else if(actionQueue[i].state == GUIHierarchyElementActionDataState.Started){
                        if(IsActionDone(actionQueue[i]) || AllAnimationEnded()){
                            actionQueue[i].state = GUIHierarchyElementActionDataState.Ended;
                        } else {
                            break;
                        }
                    }
                }
            }
        }
        // Cleared on every call, even while concealed, so duplicate detection in
        // CreateQueuedAction covers a single frame.
        addedActionNames = new string[0];
    }
    
    /// <summary>
    /// True when no clip names are recorded; otherwise each recorded clip must report ended.
    /// </summary>
    public virtual bool AllAnimationEnded()
    {
        for( var i = 0; i < animationStateNames.Length; i += 1 ){
            if(!AnimationClipEnded(GetComponent<Animation>()[animationStateNames[i]].clip)){
                return false;
            }
        }
        return true;
    }
    
    /// <summary>
    /// Sends the whole parameter array as one argument to every component on the GameObject that
    /// has a method with that name; a missing receiver is ignored, and the method returns false in
    /// every case.
    /// </summary>
    public virtual bool StartAction( GUIHierarchyElementActionData action )
    {
        gameObject.SendMessage(action.functionName, action.parameter.@params, SendMessageOptions.DontRequireReceiver);
        return false;
    }
    
    public virtual bool IsConcealed()
    {
        return isConcealed;
    }
    
    /// <summary>
    /// Show and Hide finish once their clip's state is disabled or the clip has ended; without a
    /// component, clip or state they stay unfinished, so only AllAnimationEnded can release them.
    /// Other actions finish on the first check after they start.
    /// </summary>
    public virtual bool IsActionDone( GUIHierarchyElementActionData action )
    {
        bool ret = false;
        switch(action.functionName){
            case "Show":
            case "Hide":
                AnimationClip usedAnimationClip = ((AnimationClip)RuntimeServices.Coerce(action.parameter.@params[0], typeof(AnimationClip)));
                System.Single usedTransitionDuration = RuntimeServices.UnboxSingle(action.parameter.@params[1]);
                if(GetComponent<Animation>() && (usedAnimationClip != null && GetComponent<Animation>()[usedAnimationClip.name] != null)){
                    if(GetComponent<Animation>()[usedAnimationClip.name].enabled){
                        ret = AnimationClipEnded(usedAnimationClip);
                    } else {
                        ret = true;
                    }
                } else {
                    Debug.Log("usedAnimationClip = null");
                }
                break;
            case "SetAnchorPosition":
                ret = true;
                break;
            default:
                ret = true;
                break;
        }
        return ret;
    }
    
    public virtual void AddFrameDebuggerFunctionData( string functionName )
    {
        if(updateFrameDebugger && manager.frameDebugger != null){
            manager.frameDebugger.AddFunctionData(functionName, this);
        }
    }
    
    public virtual void AddFrameDebuggerAnimationData( AnimationState animationState )
    {
        if(updateFrameDebugger && manager.frameDebugger != null){
            manager.frameDebugger.AddAnimationData(animationState.clip.name, animationState.time, this);
        }
    }
    
    public virtual void UpdateDebugLines()
    {
        if(debugLines.Length > 0){
            DrawDebugLines(debugLines);
        }
    }
    
    /// <summary>
    /// A line with either end exactly at the zero vector is not drawn, so zero serves as the marker
    /// for an unset end.
    /// </summary>
    public virtual void DrawDebugLines( GUIHierarchyElementDebugLineData[] _debugLines )
    {
        for( var i = 0; i < _debugLines.Length; i += 1 ){
            if(_debugLines[i].from != Vector3.zero && _debugLines[i].to != Vector3.zero){
                UnityEngine.Debug.DrawLine(_debugLines[i].from, _debugLines[i].to, _debugLines[i].color);
            }
        }
    }
    
    public virtual void ClearDebugLinePositions()
    {
        debugLines = new GUIHierarchyElementDebugLineData[0];
    }
    
    /// <summary>
    /// Overwrites the newest red (world) and yellow (layout) lines, whereas AddDebugLinePosition
    /// only fills a line whose end of this type is unset.
    /// </summary>
    public virtual void SetDebugLinePosition( Vector2 position, GUIHierarchyElementDebugLineType type )
    {
        AddDebugLinePosition(GetDebugLineWorldPosition(position), type, Color.red, false);
        AddDebugLinePosition(GetDebugLineLayoutPosition(position), type, Color.yellow, false);
    }
    
    public virtual void AddDebugLinePosition( Vector2 position, GUIHierarchyElementDebugLineType type )
    {
        AddDebugLinePosition(GetDebugLineWorldPosition(position), type, Color.red, true);
        AddDebugLinePosition(GetDebugLineLayoutPosition(position), type, Color.yellow, true);
    }
    
    /// <summary>
    /// Searches from the newest line backwards for one of the same color that it may update; when
    /// there is none, a new line is appended with this position.
    /// </summary>
    public virtual void AddDebugLinePosition( Vector3 position, GUIHierarchyElementDebugLineType type, Color color, bool unSetOnly )
    {
        bool found = false;
        for( int i = debugLines.Length - 1; i >= 0; i += -1 ){
            if(debugLines[i].color == color){
                if(!unSetOnly || !debugLines[i].IsPositionSet(position, type)){
                    debugLines[i].SetPosition(position, type, color);
                    found = true;
                    break;
                }
            }
        }
        if(!found){
            debugLines = (GUIHierarchyElementDebugLineData[])RuntimeServices.AddArrays(typeof(GUIHierarchyElementDebugLineData), debugLines, new GUIHierarchyElementDebugLineData[]{new GUIHierarchyElementDebugLineData(position, type, color)});
        }
    }
    
    /// <summary>
    /// Projects the screen point to halfway between the canvas camera and the canvas; without a
    /// camera the screen coordinates are returned with z = 0.
    /// </summary>
    public virtual Vector3 GetDebugLineWorldPosition( Vector2 mousePosition )
    {
        if(manager != null && (manager.canvas != null && manager.canvas.worldCamera != null)){
            float distance = Vector3.Distance(manager.canvas.worldCamera.transform.position, manager.canvas.transform.position) * 0.5f;
            return manager.canvas.worldCamera.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, distance));
        }
        return new Vector3(mousePosition.x, mousePosition.y, 0);
    }
    
    /// <summary>
    /// Only world-space canvases project onto the element's plane; for other render modes the
    /// screen point is returned unchanged.
    /// </summary>
    public virtual Vector3 GetDebugLineLayoutPosition( Vector2 mousePosition )
    {
        Vector3 layoutPosition = new Vector3(mousePosition.x, mousePosition.y, 0);
        if(manager.canvas.renderMode == RenderMode.WorldSpace){
            RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, new Vector2(mousePosition.x, mousePosition.y), manager.canvas.worldCamera, out layoutPosition);
        }
        return layoutPosition;
    }
    
    /// <summary>
    /// Converts a screen position into a position relative to the parent's pivot. With scale factor
    /// 2, position (400, 300), parent bottom-left at (100, 50), size 300x200 and pivot 0.5, the
    /// steps give (200, 150), then (150, 125), and finally (0, 25).
    /// </summary>
    public virtual Vector3 GetLocalPosition( Vector2 position, RectTransform parentRectTransform )
    {
        float scaleFactor = manager.GetScaleFactor();
        var localPosition = new Vector3(position.x, position.y, 0) / scaleFactor;
        parentRectTransform.GetWorldCorners(worldCorners);
        localPosition.x = (localPosition.x - worldCorners[0].x / scaleFactor);
        localPosition.y = (localPosition.y - worldCorners[0].y / scaleFactor);
        return new Vector2(
            localPosition.x - parentRectTransform.rect.width * parentRectTransform.pivot.x,
            localPosition.y - parentRectTransform.rect.height * parentRectTransform.pivot.y
        );
    }
    
    /// <summary>
    /// Empty hooks for skin changes that subclasses can override.
    /// </summary>
    public virtual void OnSkinSizeChange( float skinSize )
    {
    }
    
    public virtual void OnSkinIdChange( float skinSize )
    {
    }
}
