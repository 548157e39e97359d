using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Debug = UnityEngine.Debug;

/// <summary>
/// Layout component that owns every top-level element of the default layout; most references are
/// null until InitializeHierarchy creates them, so per-frame code checks them before use.
/// </summary>
[System.Serializable]
public class GUIHierarchyLayoutDefault : GUIHierarchyElement
{
	/// <summary>
	/// Set this to true to request one screenshot: the next Update starts k.imageDrop.DoScreenShot
	/// as a coroutine and clears the flag in the same frame, so the capture runs once per set.
	/// </summary>
	public bool doScreenShot = false;

	/* ----------------------------------------------
	 * EDITOR DATA
	 * ---------------------------------------------- */
	
	/**
	 * Editor-related data.
	 */
	public GUIHierarchyLayoutDefaultEditorStruct editor = new GUIHierarchyLayoutDefaultEditorStruct();

	/* ----------------------------------------------
	 * APPEARANCE SETTINGS
	 * ---------------------------------------------- */
	
	/**
	 *Stores information on which icons, buttons, and menu items the layout must render. 
	 */
	public GUIHierarchyLayoutDefaultAppearanceSettings appearanceSettings = new GUIHierarchyLayoutDefaultAppearanceSettings();

	/**
	 * If true GUI elements will be created in seperate canvases.
	 */
	public bool separateCanvases = true;

	/* ----------------------------------------------
	 * FULLSCREEN SETTINGS
	 * ---------------------------------------------- */
	
	/**
	 * Stores data on fullscreen activation and deactivation.
	 */
	public GUIHierarchyLayoutDefaultFullScreenSettings fullScreenSettings = new GUIHierarchyLayoutDefaultFullScreenSettings();

	/*----------------------------------------------
	 * SHOW ITEM DATA
	 *---------------------------------------------- */
	
	public GUIHierarchyLayoutDefaultShowItemData showItem = new GUIHierarchyLayoutDefaultShowItemData();

	/* ----------------------------------------------
	 * VIRTUAL SCREEN REFERENCE BASE
	 * ---------------------------------------------- */
	
	/**
	 * The base UI element defining the virtual screen rect.
	 */
	public RectTransform virtualScreenBaseReference;
	
	/* ----------------------------------------------
	 * GUI HIERARCHY
	 * ---------------------------------------------- */
	
	public GUIHierarchyElement virtualScreenBase;

	/**
	 * THe fader background image.
	 */
	public RawImage faderImage;

	/**
	 * THe virtual screen.
	 */
	public GUIHierarchyVirtualScreen virtualScreen;

	/// <summary>
	/// Created by CreateWaterMarkLogo as the horizontal layout parent of the logo; with separate
	/// canvases it is later re-parented to the tool bar and control bar canvas.
	/// </summary>
	public GUIHierarchyWaterMarkWrapper waterMarkWrapper;

	/// <summary>
	/// Watermark icon built hidden, with visibility 0 and icon alpha 0. When clicked it sends the
	/// id "WaterMarkLogo", which OnControlIconClick turns into a request to leave fullscreen.
	/// </summary>
	public GUIHierarchyControlIcon waterMarkLogo;

	public bool showWaterMarkLogo = true;

	/**
	 * The control bar.
	 */
	public GUIHierarchyControlBar controlBar;

	/**
	 * The tool bar.
	 */
	public GUIHierarchyToolBar toolBar;

	/**
	 * The pages wrapper.
	 */
	public GUIHierarchyElement pagesWrapper;

	/**
	 * The settings page.
	 */
	public GUIHierarchySettingsPage settingsPage;

	/**
	 * The related items page.
	 */
	public GUIHierarchyRelatedPage relatedPage;

	/**
	 * The info page.
	 */
	public GUIHierarchyInfoPage infoPage;

	/**
	 * The help page.
	 */
	public GUIHierarchyHelpPage helpPage;

	/**
	 * The pages.
	 */
	public GUIHierarchyPage[] pages = new GUIHierarchyPage[0];

	/**
	 * The popup menu.
	 */
	public GUIHierarchyPopupMenu popupMenu;

	/**
	 * The draw tool.
	 */
	public GUIHierarchyWindowDrawTool drawTool;

	/**
	 * The joystick manager.
	 */
	public GUIHierarchyJoystickManager joystickManager;

	/**
	 * The thumbnail manager.
	 */
	public GUIHierarchyThumbnailManager thumbnailManager;

	/**
	 * The popup menu wrapper.
	 */
	public GUIHierarchyElement popupMenuWrapper;

	/**
	 * The text 2D canvas.
	 */
	public Canvas text2DCanvas;
	
	/// <summary>
	/// Added to the overlay canvas in InitializeHierarchy if not assigned; it hides the draw tool's
	/// transform, and OnScreenShot tells it to return to overlay.
	/// </summary>
	public GUIHierarchyWorldSpaceCanvasHandler overlayCanvasWorldSpaceCanvasHandler;
	
	/// <summary>
	/// Added to the text 2D canvas in InitializeHierarchy if not assigned; OnScreenShot sets its
	/// render camera and world position.
	/// </summary>
	public GUIHierarchyWorldSpaceCanvasHandler text2DCanvasWorldSpaceCanvasHandler;

	/**
	 * The text 2D wrapper.
	 */
	public GUIHierarchyElement text2DWrapper;

	/**
	 * The inactive text 2d wrapper.
	 */
	public GUIHierarchyElement inactiveText2DWrapper;

	/**
	 * The CanvasGroup of the inactiveText2DWrapper.
	 */
	public CanvasGroup inactiveText2DWrapperCanvasGroup;

	/**
	 * The hint wrapper.
	 */
	public GUIHierarchyElement hintWrapper;

	/**
	 * Renders specific overlay objects on top of the draw tool.
	 */
	public GUIHierarchyElement drawToolImageWrapper;

	/**
	 * Renders an overlay ui on the draw tool image wrapper.
	 */
	public GUIHierarchyElement overlayUIWrapper;

	/// <summary>
	/// Added to the draw tool image wrapper with alpha 0 when first created;
	/// UpdateWindowWrapperCanvasGroup eases it toward 1 while Time.timeScale is 0 and toward 0
	/// otherwise.
	/// </summary>
	public CanvasGroup drawToolImageCanvasGroup;

	/**
	 * The draw tool image.
	 */
	public GUIHierarchyImage drawToolImage;

	/// <summary>
	/// Screen-sized render texture made by ResetDrawToolImage; it is the target texture of the draw
	/// tool's camera and the texture shown by drawToolImage.
	/// </summary>
	public RenderTexture drawToolRenderTexture;

	/**
	 * The text 2D wrapper canvas group.
	 */
	public CanvasGroup text2DWrapperCanvasGroup;

	/**
	 * The text 2D mirror wrapper.
	 */
	public GUIHierarchyElement text2DMirrorWrapper;

	/**
	 * The text 2D mirror wrapper canvas group.
	 */
	public CanvasGroup text2DMirrorWrapperCanvasGroup;

	/**
	 * The window canvasgroup.
	 */
	public CanvasGroup windowWrapperCanvasGroup;

	/**
	 * The bottom side bar canvasgroup.
	 */
	public CanvasGroup sideBarCanvasGroup;

	/**
	 * The custom UI wrapper.
	 */
	public GUIHierarchyElement customUIWrapper;

	/**
	 * The left side bar.
	 */
	public GUIHierarchySideBar sideBarLeft;

	/**
	 * The right side bar.
	 */
	public GUIHierarchySideBar sideBarRight;

	/**
	 * Current PageType.
	 */
	public PageType pageType = PageType.Unknown;

	/**
	 * True if stereo view is in fullscreen mode.
	 */
	public bool fullScreen = true;

	/**
	 * All kWindows.
	 */
	public kCustomWindow[] customWindows = new kCustomWindow[0];

	/**
	 * All GUIHierarchyWindows.
	 */
	public GUIHierarchyWindow[] guiHierarchyWindows = new GUIHierarchyWindow[0];

	/**
	 * All kText2D.
	 */
	public kText2D[] text2Ds = new kText2D[0];

	/**
	 * All GUIHierarchyText2D.
	 */
	public GUIHierarchyText2D[] guiHierarchyText2Ds = new GUIHierarchyText2D[0];

	/// <summary>
	/// Single hint element made in CreateGUIHierarchyText2Ds and handed to every text wrapper;
	/// clicks, scrolls and pointer-down events are forwarded to it.
	/// </summary>
	public GUIHierarchyHint guiHierarchyHint;

	/// <summary>
	/// Per-icon rules read by UpdateIconPositions: a rule with a matching iconId can move that icon
	/// between the tool bar and the control bar and sets its order.
	/// </summary>
	public GUIHierarchyLayoutDefaultIconPositionSettings[] iconPositionSettings = new GUIHierarchyLayoutDefaultIconPositionSettings[0];

	/// <summary>
	/// Fade rate for window alpha, in interpolation units per second. At 0, SetWindowAlpha applies
	/// the new alpha at once; at 2, a full fade takes half a second.
	/// </summary>
	public float windowAlphaChangeSpeed = 0f;
	/// <summary>
	/// Lerp progress from originalWindowAlpha to desiredWindowAlpha. SetWindowAlpha resets it to 0
	/// and UpdateWindowAlpha advances it.
	/// </summary>
	protected float windowAlphaInterpolation = 0f;
	protected float originalWindowAlpha = 0f;
	protected float desiredWindowAlpha = 1f;

	/// <summary>
	/// Page chosen by ShowPage, or null for PageType.Unknown. UpdateCurrentPage drives tool button
	/// states from it and RegisterPointerClick forwards clicks to it.
	/// </summary>
	protected GUIHierarchyPage currentPage;

	/// <summary>
	/// Fullscreen value last acted on. Update compares fullScreen against it to detect manual
	/// changes, and UpdateFullscreenSettings compares against it to decide whether to raise
	/// fullscreen events.
	/// </summary>
	protected bool lastFullScreen;

	/// <summary>
	/// Page type shown last; UpdatePageType hides this page before showing a new one.
	/// </summary>
	protected PageType lastPageType = PageType.Unknown;

	/// <summary>
	/// Page id from kGlobals last mapped to a page type, so the mapping only reruns when the id
	/// changes.
	/// </summary>
	protected string lastPageId;

	/// <summary>
	/// Width, in canvas units, taken from the virtual screen on the side where a visible page sits;
	/// recomputed from 0 in every UpdateVirtualScreen call.
	/// </summary>
	protected float pageOffsetSize = 0;

	/// <summary>
	/// Timed debug outlines; UpdateDebugLines fades each entry by its remaining lifetime and sets
	/// it to null once alpha reaches 0.
	/// </summary>
	protected GUIHierarchyElementDebugRectData[] debugRects = new GUIHierarchyElementDebugRectData[0];

	/**
	 * True if the layout has been initialized.
	 */
	protected bool layoutInitialized = false;

	/// <summary>
	/// Found on or added to this GameObject in InitializeLayout and shared with k.input and
	/// k.textHint. While it is null, SetMouseOver reports nothing.
	/// </summary>
	protected InputInterface inputInterface;
	
	/// <summary>
	/// Virtual screen bounds in whole screen pixels; left and right come from world x, and top and
	/// bottom are measured down from the top edge of the screen.
	/// </summary>
	protected RectOffset virtualScreenRectOffset;
	
	/// <summary>
	/// Canvas data made by CreateCanvasData. The fields from here to windowCanvas are set only when
	/// separateCanvases is true, so readers check them for null.
	/// </summary>
	protected GUIHierarchyCanvasData pageCanvas;
	protected GUIHierarchyCanvasData text2DCanvasData;
	protected GUIHierarchyCanvasData overlayCanvasData;
	protected GUIHierarchyCanvasData sideBarCanvas;
	protected GUIHierarchyCanvasData customUICanvas;
	protected GUIHierarchyCanvasData toolBarControlBarCanvas;
	protected GUIHierarchyCanvasData windowCanvas;
	/// <summary>
	/// Scratch reference reused by SetPageButton so each button cast needs no new local.
	/// </summary>
	protected GUIHierarchyToolButton tempToolButton;
	protected GUIHierarchyControlIcon tempControlIcon;

	/**
	 * Store the current window alpha so we don't keep instantiating Color structs.
	 */
	protected float currentWindowAlpha = 1f;

    /**
     * Is the full screen mode same as kGlobals.fullScreen?
     */
    protected bool globalsFullscreen = true;

	/// <summary>
	/// Windows still waiting for the layout rect, virtual screen or window canvas reference.
	/// UpdateMissingReferenceGUIHierarchyWindows drains the list once all of these exist.
	/// </summary>
	protected GUIHierarchyWindow[] missingReferenceGUIHierarchyWindows = new GUIHierarchyWindow[0];

	/// <summary>
	/// Non-mirror text wrappers that are currently shown. The depth-order arrays hold indexes into
	/// this array, so those arrays are rebuilt whenever it changes.
	/// </summary>
	protected GUIHierarchyText2D[] activeText2Ds = new GUIHierarchyText2D[0];

	/// <summary>
	/// Scratch list used while merging pending activation requests into a new activeText2Ds.
	/// </summary>
	protected GUIHierarchyText2D[] tempActiveText2Ds = new GUIHierarchyText2D[0];

	protected GUIHierarchyText2D[] allText2Ds = new GUIHierarchyText2D[0];

	/// <summary>
	/// Queued activation requests from RegisterText2DActive; UpdateText2DActivation empties it.
	/// </summary>
	protected GUIHierarchyText2D[] text2DToActivate = new GUIHierarchyText2D[0];

	/// <summary>
	/// Queued deactivation requests; an entry here overrides the same text in the activation and
	/// active lists when they are merged.
	/// </summary>
	protected GUIHierarchyText2D[] text2DToDeactivate = new GUIHierarchyText2D[0];

	protected Vector3 text2DScreenPosition;

	protected GUIHierarchyText2D text2DAtThisDepth;

	/// <summary>
	/// Set by UpdateText2DDepth when the depth order of overlapping texts differs from their
	/// current sibling order.
	/// </summary>
	protected bool orderChange = false;
	
	/**
	 * Are any screens fading to full black?
	 */
	protected float currentFadeScreenAlpha = 0f;
	
	/**
	 * All FadeScreens instanced in the scene.
	 */
	protected FadeScreen[] fadeScreens = new FadeScreen[0];
	
	/**
	 * All kLines.
	 */
	protected kLine[] lines = new kLine[0];
	
	/// <summary>
	/// Alpha last sent to the lines, so UpdateLinesAlpha only loops over them when the value
	/// changes.
	/// </summary>
	protected float linesAlpha = 0f;

	/**
	 * Holds transition data for the current transition.
	 */
	protected TransitionStruct currentCameraTransition;
	
	/**
	 * Stores data for debug lines.
	 */
	protected GUIHierarchyElementDebugLineData[] newDebugLines = new GUIHierarchyElementDebugLineData[0];

	/**
	 * All GUIHierarchyVirtualScreenLinks.
	 */
	protected GUIHierarchyVirtualScreenLink[] allGUIHierarchyVirtualScreenLinks = new GUIHierarchyVirtualScreenLink[0];

	/**
	 * All canvases.
	 */
	protected Canvas[] allCanvases = new Canvas[0];

	/**
	 * All world canvases.
	 */
	protected CanvasGroup[] worldCanvasGroups = new CanvasGroup[0];
	/// <summary>
	/// Recomputed each frame at the start of UpdateText2DWrapperCanvasGroups from kGlobals.vr or
	/// kGlobals.split. UpdateWindowWrapperCanvasGroup reads it later in the same Update.
	/// </summary>
	private bool vrMode;
	/// <summary>
	/// Animation player found in the previous fullscreen check. A change from null to non-null
	/// clears the user fullscreen preference.
	/// </summary>
	private kAnimationPlayer currentAnimationPlayer;
	private kAnimationPlayer[] allAnimationPlayers = new kAnimationPlayer[0];
	/// <summary>
	/// Set by logo clicks so the next UpdateFullscreenSettings raises fullscreen events even when
	/// the value did not change; cleared at the end of that call.
	/// </summary>
	private bool forceFullScreenChange = false;
	private bool gotActiveWorldCanvas;
	private CanvasGroup tempCanvasGroup;
	/// <summary>
	/// Base multiplier for text wrapper alpha, set via SetText2DAlpha; the fade screen alpha is
	/// subtracted from it before the global text fade is applied.
	/// </summary>
	private float text2DAlpha = 1f;

	/**
	 * Alpa of ui elements shared between animation players.
	 */
	private float animatedFadeScreenAlpha;

	/**
	 * Alpha of ui elements shared between animation players and transitions.
	 */
	private float transitionFadeScreenAlpha;
	
	/// <summary>
	/// Global text visibility fade driven by kGlobals.texts: the current value, the target (0 or
	/// 1), the last target seen, the lerp end points, and the lerp progress.
	/// </summary>
	private float globalsTextsAlpha = 0f;
	private float desiredGlobalsTextsAlpha = 0f;
	private float lastDesiredGlobalsTextsAlpha = 0f;
	private float globalsTextsAlphaLerpFrom = 0f;
	private float globalsTextsAlphaLerpTo = 1f;
	private float globalsTextsAlphaLerpProgress = 0f;
	/// <summary>
	/// Scratch state for the selection sort in UpdateText2DDepth.
	/// </summary>
	private float lastDepth = 0;
	private float minimumDepth = 0;
	private int minimumDepthIndex = 0;
	/// <summary>
	/// Active texts that overlap at least one other active text this frame, together with their
	/// indexes in activeText2Ds; rebuilt each frame by UpdateText2DIntersection.
	/// </summary>
	private GUIHierarchyText2D[] intersectingActiveText2Ds = new GUIHierarchyText2D[0];
	private int[] intersectingActiveText2DIndexes = new int[0];
	/// <summary>
	/// Target draw order as indexes into activeText2Ds: position 0 is drawn first, the last
	/// position is drawn on top.
	/// </summary>
	private int[] text2DDepthOrder = new int[0];
	/// <summary>
	/// Current draw order read back from sibling indexes; it is compared with text2DDepthOrder to
	/// detect a needed reorder.
	/// </summary>
	private int[] lastText2DDepthOrder = new int[0];
	private int[] filteredText2DDepthOrder = new int[0];
	private int[] filteredLastText2DDepthOrder = new int[0];
	/// <summary>
	/// While true, only overlapping texts take part in the order comparison, so texts that do not
	/// overlap cannot trigger a reorder.
	/// </summary>
	private bool updateOnlyIntersectingDepth = true;
	private int[] missingDepthIndexes;
	private float thisActiveText2DDepth = 0f;
	private bool indexFound = false;
	private Rect textRect1;
	private Rect textRect2;
	// DEBUG
	public GUIHierarchyElement DEBUGhierarchyElement;
	/// <summary>
	/// Runs before Start. The animation players and canvases are collected only here, so objects of
	/// those types created later are not seen by GetCurrentAnimationPlayer or GetWorldCanvasGroups.
	/// </summary>
	public override void Awake ()
	{
		base.Awake ();
		virtualScreenRectOffset = new RectOffset(0, 0, 0, 0);
		// Seeds the remembered global fullscreen state, so UpdateFullscreen only reacts to later
		// changes.
		globalsFullscreen = kGlobals.fullScreen;
		allAnimationPlayers = (kAnimationPlayer[])FindObjectsOfType(typeof(kAnimationPlayer));
		allCanvases = (Canvas[])FindObjectsOfType(typeof(Canvas));
		GetWorldCanvasGroups();
		lastFullScreen = fullScreen;
	}

	/// <summary>
	/// Rebuilds worldCanvasGroups from the canvases found in Awake. Only world-space canvases with
	/// a CanvasGroup on the same GameObject are kept.
	/// </summary>
	public virtual void GetWorldCanvasGroups ()
	{
		int i;
		worldCanvasGroups = new CanvasGroup[0];
		for(i=0;i<allCanvases.Length;i++){
			if(allCanvases[i].renderMode==RenderMode.WorldSpace)
			{
				tempCanvasGroup = (CanvasGroup)allCanvases[i].gameObject.GetComponent(typeof(CanvasGroup));
				if(tempCanvasGroup!=null)
					worldCanvasGroups = worldCanvasGroups	.AddArrays(new CanvasGroup[]{tempCanvasGroup});
			}
		}
	}

	/// <summary>
	/// Collects existing GUI windows before hierarchy setup, so CreateGUIHierarchyWindows can skip
	/// custom windows that already have one, then registers this object as an event receiver.
	/// </summary>
	public override void Start ()
	{
		base.Start ();
		GetGUIHierarchyWindows();
		if(text2DCanvas)
			manager.AddCanvasData(text2DCanvas, "text2D");
		k.events.AddToReceivers(gameObject, MessageSendingMethod.Send, false);
	}
	
	/// <summary>
	/// Runs after every Update, so the virtual screen is sized with this frame's bar sizes, page
	/// visibility and RTL setting.
	/// </summary>
	public virtual void LateUpdate ()
	{
		UpdateVirtualScreen();
	}

	/// <summary>
	/// Hides the virtual screen while any world-space canvas group both blocks raycasts and is
	/// interactable, and shows it again once none does.
	/// </summary>
	public virtual void UpdateWorldCanvases ()
	{
		if(virtualScreen!=null){
			int i;
			gotActiveWorldCanvas = false;
			for(i=0;i<worldCanvasGroups.Length;i++){
				if(worldCanvasGroups[i].blocksRaycasts&&worldCanvasGroups[i].interactable)
				{
					gotActiveWorldCanvas = true;
					virtualScreen.visibility = 0f;
					break;
				}
			}
			if(!gotActiveWorldCanvas)
				virtualScreen.visibility = 1f;
		}
	}
	
	/// <summary>
	/// The steps run in a set order. Text activation precedes the intersection and depth steps
	/// because they index activeText2Ds. The text wrapper alphas set vrMode, which the window step
	/// reads. UpdateFadeScreens runs after the text alpha is computed, so text alpha uses the
	/// previous frame's fade value.
	/// </summary>
	public override void Update ()
	{
		base.Update ();
		// A change to fullScreen made outside this class, for example through OnFullScreen, is
		// saved as the user's preference, so UpdateFullscreenSettings keeps it unless drawing or a
		// screenshot forces fullscreen.
		if(!kGlobals.vrHeadsetMode && fullScreen!=lastFullScreen){
			fullScreenSettings.preferUserSettings = true;
			fullScreenSettings.userSettings = fullScreen;
			SetFullScreen(fullScreen);
			lastFullScreen = fullScreen;
		}
		UpdatePageType();
		UpdateShowItem();
		UpdateInitialization();
		UpdateText2DActivation();
		UpdateText2DIntersection();
		UpdateText2DDepth();
		UpdateText2DWrapperCanvasGroups();
		UpdateWindowWrapperCanvasGroup();
		UpdateCustomWindows();
		UpdateCurrentPage();
		UpdateFadeScreens();
		UpdateWindowAlpha();
		if(!kGlobals.vrHeadsetMode)
		{
			UpdateFullscreenSettings();
			UpdateFullscreen();
		}
		UpdateWorldCanvases();
		if(missingReferenceGUIHierarchyWindows.Length>0)
			UpdateMissingReferenceGUIHierarchyWindows();
		// The watermark logo still gets its update while the control bar component is disabled.
		if(controlBar!=null && !controlBar.enabled)
			controlBar.UpdateWaterMarkLogo();
		
		if(doScreenShot){
			StartCoroutine(k.imageDrop.DoScreenShot());
			doScreenShot = false;
		}
	}

	/// <summary>
	/// Decides fullScreen from kGlobals and the active animation player. When a user preference
	/// exists and no drawing or screenshot is active, the preference wins. Otherwise fullscreen is
	/// on if any of drawing, split view, animation player or screenshot asks for it. Example:
	/// preference false while drawing gives fullscreen true.
	/// </summary>
	public virtual void UpdateFullscreenSettings ()
	{
		fullScreenSettings.screenshotSettings = kGlobals.screenshot;
		fullScreenSettings.drawToolSettings = kGlobals.drawing;
		fullScreenSettings.stereoViewSettings = kGlobals.split;
		fullScreenSettings.animationPlayerSettings = GetCurrentAnimationPlayerFullScreenSettings();
		// Unless the preference is set to hold always, a changed user setting of false drops the
		// preference, and the automatic rule takes over.
		if(!fullScreenSettings.preferUserSettingsAlways && 
		   fullScreenSettings.UserSettingsChanged() && 
		   !fullScreenSettings.userSettings)
		{
			fullScreenSettings.preferUserSettings = false;
		}
		if(fullScreenSettings.preferUserSettings&&
		   !fullScreenSettings.drawToolSettings&&
		   !fullScreenSettings.screenshotSettings
		   )
		{
			fullScreen = fullScreenSettings.userSettings;
		}
		else
		{
			fullScreen = 
				fullScreenSettings.drawToolSettings||
					fullScreenSettings.stereoViewSettings||
					fullScreenSettings.animationPlayerSettings||
					fullScreenSettings.screenshotSettings;
		}
		// Events fire once per change, or on a forced change from a logo click; lastFullScreen is
		// updated first so the same change is not reported again.
		if(fullScreen!=lastFullScreen||forceFullScreenChange)
		{
			lastFullScreen = fullScreen;
			k.events.DoLogoClick(fullScreen);
			kService.control.SetFullScreen(fullScreen);
			kService.events.DoFullScreen(fullScreen);
		}
		forceFullScreenChange = false;
	}
	
	/// <summary>
	/// Returns the first enabled player among those found in Awake, or null if none is enabled.
	/// </summary>
	public virtual kAnimationPlayer GetCurrentAnimationPlayer ()
	{
		int i;
		for(i=0;i<allAnimationPlayers.Length;i++)
			if(allAnimationPlayers[i].enabled)
				return allAnimationPlayers[i];
		return null;
	}

	/// <summary>
	/// Returns the current player's fullscreen wish, or false if there is no player. When a player
	/// first appears, the user preference is cleared so the player's wish applies.
	/// </summary>
	public virtual bool GetCurrentAnimationPlayerFullScreenSettings ()
	{
		if(currentAnimationPlayer==null&&GetCurrentAnimationPlayer()!=null)
			fullScreenSettings.preferUserSettings = false;
		currentAnimationPlayer = GetCurrentAnimationPlayer();
		if(currentAnimationPlayer!=null)
			return currentAnimationPlayer.GetCurrentFullscreenSettings();
		return false;
	}
	
	/// <summary>
	/// Shows or hides both bars when kGlobals.fullScreen changes. The new value is recorded even
	/// when a bar is missing, so the change is not replayed later.
	/// </summary>
	public virtual void UpdateFullscreen ()
	{
		if(kGlobals.fullScreen!=globalsFullscreen)
		{
			if(toolBar!=null&&controlBar!=null)
			{
				if(kGlobals.fullScreen)
				{
					toolBar.Hide();
					controlBar.Hide();
				}
				else
				{
					toolBar.Show();
					controlBar.Show();
				}
			}
			globalsFullscreen = kGlobals.fullScreen;
		}
	}

	/// <summary>
	/// Runs the layout setup once, on the first Update in which the service exists and reports it
	/// is initialized, then applies the skin chosen by kSkinManager.
	/// </summary>
	public virtual void UpdateInitialization ()
	{
		if(k.service!=null&&k.service.IsInitialized()&&!layoutInitialized)
		{
			InitializeLayout();
			manager.SetSkinIndex(kSkinManager.skinId);
			layoutInitialized = true;
		}
	}

	/**
	 * Performs layout initialization.
	 */
	public virtual void InitializeLayout ()
	{
		// Setup that needs the service: optional forced windowed mode, RTL sync, showing the side
		// bars, the shared input interface, and the scene's fade screens and lines.
		if(fullScreenSettings.disableOnInitialization)
			SetFullScreen(false);
		// Copies the right-to-left flag from service data only when it differs.
		if(manager.isRTL!=kService.data.IsRightToLeft())
			manager.isRTL = kService.data.IsRightToLeft();
		if(sideBarLeft!=null)
			sideBarLeft.Show();
		if(sideBarRight!=null)
			sideBarRight.Show();

		// Reuses an InputInterface already on this GameObject if one exists; otherwise adds one,
		// so there is one per layout.
		inputInterface = (InputInterface)gameObject.GetComponent(typeof(InputInterface));
		if(!inputInterface)
			inputInterface = (InputInterface)gameObject.AddComponent(typeof(InputInterface));
		k.input.SetInputInterface(inputInterface);
		k.textHint.SetInputInterface(inputInterface);
		// Fade screens and lines are collected only at this point, so ones created later are not
		// faded or dimmed.
		fadeScreens = (FadeScreen[])FindObjectsOfType(typeof(FadeScreen));
		lines = (kLine[])FindObjectsOfType(typeof(kLine));
	}

	/**
	 * Software presentation settings are sometimes called BEFORE the layout is
	 * initialized, so we need to callback when we have properly initialized and
	 * show stuff we need to show.
	 */
	public virtual void UpdateShowItem ()
	{
		// Each flag is a one-time request that may be set before the target element exists; it is
		// handled on the next Update and then cleared, so a request shows its element once.
		if(showItem.controlBar)
		{
			controlBar.Show();
			showItem.controlBar = false;
		}
		if(showItem.toolBar)
		{
			toolBar.Show();
			showItem.toolBar = false;
		}
		if(showItem.settingsPage)
		{
			settingsPage.Show();
			showItem.settingsPage = false;
		}
		if(showItem.relatedPage)
		{
			relatedPage.Show();
			showItem.relatedPage = false;
		}
		if(showItem.infoPage)
		{
			infoPage.Show();
			showItem.infoPage = false;
		}
		if(showItem.helpPage)
		{
			helpPage.Show();
			showItem.helpPage = false;
		}
		if(showItem.popupMenu)
		{
			popupMenu.Show();
			showItem.popupMenu = false;
		}
		if(showItem.sideBarLeft)
		{
			sideBarLeft.Show();
			showItem.sideBarLeft = false;
		}
		if(showItem.sideBarRight)
		{
			sideBarRight.Show();
			showItem.sideBarRight = false;
		}
	}

	/// <summary>
	/// Stores the base text alpha; UpdateText2DWrapperCanvasGroups applies it on the next frame.
	/// </summary>
	public virtual void SetText2DAlpha (float _text2DAlpha)
	{
		text2DAlpha = _text2DAlpha;
	}

	/// <summary>
	/// Array form for event callers; the first element must be a bool.
	/// </summary>
	public virtual void SetFullScreen (object[] @params)
	{
		bool _fullScreen = (bool)@params[0];
		SetFullScreen(_fullScreen);
	}
	
	/// <summary>
	/// Sets the field and shows or hides both bars to match. lastFullScreen is left unchanged, and
	/// Update and UpdateFullscreenSettings compare against it to decide whether to record a
	/// preference or raise fullscreen events.
	/// </summary>
	public virtual void SetFullScreen (bool _fullScreen){
		fullScreen = _fullScreen;
		if(toolBar)
			if(fullScreen)
				toolBar.Hide();
			else
				toolBar.Show();
		if(controlBar)
			if(fullScreen)
				controlBar.Hide();
			else
				controlBar.Show();
	}

	/**
	 * Creates new canvas data.
	 */
	public virtual GUIHierarchyCanvasData CreateCanvasData (string _id, GUIHierarchyElement[] _transferedElements){
		// Builds a new canvas GameObject next to the manager, copying render mode, pixel-perfect,
		// raycaster and scaler settings from the manager's main canvas. The main canvas sorting
		// order is set to 1 and the new one gets the current canvas count plus 1, so each later
		// canvas draws above earlier ones. Example: with 3 canvas data entries, the canvas is
		// named "3_canvas_sidebar" with sorting order 4.
		GUIHierarchyCanvasData existingCanvasData = manager.GetCanvasData(manager.canvas);

		manager.canvas.sortingOrder = 1;
		
		GUIHierarchyCanvasData _canvasData = null;
		GameObject _canvas = new GameObject(manager.canvasData.Length+"_canvas_"+_id);
		_canvas.transform.parent = manager.transform.parent;
		_canvas.transform.localPosition = Vector3.zero;
		_canvas.transform.localRotation = Quaternion.identity;
		
		Canvas _canvasCanvas = (Canvas)_canvas.AddComponent(typeof(Canvas));
		_canvasCanvas.renderMode = existingCanvasData.canvas.renderMode;
		_canvasCanvas.pixelPerfect = existingCanvasData.canvas.pixelPerfect;
		_canvasCanvas.sortingOrder = manager.canvasData.Length + 1;
		
		UnityEngine.UI.GraphicRaycaster _canvasGraphicRaycaster = (UnityEngine.UI.GraphicRaycaster)_canvas.AddComponent(typeof(UnityEngine.UI.GraphicRaycaster));
		_canvasGraphicRaycaster.ignoreReversedGraphics = existingCanvasData.graphicRaycaster.ignoreReversedGraphics;
		_canvasGraphicRaycaster.blockingObjects = existingCanvasData.graphicRaycaster.blockingObjects;

		UnityEngine.UI.CanvasScaler _canvasCanvasScaler = (UnityEngine.UI.CanvasScaler)_canvas.AddComponent(typeof(UnityEngine.UI.CanvasScaler));
		_canvasCanvasScaler.uiScaleMode = existingCanvasData.canvasScaler.uiScaleMode;
		_canvasCanvasScaler.scaleFactor = existingCanvasData.canvasScaler.scaleFactor;
		_canvasCanvasScaler.referencePixelsPerUnit = existingCanvasData.canvasScaler.referencePixelsPerUnit;
		
		// Adds a virtualScreenBase and virtualScreen pair that mirrors the main hierarchy, so
		// moved elements keep the same parent role; UpdateCanvasData keeps the pair in step.
		GUIHierarchyElement _canvasVirtualScreenBase = manager.CreateGUIHierarchyElement("virtualScreenBase_"+_id, _canvasCanvas.gameObject.transform);
		_canvasVirtualScreenBase.CreateRectTransformData(TextAnchor.MiddleCenter, TextAnchor.LowerLeft, Vector2.zero);
		
		GUIHierarchyElement _canvasVirtualScreen = manager.CreateGUIHierarchyElement("virtualScreen_"+_id, _canvasVirtualScreenBase.gameObject.transform);
		_canvasVirtualScreen.CreateRectTransformData(TextAnchor.MiddleCenter, TextAnchor.LowerLeft, Vector2.zero);

		_canvasData = manager.AddCanvasData(_canvasCanvas, _id, _canvasVirtualScreenBase, _canvasVirtualScreen);

		// Pixel-perfect is on only at the High performance level and only when the desired skin
		// size is exactly 1; Medium and Low turn it off.
		PerformanceLevel performanceLevel = k.performance.level;
        if (performanceLevel == PerformanceLevel.High)
            manager.SetPixelPerfect(_canvasData, manager.desiredSkinSize == 1f);
        else if (performanceLevel == PerformanceLevel.Medium)
            manager.SetPixelPerfect(_canvasData, false);
        else if (performanceLevel == PerformanceLevel.Low)
            manager.SetPixelPerfect(_canvasData, false);

		TransferElements(_canvasData, _transferedElements);

		return _canvasData;
	}

	/**
	 * Transfer elements from this layout to the new canvas.
	 */
	public virtual void TransferElements (GUIHierarchyCanvasData canvasData, GUIHierarchyElement[] transferedElements){
		// Re-parents each element to the matching slot in the new canvas. It walks up the
		// ancestors and, at each level, checks the main virtual screen before the virtual screen
		// base, so an element under virtualScreen, which lies inside the base, lands in the new
		// virtualScreen. Anything else goes to the canvas root, and null entries are skipped.
		// Example: a side bar built under virtualScreen goes to the new virtualScreen; the tool
		// bar, a direct child of the layout, goes to the canvas root.
		bool _transformOnVirtualScreen = false;
		bool _transformOnVirtualScreenBase = false;
		Transform _transformParent = null;
		int i;
		for(i=0;i<transferedElements.Length;i++)
		{
			if(transferedElements[i]!=null)
			{
				_transformOnVirtualScreen = false;
				_transformOnVirtualScreenBase = false;
				_transformParent = transferedElements[i].transform.parent;
				while(_transformParent!=null)
				{
					if(_transformParent==virtualScreen.transform){
						_transformOnVirtualScreen = true;
						break;
					}
					if(_transformParent==virtualScreenBase.transform){
						_transformOnVirtualScreenBase = true;
						break;
					}
					_transformParent = _transformParent.parent;
				}
				if(_transformOnVirtualScreen)
					transferedElements[i].SetParent((RectTransform)canvasData.virtualScreen.transform);
				else if(_transformOnVirtualScreenBase)
					transferedElements[i].SetParent((RectTransform)canvasData.virtualScreenBase.transform);
				else
					transferedElements[i].SetParent((RectTransform)canvasData.canvas.transform);
			}
		}
	}
	
	/**
	 * Update sync from orginal GUI Hierarchy. 
	 */
	public virtual void UpdateCanvasData (){
		// Copies main-hierarchy geometry onto every extra canvas. Each base takes the vertical
		// offsets and height but the horizontal pivot of the main base. Each virtual screen takes
		// the horizontal position, offsets, pivot and width of the main virtual screen. The
		// vertical extent comes from the bars, the horizontal one from the page offset.
		int i = 0;
		for(i=0;i<manager.canvasData.Length;i++)
		{
			if(manager.canvasData[i]!=null)
			{
				if(manager.canvasData[i].virtualScreenBase!=null)
				{
					RectTransform baseRect = manager.canvasData[i].virtualScreenBase.rectTransform;
					baseRect.offsetMin = new Vector2(baseRect.offsetMin.x, virtualScreenBase.rectTransform.offsetMin.y);
					baseRect.offsetMax = new Vector2(baseRect.offsetMax.x, virtualScreenBase.rectTransform.offsetMax.y);
					baseRect.sizeDelta = new Vector2(baseRect.sizeDelta.x, virtualScreenBase.rectTransform.sizeDelta.y);
					baseRect.pivot = new Vector2(virtualScreenBase.rectTransform.pivot.x, baseRect.pivot.y);
				}
				if(manager.canvasData[i].virtualScreen!=null)
				{
					RectTransform screenRect = manager.canvasData[i].virtualScreen.rectTransform;
					screenRect.anchoredPosition = new Vector2(virtualScreen.rectTransform.anchoredPosition.x, screenRect.anchoredPosition.y);
					screenRect.offsetMin = new Vector2(virtualScreen.rectTransform.offsetMin.x, screenRect.offsetMin.y);
					screenRect.offsetMax = new Vector2(virtualScreen.rectTransform.offsetMax.x, screenRect.offsetMax.y);
					screenRect.pivot = new Vector2(virtualScreen.rectTransform.pivot.x, screenRect.pivot.y);
					screenRect.sizeDelta = new Vector2(virtualScreen.rectTransform.sizeDelta.x, screenRect.sizeDelta.y);
				}
			}
		}
	}

	/// <summary>
	/// Without a reference rect, fits the base between the bars. The bottom offset is control bar
	/// height × (1 − pivot.y), and the top offset is −(tool bar height − 4) × tool bar pivot.y.
	/// Example: control bar 44 with pivot.y 0 and tool bar 48 with pivot.y 1 give offsets 44 and
	/// −44, and a sizeDelta.y of −88.
	/// </summary>
	public virtual void UpdateVirtualScreenBase ()
	{
		if(virtualScreenBaseReference==null)
		{
			float _toolBarOffsetDelta = toolBar.rectTransform.sizeDelta.y - 4;
			float _controlBarOffsetDelta = controlBar.rectTransform.sizeDelta.y;
			float _controlBarPivot = _controlBarOffsetDelta*(1-controlBar.rectTransform.pivot.y);
			
			virtualScreenBase.rectTransform.offsetMin = new Vector2(virtualScreenBase.rectTransform.offsetMin.x, _controlBarPivot);
			virtualScreenBase.rectTransform.offsetMax = new Vector2(virtualScreenBase.rectTransform.offsetMax.x, _toolBarOffsetDelta*toolBar.rectTransform.pivot.y*-1);
			virtualScreenBase.rectTransform.sizeDelta = new Vector2(virtualScreenBase.rectTransform.sizeDelta.x, virtualScreenBase.rectTransform.offsetMin.y*-1+virtualScreenBase.rectTransform.offsetMax.y);
			// On an odd canvas height, for example 1081, the base is moved up by half a unit.
			if(manager.GetCanvasRectTransform().rect.height%2>0){
				virtualScreenBase.rectTransform.anchoredPosition = new Vector2(virtualScreenBase.rectTransform.anchoredPosition.x, virtualScreenBase.rectTransform.anchoredPosition.y-(-0.5f));
			}
		}
		else
		{
			// With a reference rect, its offsets, size and anchored position are copied unchanged.
			virtualScreenBase.rectTransform.offsetMin = virtualScreenBaseReference.offsetMin;
			virtualScreenBase.rectTransform.offsetMax = virtualScreenBaseReference.offsetMax;
			virtualScreenBase.rectTransform.sizeDelta = virtualScreenBaseReference.sizeDelta;
			virtualScreenBase.rectTransform.anchoredPosition = virtualScreenBaseReference.anchoredPosition;
		}
	}

	public virtual void UpdateVirtualScreen (){
		// Does nothing until the base, screen and both bars exist, since the base size comes from
		// the bar rects.
		if(virtualScreenBase&&virtualScreen&&controlBar && toolBar)
		{
			int i;
			UpdateVirtualScreenBase();
			if(!k.service.UsingOnGUI())
			{
				// World corners come in Unity's order: bottom-left, top-left, top-right,
				// bottom-right. Top and bottom are turned into distances from the top of the
				// screen. Example: Screen.height 1080 and a top-left y of 1036 give top = 44.
				virtualScreen.rectTransform.GetWorldCorners(virtualScreen.worldCorners);
				virtualScreenRectOffset.left = (int)virtualScreen.worldCorners[0].x;
				virtualScreenRectOffset.right = (int)virtualScreen.worldCorners[2].x;
				virtualScreenRectOffset.top = (int)(Screen.height-virtualScreen.worldCorners[1].y);
				virtualScreenRectOffset.bottom = (int)(Screen.height-virtualScreen.worldCorners[0].y);
				k.screen.SetVirtualScreenRect(virtualScreenRectOffset);
			}
			// Finds how far a visible page reaches into the screen from its side. A page counts
			// when its pivot.x differs from the side value (0 for LTR, 1 for RTL). The largest
			// |pivot.x − side| × width is kept, and 4 × skinSize is taken off after each counted
			// page. Example: one LTR page, width 300, pivot.x 1, skin size 1 gives 296.
			pageOffsetSize = 0;
			float _mirror = 0;
			if(manager.isRTL) _mirror=1; else _mirror=0;
			for(i=0;i<pages.Length;i++)
				if(!pages[i].IsConcealed())
					if(pages[i].rectTransform.pivot.x-_mirror!=0)
					{
						pageOffsetSize = Mathf.Max(pageOffsetSize, Mathf.Abs(pages[i].rectTransform.pivot.x-_mirror)*pages[i].rectTransform.rect.width);
						pageOffsetSize-=4*manager.skinSize;
					}
			RectTransform screenRect = virtualScreen.rectTransform;
			RectTransform baseRect = virtualScreenBase.rectTransform;
			// In RTL the left edge of the virtual screen is pushed right by pageOffsetSize; in LTR
			// the right edge is pulled left. Both cases set the vertical anchored position and
			// pivots to 0.
			if(manager.isRTL)
			{
				screenRect.anchoredPosition = new Vector2(pageOffsetSize, screenRect.anchoredPosition.y);
				screenRect.anchoredPosition = new Vector2(screenRect.anchoredPosition.x, 0);
				baseRect.pivot = new Vector2(0, baseRect.pivot.y);
				screenRect.pivot = new Vector2(0, screenRect.pivot.y);
				screenRect.offsetMax = new Vector2(0, screenRect.offsetMax.y);
				screenRect.offsetMin = new Vector2(pageOffsetSize, screenRect.offsetMin.y);
			}
			else
			{
				screenRect.anchoredPosition = new Vector2(0, screenRect.anchoredPosition.y);
				screenRect.anchoredPosition = new Vector2(screenRect.anchoredPosition.x, 0);
				baseRect.pivot = new Vector2(0, baseRect.pivot.y);
				screenRect.pivot = new Vector2(0, screenRect.pivot.y);
				screenRect.offsetMin = new Vector2(0, screenRect.offsetMin.y);
				screenRect.offsetMax = new Vector2(pageOffsetSize*-1, screenRect.offsetMax.y);
			}
			// The width delta is set last and matches the page offset on either side, then the
			// extra canvases are synced.
			screenRect.sizeDelta = new Vector2(pageOffsetSize*-1, screenRect.sizeDelta.y);

			UpdateCanvasData();
		}
	}

	/**
	 * Update the current page.
	 */
	public virtual void UpdatePageType (){
		// Maps the global page id to a page type only when the id changes. Unmatched ids,
		// including null, give Unknown.
		if(kGlobals.pageId!=lastPageId)
		{
			string _pageId = kGlobals.pageId;
			if(_pageId== kConstants.PAGE_ID_HELP)
				pageType = PageType.Help;
			else if(_pageId==kConstants.PAGE_ID_INFO)
				pageType = PageType.Info;
			else if(_pageId==kConstants.PAGE_ID_RELATED)
				pageType = PageType.Related;
			else if(_pageId==kConstants.PAGE_ID_SETTINGS)
				pageType = PageType.Settings;
			else if(_pageId=="search")
				pageType = PageType.Menu3DSearch;
			else 
				pageType = PageType.Unknown;
			lastPageId = kGlobals.pageId;
		}
		// Hides the old page before showing the new one. Menu3DSearch has no case in either
		// switch, so no page is shown or hidden and currentPage keeps its old value.
		if(pageType!=lastPageType){
			HidePage(lastPageType);
			ShowPage(pageType);
			lastPageType = pageType;
		}
	}

	/**
	 * Update the buttons of the current page.
	 */
	public virtual void UpdateCurrentPage (){
		// Marks the controlling tool button of currentPage as on and all others as off. Any page
		// still shown whose button is not visible is then closed through k.control, using its
		// lowercase id. Nothing runs while currentPage is null.
		if(currentPage!=null){
			int i;
			for(i=0;i<pages.Length;i++)
				if(pages[i].controllingToolButton!=null)
					if(pages[i]!=currentPage)
						pages[i].controllingToolButton.toolButtonStruct.SetState(false);
					else
						pages[i].controllingToolButton.toolButtonStruct.SetState(true);
			for(i=0;i<pages.Length;i++)
				if(pages[i].controllingToolButton!=null &&
				   !pages[i].controllingToolButton.toolButtonStruct.visible&&
				   pages[i].IsShown())
				   	k.control.SetPage(pages[i].pageId.ToLower(), false);
		}
	}

	/**
	 * Shows a page and sets the currentPage instance.
	 */
	public virtual void ShowPage (PageType pageType){
		// Shows the page for the type and makes it current; Unknown clears currentPage without
		// hiding anything.
		switch (pageType) {
			case PageType.Settings:
				settingsPage.Show();
				currentPage = (GUIHierarchyPage)settingsPage;
				break;
			case PageType.Related:
				relatedPage.Show();
				currentPage = (GUIHierarchyPage)relatedPage;
				break;
			case PageType.Info:
				infoPage.Show();
				currentPage = (GUIHierarchyPage)infoPage;
				break;
			case PageType.Help:
				helpPage.Show();
				currentPage = (GUIHierarchyPage)helpPage;
				break;
			case PageType.Unknown:
				currentPage = null;
				break;
		}
	}

	/// <summary>
	/// Hides the page for the type; Unknown returns without touching any page.
	/// </summary>
	public virtual void HidePage (PageType pageType){
		switch (pageType) {
			case PageType.Settings:
				settingsPage.Hide();
				break;
			case PageType.Related:
				relatedPage.Hide();
				break;
			case PageType.Info:
				infoPage.Hide();
				break;
			case PageType.Help:
				helpPage.Hide();
				break;
			case PageType.Unknown:
				return;
		}
	}

	public virtual bool IsMouseOverText2D(){
		return false;
	}

	public virtual bool IsMouseOverText3D(){
		return false;
	}

	/// <summary>
	/// True if any collected GUI window reports the pointer over it.
	/// </summary>
	public virtual bool IsMouseOverWindow()
	{
		int i;
		for(i=0;i<guiHierarchyWindows.Length;i++)
			if(guiHierarchyWindows[i].IsMouseOver())
				return true;
		return false;
	}

	public virtual bool IsMouseOverPage()
	{
		return (settingsPage.IsMouseOver()||relatedPage.IsMouseOver()||infoPage.IsMouseOver()||helpPage.IsMouseOver());
	}

	/// <summary>
	/// Ready once this element is not yet initialized and both the skin manager and the text
	/// manager report they are initialized.
	/// </summary>
	public override bool InitializationRequirementsMet (){
		return (!initialized && 
				k.skinManager.IsInitialized() &&
				k.textManager.IsInitialized());
	}

	public override bool ReadyToInitialize (){
		return (InitializationAllowed() && 
				InitializationRequirementsMet());
	}

	/* -------------------------------------------
	 * UPDATE LAYOUT SETTINGS
	 * ------------------------------------------- */
	public virtual void UpdateLayoutAppearanceSettings (){
		/* ----------------------------------------------
		 * SIDE BAR
		 * ---------------------------------------------- */
		/**
		 * Do NOT floating point math to set boolean instances!
		 */
		appearanceSettings.zoomBar = kGlobals.zoomVisible;
		// Starts from the global visibility flags; the menu button also needs the popup menu to be
		// visible.
		appearanceSettings.contrastBar = kGlobals.contrastVisible;
        appearanceSettings.popupMenuButton = kGlobals.popupMenuVisible && kGlobals.menuButtonVisible;

		/* ----------------------------------------------
		 * DATABASE CONTROLS
		 * ---------------------------------------------- */
		if(k.json!=null&&k.service!=null&&kService.data!=null&&kData.dbinit!=null){
			// Any "controls" key present in the database init JSON overrides the matching global
			// flag; absent keys leave the global value.
			if(kJson.JsonContainsKey(kData.dbinit, "controls/zoom"))
				appearanceSettings.zoomBar = kJson.JsonToBoolean(kData.dbinit["controls"]["zoom"]);
			if(kJson.JsonContainsKey(kData.dbinit, "controls/contrast"))
				appearanceSettings.contrastBar = kJson.JsonToBoolean(kData.dbinit["controls"]["contrast"]);
			if(kJson.JsonContainsKey(kData.dbinit, "controls/menuButton"))
				appearanceSettings.popupMenuButton = kJson.JsonToBoolean(kData.dbinit["controls"]["menuButton"]);
		}
	}

	/// <summary>
	/// The skin size and appearance flags are set before the base initialization, so later
	/// hierarchy building reads current values. InitializeHierarchy uses the flags to decide
	/// whether to build side bars and the popup menu.
	/// </summary>
	public override void Initialize (){
		manager.desiredSkinSize = kGlobals.skinSize;

		UpdateLayoutAppearanceSettings();
		
		base.Initialize();

		// Registers the wrappers, side bars and watermark elements with the base element;
		// references that are still null at this point are passed as they are.
		AddHierarchyElement(pagesWrapper);

		/* ----------------------------------------------
		 * POPUP MENU
		 * ---------------------------------------------- */
		AddHierarchyElement(popupMenuWrapper);

		/* ----------------------------------------------
		 * SIDEBAR WRAPPER
		 * ---------------------------------------------- */
		AddHierarchyElement((GUIHierarchyElement)sideBarLeft);
		AddHierarchyElement((GUIHierarchyElement)sideBarRight);

		/* ----------------------------------------------
		 * WATERMARK LOGO
		 * ---------------------------------------------- */
		AddHierarchyElement((GUIHierarchyElement)waterMarkWrapper);
		AddHierarchyElement((GUIHierarchyElement)waterMarkLogo);

	}
	
	public override void InitializeHierarchy ()
	{
		// Builds the layout in dependency order. The virtual screen comes first because most
		// elements parent to it or its base. The watermark comes before the control bar, which
		// stores the logo. Windows and texts come after the wrappers they live under. Canvas
		// splitting runs last, once every element it moves exists.
		base.InitializeHierarchy ();

		CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);

		/* ----------------------------------------------
		 * VIRTUAL SCREEN
		 * ---------------------------------------------- */
		virtualScreen = CreateVirtualScreen();

		/* ----------------------------------------------
		 * WATER MARK LOGO
		 * ---------------------------------------------- */
		waterMarkLogo = CreateWaterMarkLogo();
		// The watermark wrapper needs the virtual screen reference for its positioning.
		waterMarkWrapper.SetVirtualScreen(virtualScreen);


		/* ----------------------------------------------
		 * CONTROL BAR
		 * ---------------------------------------------- */
		controlBar = CreateControlBar();

		/* ----------------------------------------------
		 * TOOL BAR
		 * ---------------------------------------------- */
		toolBar = CreateToolBar();
		
		faderImage = CreateFaderImage();

		/* ----------------------------------------------
		 * SIDE BAR
		 * ---------------------------------------------- */
		if(appearanceSettings.zoomBar||appearanceSettings.contrastBar||appearanceSettings.popupMenuButton)
		{
			sideBarLeft = CreateSideBar("sideBarLeft");
			sideBarLeft.elementName = "Left";
			sideBarLeft.horizontalAlign = HorizontalAlign.Left;
			sideBarRight = CreateSideBar("sideBarRight");
			sideBarRight.horizontalAlign = HorizontalAlign.Right;
			sideBarRight.elementName = "Right";
			// Each side bar gets the other as its neighbour.
			sideBarLeft.SetNeighbour(sideBarRight);
			sideBarRight.SetNeighbour(sideBarLeft);
		}

		/* ----------------------------------------------
		 * PAGES WRAPPER
		 * ---------------------------------------------- */
		if(!pagesWrapper)
			pagesWrapper = manager.CreateGUIHierarchyElement("pagesWrapper", virtualScreenBase.transform);
		pagesWrapper.CreateRectTransformData(TextAnchor.MiddleCenter, TextAnchor.MiddleRight, new Vector2(0, 0));
		pagesWrapper.UseRTLPivot(false);

		/* ----------------------------------------------
		 * TEXT 2D WRAPPER
		 * ---------------------------------------------- */
		if(!text2DWrapper)
			text2DWrapper = manager.CreateGUIHierarchyElement("text2DWrapper", (text2DCanvas!=null)?text2DCanvas.transform:transform);
		text2DWrapper.CreateRectTransformData(TextAnchor.MiddleCenter, TextAnchor.LowerLeft, new Vector2(0, 0));
		text2DWrapper.UseRTLPivot(false);
		
		/* ----------------------------------------------
		 * INACTIVE TEXT 2D WRAPPER
		 * ---------------------------------------------- */
		if(!inactiveText2DWrapper)
			inactiveText2DWrapper = manager.CreateGUIHierarchyElement("inactiveText2DWrapper", (text2DCanvas!=null)?text2DCanvas.transform:transform);
		inactiveText2DWrapper.CreateRectTransformData(TextAnchor.MiddleCenter, TextAnchor.LowerLeft, new Vector2(0, 0));
		inactiveText2DWrapper.UseRTLPivot(false);
		// The inactive text wrapper is invisible and ignores input, so texts parked there stay
		// hidden and cannot be clicked.
		inactiveText2DWrapperCanvasGroup = (CanvasGroup)inactiveText2DWrapper.gameObject.AddComponent(typeof(CanvasGroup));
		inactiveText2DWrapperCanvasGroup.alpha = 0f;
		inactiveText2DWrapperCanvasGroup.blocksRaycasts = false;
		inactiveText2DWrapperCanvasGroup.interactable = false;

		/* ----------------------------------------------
		 * HINT WRAPPER
		 * ---------------------------------------------- */
		if(!hintWrapper)
			hintWrapper = manager.CreateGUIHierarchyElement("hintWrapper", (text2DCanvas!=null)?text2DCanvas.transform:transform);
		hintWrapper.CreateRectTransformData(TextAnchor.MiddleCenter, TextAnchor.LowerLeft, new Vector2(0, 0));
		hintWrapper.UseRTLPivot(false);

		/* ----------------------------------------------
		 * TEXT 2D MIRROR WRAPPER
		 * ---------------------------------------------- */
		if(!text2DMirrorWrapper)
			text2DMirrorWrapper = manager.CreateGUIHierarchyElement("text2DMirrorWrapper", (text2DCanvas!=null)?text2DCanvas.transform:transform);
		text2DMirrorWrapper.CreateRectTransformData(TextAnchor.MiddleCenter, TextAnchor.LowerLeft, new Vector2(0, 0));
		text2DMirrorWrapper.UseRTLPivot(false);
		/* ----------------------------------------------
		 * CUSTOM UI WRAPPER
		 * ---------------------------------------------- */
		if(!customUIWrapper)
			customUIWrapper = manager.CreateGUIHierarchyElement("customUIWrapper", virtualScreenBase.transform);
		customUIWrapper.CreateRectTransformData(TextAnchor.MiddleCenter, TextAnchor.LowerLeft, new Vector2(0, 0));
		customUIWrapper.UseRTLPivot(false);

		/* ----------------------------------------------
		 * SETTINGS PAGE
		 * ---------------------------------------------- */
		settingsPage = CreateSettingsPage();
		
		/* ----------------------------------------------
		 * RELATED PAGE
		 * ---------------------------------------------- */
		relatedPage = CreateRelatedPage();
		
		/* ----------------------------------------------
		 * INFO PAGE
		 * ---------------------------------------------- */
		infoPage = CreateInfoPage();
		
		/* ----------------------------------------------
		 * HELP PAGE
		 * ---------------------------------------------- */
		helpPage = CreateHelpPage();

		/* ----------------------------------------------
		 * POPUP MENU
		 * ---------------------------------------------- */
		if(appearanceSettings.popupMenuButton)
		{
			if(!popupMenuWrapper)
				popupMenuWrapper = manager.CreateGUIHierarchyElement("popupMenuWrapper", virtualScreenBase.transform);
			popupMenuWrapper.CreateRectTransformData(TextAnchor.MiddleCenter, TextAnchor.LowerLeft, new Vector2(0, 0));
			popupMenuWrapper.UseRTLPivot(false);
			
			popupMenu = CreatePopupMenu();
		}
		
		/* ----------------------------------------------
		 * DRAW TOOL
		 * ---------------------------------------------- */
		drawTool = CreateDrawTool();
			
		/* ----------------------------------------------
		 * DRAW TOOL IMAGE WRAPPER
		 * ---------------------------------------------- */
		if(!drawToolImageWrapper)
			drawToolImageWrapper = manager.CreateGUIHierarchyElement("drawToolImageWrapper", transform);
		drawToolImageWrapper.CreateRectTransformData(TextAnchor.MiddleCenter, TextAnchor.LowerLeft, new Vector2(0, 0));
		drawToolImageWrapper.UseRTLPivot(false);

		/* ----------------------------------------------
		 * OVERLAY UI WRAPPER
		 * ---------------------------------------------- */
		if(!overlayUIWrapper)
			overlayUIWrapper = manager.CreateGUIHierarchyElement("overlayUIWrapper", transform);
		overlayUIWrapper.CreateRectTransformData(TextAnchor.MiddleCenter, TextAnchor.LowerLeft, new Vector2(0, 0));
		overlayUIWrapper.UseRTLPivot(false);

		/* ----------------------------------------------
		 * DRAW TOOL IMAGE
		 * ---------------------------------------------- */
		if(!drawToolImageCanvasGroup){
			drawToolImageCanvasGroup = (CanvasGroup)drawToolImageWrapper.gameObject.AddComponent(typeof(CanvasGroup));
			drawToolImageCanvasGroup.alpha = 0f;
		}
		drawToolImageCanvasGroup.blocksRaycasts = false;
		drawToolImageCanvasGroup.interactable = false;

		if(!drawToolImage)
			drawToolImage = manager.CreateGUIHierarchyImage("drawToolImage", drawToolImageWrapper.rectTransform, "???");
		drawToolImage.CreateRectTransformData(TextAnchor.MiddleCenter, TextAnchor.LowerLeft, new Vector2(0, 0));
		drawToolImage.UseRTLPivot(false);
		// Creates the render texture and connects it to the draw tool camera and the image.
		ResetDrawToolImage();

		/* ----------------------------------------------
		 * JOYSTICK MANAGER
		 * ---------------------------------------------- */
		joystickManager = CreateJoystickManager();

		/* ----------------------------------------------
		 * THUMBNAIL MANAGER
		 * ---------------------------------------------- */
		thumbnailManager = CreateThumbnailManager();
		
		// Collects custom windows and gives any that lack one a GUI window, then does the same for
		// 2D texts.
		GetCustomWindows();
		CreateGUIHierarchyWindows();
		GetText2Ds();
		CreateGUIHierarchyText2Ds();

		// Passes the manager to the children that were just created.
		SetManager();

		// Canvas creation order sets draw order, since each new canvas sorts above the ones before
		// it. Side bars are lowest, then custom UI, texts, windows, the bars with the watermark,
		// pages, the popup menu, and the overlay on top. A null popupMenuWrapper is skipped by
		// TransferElements.
		if(separateCanvases)
		{
			sideBarCanvas = CreateCanvasData("sidebar", new GUIHierarchyElement[]{sideBarLeft, sideBarRight});
			customUICanvas = CreateCanvasData("customUI", new GUIHierarchyElement[]{customUIWrapper});
			text2DCanvasData = CreateCanvasData("text2D", new GUIHierarchyElement[]{text2DWrapper, text2DMirrorWrapper, inactiveText2DWrapper});
			windowCanvas = CreateCanvasData("windows", guiHierarchyWindows);
			toolBarControlBarCanvas = CreateCanvasData("toolBar_controlBar_watermark", new GUIHierarchyElement[]{waterMarkWrapper, toolBar, controlBar});
				// The watermark wrapper is moved again, from the canvas root into that canvas's
				// virtual screen.
				waterMarkWrapper.SetParent(toolBarControlBarCanvas.virtualScreen.rectTransform);
			pageCanvas = CreateCanvasData("pages", new GUIHierarchyElement[]{pagesWrapper});
			pageCanvas.adjustAnchoredPosition = false;
			CreateCanvasData("popupMenu", new GUIHierarchyElement[]{popupMenuWrapper});
			overlayCanvasData = CreateCanvasData("overlay", new GUIHierarchyElement[]{hintWrapper, drawToolImageWrapper, drawTool, overlayUIWrapper});
			// Sets the child order on the overlay canvas: hint, then draw tool image, then the
			// virtual screen base.
			overlayCanvasData.SetOrder( new GUIHierarchyElement[]{hintWrapper, drawToolImageWrapper, overlayCanvasData.virtualScreenBase});
		}

		manager.UpdateVirtualScreenBaseOffset();
		if(k.imageDrop!=null) k.imageDrop.SetScreenshotCallbackObject(this.gameObject);
		if(text2DCanvasWorldSpaceCanvasHandler==null)
			text2DCanvasWorldSpaceCanvasHandler = (GUIHierarchyWorldSpaceCanvasHandler)text2DCanvasData.canvas.gameObject.AddComponent(typeof(GUIHierarchyWorldSpaceCanvasHandler));

		if(overlayCanvasWorldSpaceCanvasHandler==null){
			overlayCanvasWorldSpaceCanvasHandler = (GUIHierarchyWorldSpaceCanvasHandler)overlayCanvasData.canvas.gameObject.AddComponent(typeof(GUIHierarchyWorldSpaceCanvasHandler));
			overlayCanvasWorldSpaceCanvasHandler.AddHiddenTransform(drawTool.transform);
		}

		// Scene objects marked as virtual screen links are moved under the custom UI wrapper or
		// the overlay UI wrapper by type. Other types keep their parent. Every link then gets a
		// GUIHierarchyElement with this manager and centred rect data.
		allGUIHierarchyVirtualScreenLinks = (GUIHierarchyVirtualScreenLink[])FindObjectsOfType(typeof(GUIHierarchyVirtualScreenLink));
		int i;
		for(i=0;i<allGUIHierarchyVirtualScreenLinks.Length;i++)
		{
			RectTransform elementRectTransform = (RectTransform)allGUIHierarchyVirtualScreenLinks[i].GetComponent(typeof(RectTransform));
			GUIHierarchyVirtualScreenLinkType linkType = allGUIHierarchyVirtualScreenLinks[i].type;
			if(linkType == GUIHierarchyVirtualScreenLinkType.CustomUI)
				elementRectTransform.SetParent(customUIWrapper.transform);
			else if(linkType == GUIHierarchyVirtualScreenLinkType.Overlay)
				elementRectTransform.SetParent(overlayUIWrapper.transform);
			GUIHierarchyElement wrapperHierarchyElement = (GUIHierarchyElement)elementRectTransform.gameObject.AddComponent(typeof(GUIHierarchyElement));
			wrapperHierarchyElement.SetManager(manager);
			wrapperHierarchyElement.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
		}
	}

	public override void UpdateSprite(){
		base.UpdateSprite();
	}

	/// <summary>
	/// Passes the manager to the virtual screen, the bars and every collected window.
	/// </summary>
	public override void SetManager (){
		base.SetManager();
		int i;
		if(virtualScreen) 
			virtualScreen.SetManager(manager);
		if(controlBar) 
			controlBar.SetManager(manager);
		if(toolBar) 
			toolBar.SetManager(manager);
		for(i=0;i<guiHierarchyWindows.Length;i++) guiHierarchyWindows[i].SetManager(manager);
	}

	public override void SetupAutoLayout ()
	{
		base.SetupAutoLayout ();
	}

	/// <summary>
	/// Text wrappers are not part of the base hierarchy, so their auto layout is run here as well.
	/// </summary>
	public override void UpdateAutoLayout ()
	{
		base.UpdateAutoLayout ();
		int i;
		for(i=0;i<guiHierarchyText2Ds.Length;i++) guiHierarchyText2Ds[i].UpdateAutoLayout();
	}

	/// <summary>
	/// Forces a layout pass on every direct child that exists; null ones are skipped.
	/// </summary>
	public override void ForceUpdateAutoLayout (GUIHierarchyLayoutChangeType changeType)
	{
		base.ForceUpdateAutoLayout(changeType);
		int i;
		if(controlBar!=null) controlBar.ForceUpdateAutoLayout(changeType);
		if(toolBar!=null) toolBar.ForceUpdateAutoLayout(changeType);
		if(settingsPage!=null) settingsPage.ForceUpdateAutoLayout(changeType);
		if(relatedPage!=null) relatedPage.ForceUpdateAutoLayout(changeType);
		if(infoPage!=null) infoPage.ForceUpdateAutoLayout(changeType);
		if(helpPage!=null) helpPage.ForceUpdateAutoLayout(changeType);
		if(pagesWrapper!=null) pagesWrapper.ForceUpdateAutoLayout(changeType);
		if(popupMenu!=null) popupMenu.ForceUpdateAutoLayout(changeType);
		if(drawTool!=null) drawTool.ForceUpdateAutoLayout(changeType);
		for(i=0;i<guiHierarchyWindows.Length;i++) if(guiHierarchyWindows[i]!=null) guiHierarchyWindows[i].ForceUpdateAutoLayout(changeType);
	}

	public override void UpdateLayoutOrientation ()
	{
		base.UpdateLayoutOrientation ();
	}
	
	/// <summary>
	/// Returns the value computed in the most recent UpdateText2DWrapperCanvasGroups call.
	/// </summary>
	public virtual bool GetVRMode ()
	{
		return vrMode;
	}

	/* ----------------------------------------------
	 * CUSTOM WINDOWS
	 * ---------------------------------------------- */
	
	public virtual void GetCustomWindows ()
	{customWindows = (kCustomWindow[])FindObjectsOfType(typeof(kCustomWindow));}
	
	/// <summary>
	/// Finds every GUI window in the scene at call time.
	/// </summary>
	public virtual void GetGUIHierarchyWindows ()
	{guiHierarchyWindows = (GUIHierarchyWindow[])FindObjectsOfType(typeof(GUIHierarchyWindow));}
	
	/* ----------------------------------------------
	 * TEXT 2D
	 * ---------------------------------------------- */
	
	public virtual void GetText2Ds ()
	{text2Ds = k.textManager.text2Ds;}
	
	/* ----------------------------------------------
	 * WINDOW CANVAS
	 * ---------------------------------------------- */
	
	public virtual GUIHierarchyCanvasData GetSideBarCanvas ()
	{return sideBarCanvas;}
	public virtual GUIHierarchyCanvasData GetWindowCanvas ()
	{return windowCanvas;}

	/* ----------------------------------------------
	 * GUI HIERARCHY ELEMENTS
	 * ---------------------------------------------- */
	
	public virtual RawImage GetFaderImage ()
	{return faderImage;}

	/// <summary>
	/// Full-size fader image under the layout, created transparent and disabled on this object's
	/// layer.
	/// </summary>
	public virtual RawImage CreateFaderImage(){
		GUIHierarchyElement _faderImage = manager.CreateGUIHierarchyElement("faderImage", (Transform)rectTransform);
		_faderImage.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);

		faderImage = (RawImage)_faderImage.gameObject.AddComponent(typeof(RawImage));
		faderImage.color = Color.clear;
		faderImage.gameObject.layer = this.gameObject.layer;
		faderImage.enabled = false;
		return faderImage;
	}

	/// <summary>
	/// Clears entries in text2Ds that already have a wrapper, so each text gets only one. Every
	/// other text gets a main wrapper plus a mirror wrapper. The single hint is then created and
	/// handed to every wrapper, old and new.
	/// </summary>
	public virtual void CreateGUIHierarchyText2Ds (){
		int i, j;
		GUIHierarchyText2D _guiHierarchyText2D = null;

		for(i=0;i<guiHierarchyText2Ds.Length;i++)
		{
			for(j=0;j<text2Ds.Length;j++)
			{
				if(guiHierarchyText2Ds[i].text2D==text2Ds[j])
				{
					text2Ds[j] = null;
				}
			}
		}

		for(j=0;j<text2Ds.Length;j++)
		{
			if(text2Ds[j]!=null)
			{
				_guiHierarchyText2D = CreateGUIHierarchyText2D(text2Ds[j]);
				_guiHierarchyText2D.SetMirrorGUIHierarchyText2D(CreateGUIHierarchyText2D(text2Ds[j], true));
				guiHierarchyText2Ds = guiHierarchyText2Ds.AddArrays(new GUIHierarchyText2D[]{_guiHierarchyText2D});
			}
		}
		
		guiHierarchyHint = CreateGUIHierarchyHint();
		for(j=0;j<guiHierarchyText2Ds.Length;j++) guiHierarchyText2Ds[j].SetGUIHierarchyHint(guiHierarchyHint);
	}
	
	public virtual GUIHierarchyText2D CreateGUIHierarchyText2D (kText2D text2D){
		return CreateGUIHierarchyText2D(text2D, false);
	}

	/// <summary>
	/// Main wrappers start under the inactive wrapper and mirrors under the mirror wrapper; mirror
	/// names end with "_mirror". Each is concealed, so it stays hidden until activation moves it.
	/// Returns null without a manager.
	/// </summary>
	public virtual GUIHierarchyText2D CreateGUIHierarchyText2D (kText2D text2D, bool isMirror){
		if(manager){
			Transform _parent = (!isMirror)?inactiveText2DWrapper.transform:text2DMirrorWrapper.transform;
			RectTransform _guiHierarchyText2D = manager.CreateUIElement(text2D.name+((!isMirror)?string.Empty:"_mirror"), _parent, null);
			GUIHierarchyText2D _guiHierarchyText2DScript = (GUIHierarchyText2D)_guiHierarchyText2D.gameObject.AddComponent(typeof(GUIHierarchyText2D));
			if(isMirror)
				_guiHierarchyText2DScript.SetMirrorGUIHierarchyText2D();
			_guiHierarchyText2DScript.SetManager(manager);
			_guiHierarchyText2DScript.SetLayoutDefault(this);
			_guiHierarchyText2DScript.SetText2D(text2D);
			_guiHierarchyText2DScript.SetText2DReference();
			
			_guiHierarchyText2DScript.ConcealHierarchy();
			return _guiHierarchyText2DScript;
		}
		return null;
	}
	
	/// <summary>
	/// Creates the single hint under hintWrapper, gives it to k.textHint and registers it for
	/// events; returns null without a manager.
	/// </summary>
	public virtual GUIHierarchyHint CreateGUIHierarchyHint (){
		if(manager){
			RectTransform _guiHierarchyHint = manager.CreateUIElement("hint", hintWrapper.transform, null);
			GUIHierarchyHint _guiHierarchyHintScript = (GUIHierarchyHint)_guiHierarchyHint.gameObject.AddComponent(typeof(GUIHierarchyHint));

			_guiHierarchyHintScript.SetManager(manager);
			_guiHierarchyHintScript.SetLayoutDefault(this);

			k.textHint.SetGUIHierarchyHint(_guiHierarchyHintScript);

			k.events.AddToReceivers(_guiHierarchyHintScript.gameObject, MessageSendingMethod.Send, false);

			return _guiHierarchyHintScript;
		}
		return null;
	}

	/// <summary>
	/// Same de-duplication as for texts: custom windows that already have a GUI window are set to
	/// null, and only the rest get one.
	/// </summary>
	public virtual void CreateGUIHierarchyWindows ()
	{
		int i, j;
		for(i=0;i<guiHierarchyWindows.Length;i++)
		{
			for(j=0;j<customWindows.Length;j++)
			{
				if(guiHierarchyWindows[i].customWindow == customWindows[j])
				{
					customWindows[j] = null;
				}
			}
		}

		for(j=0;j<customWindows.Length;j++)
		{
			if(customWindows[j])
				CreateGUIHierarchyWindow(customWindows[j]);
		}
	}

	public virtual GUIHierarchyWindow CreateGUIHierarchyWindow (string name, Transform parent){
		return null;
	}

	/**
	 * Static checks if a window should be avaiable.
	 */
	public static bool IsWindowAvailable(kCustomWindow customWindow){
		bool available = false;
		string customWindowType = customWindow.GetType().ToString();
		string[] dontUseTypes = {"EventGUIPanel", "WindowProxySettings"};
		if(IsStrinInArray(customWindowType, dontUseTypes))
			available = true;
		else
			available = (customWindow.GetGUIHierarchyWindowType()!=typeof(GUIHierarchyWindow));
		Debug.Log ("IsWindowAvailable - "+customWindow.name+" "+available);
		return available;
	}

	/// <summary>
	/// Exact, case-sensitive string comparison; an empty array gives false.
	/// </summary>
	public static bool IsStrinInArray(string @string, string[] array){
		int i;
		for(i=0;i<array.Length;i++)
			if(@string == array[i])
				return (true);
		return (false);
	}

	public static System.Type GetGUIHierarchyWindowType(string windowTypeName){
		return typeof(GUIHierarchyWindow);
	}
	
	/**
	 * Updates windows marked missing references.
	 */
	public virtual void UpdateMissingReferenceGUIHierarchyWindows (){
		// Waits until the virtual screen and the window canvas both exist, then gives every
		// pending window all three references and clears the list. A window added more than once
		// just gets the same references again.
		if(virtualScreen!=null && virtualScreen.rectTransform != null && windowCanvas!=null && windowCanvas.canvas!=null){
			int i;
			for(i=0;i<missingReferenceGUIHierarchyWindows.Length;i++){
				missingReferenceGUIHierarchyWindows[i].SetLayoutDefaultRectTransform(virtualScreenBase.rectTransform);
				missingReferenceGUIHierarchyWindows[i].SetVirtualScreenRectTransform(virtualScreen.rectTransform);
				missingReferenceGUIHierarchyWindows[i].SetWindowCanvas(windowCanvas.canvas);
			}
			missingReferenceGUIHierarchyWindows = new GUIHierarchyWindow[0];
		}
	}

	/**
	 * Adds a window to the missing reference list. Eliminates issues where a GUIHierarchyWindow is
	 * missing a virtualScreen or canvas reference, possibly because it was created AFTER the main
	 * references exist (dynamically at runtime for instance).
	 */
	public virtual void AddMissingReferenceGUIHierarchyWindow (GUIHierarchyWindow missingReferenceGUIHierarchyWindow){
		// Appends without a duplicate check; one window can be added once for each missing
		// reference.
		missingReferenceGUIHierarchyWindows = missingReferenceGUIHierarchyWindows.AddArrays(new GUIHierarchyWindow[]{missingReferenceGUIHierarchyWindow});
	}

	public virtual void CreateGUIHierarchyWindow (kCustomWindow customWindow){
		string customWindowType = customWindow.GetType().ToString();
		// The window goes under the window canvas base when a window canvas exists, and under the
		// main virtual screen base otherwise.
		if(manager!=null && customWindow!=null)
		{
			if(
				(
					windowCanvas!=null && 
					windowCanvas.virtualScreenBase!=null
				) ||
				virtualScreenBase!=null
			)
			{
				RectTransform _guiHierarchyWindow = manager.CreateUIElement("window["+customWindow.name+"]("+customWindowType+")", (windowCanvas==null)?virtualScreenBase.transform:windowCanvas.virtualScreenBase.rectTransform, null);
				// Adds the component type the custom window asks for, then reads it back as the
				// base type for the calls below.
				GUIHierarchyWindow _guiHierarchyWindowScript = (GUIHierarchyWindow)_guiHierarchyWindow.gameObject.AddComponent(customWindow.GetGUIHierarchyWindowType());
				_guiHierarchyWindowScript = (GUIHierarchyWindow)_guiHierarchyWindow.gameObject.GetComponent(typeof(GUIHierarchyWindow));
				_guiHierarchyWindowScript.SetManager(manager);
				// Each reference that cannot be set yet puts the window on the missing-reference
				// list, so Update supplies it later.
				if(rectTransform!=null)
					_guiHierarchyWindowScript.SetLayoutDefaultRectTransform(virtualScreenBase.rectTransform);
				else
					AddMissingReferenceGUIHierarchyWindow(_guiHierarchyWindowScript);
				if(virtualScreen!=null && virtualScreen.rectTransform!=null)
					_guiHierarchyWindowScript.SetVirtualScreenRectTransform(virtualScreen.rectTransform);
				else
					AddMissingReferenceGUIHierarchyWindow(_guiHierarchyWindowScript);
				if(windowCanvas!=null && windowCanvas.canvas!=null)
					_guiHierarchyWindowScript.SetWindowCanvas(windowCanvas.canvas);
				else
					AddMissingReferenceGUIHierarchyWindow(_guiHierarchyWindowScript);
				_guiHierarchyWindowScript.SetPingNewWindow(editor.pingNewWindow);
				
				_guiHierarchyWindowScript.ConcealHierarchy();
				_guiHierarchyWindowScript.SetVirtualScreen(virtualScreen);
				k.events.AddToReceivers(_guiHierarchyWindowScript.gameObject, MessageSendingMethod.Send, false);

				if(customWindow!=null)
				{
					_guiHierarchyWindowScript.left = customWindow.left;
					_guiHierarchyWindowScript.top = customWindow.top;
					// Custom window sizes are divided by the skin size. Example: width 600 at skin
					// size 1.5 gives 400.
					_guiHierarchyWindowScript.width = (int)((((float)customWindow.width)+((float)0))/kGlobals.skinSize);
					_guiHierarchyWindowScript.height = (int)((((float)customWindow.height)+((float)0))/kGlobals.skinSize);
					_guiHierarchyWindowScript.SetAlign(customWindow.horizontalAlign, customWindow.verticalAlign	);
					_guiHierarchyWindowScript.horizontalOffset = customWindow.horizontalOffset;
					_guiHierarchyWindowScript.verticalOffset = customWindow.verticalOffset;
					_guiHierarchyWindowScript.draggable = customWindow.draggable;
					
					_guiHierarchyWindowScript.customWindow = customWindow;
					_guiHierarchyWindowScript.InitializeCustomWindow();
					
					// Window properties are copied from the kWindow only when the custom window
					// exposes one.
					_guiHierarchyWindowScript.GetWindowReference();
					kWindow window = _guiHierarchyWindowScript.window;
					if(window)
					{
						_guiHierarchyWindowScript.closable = window.closable;
						_guiHierarchyWindowScript.iconType = window.iconType;
						_guiHierarchyWindowScript.titleAlign = window.titleAlign;
						_guiHierarchyWindowScript.windowType = window.windowType;
						_guiHierarchyWindowScript.window = window;
					}
				}

				// Awake is called by hand after all fields are set, then the window is recorded in
				// guiHierarchyWindows.
				_guiHierarchyWindowScript.Awake();

				guiHierarchyWindows = guiHierarchyWindows.AddArrays(new GUIHierarchyWindow[]{_guiHierarchyWindowScript});
			}
		}
	}

	/// <summary>
	/// Reuses an assigned base or creates one under the layout. The virtual screen is anchored
	/// lower-left, or lower-right in RTL, has a dynamic rect and an empty image, and is registered
	/// with the manager for the main canvas.
	/// </summary>
	public virtual GUIHierarchyVirtualScreen CreateVirtualScreen (){
		if(virtualScreenBase==null)
			virtualScreenBase = manager.CreateGUIHierarchyElement("virtualScreenBase", this.transform);
		virtualScreenBase.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
		RectTransform _guiHierarchyVirtualScreen = manager.CreateUIElement("virtualScreen", virtualScreenBase.transform, null);
		GUIHierarchyVirtualScreen _guiHierarchyVirtualScreenScript = (GUIHierarchyVirtualScreen)_guiHierarchyVirtualScreen.gameObject.AddComponent(typeof(GUIHierarchyVirtualScreen));
		_guiHierarchyVirtualScreenScript.rectTransform = _guiHierarchyVirtualScreen;
		_guiHierarchyVirtualScreenScript.CreateRectTransformData(TextAnchor.MiddleCenter, (!manager.isRTL)?TextAnchor.LowerLeft:TextAnchor.LowerRight, Vector2.zero);
		_guiHierarchyVirtualScreenScript.SetDynamicRectTransform(true);
		_guiHierarchyVirtualScreenScript.SetEmptyImage(true);
		_guiHierarchyVirtualScreenScript.SetManager(manager);

		manager.UpdateVirtualScreen(manager.canvas, virtualScreenBase, _guiHierarchyVirtualScreenScript);

		return _guiHierarchyVirtualScreenScript;
	}
	
	/// <summary>
	/// The tool bar sits directly under the layout, not the virtual screen, so its size feeds
	/// UpdateVirtualScreenBase and does not depend on it.
	/// </summary>
	public virtual GUIHierarchyToolBar CreateToolBar (){
		RectTransform _guiHierarchyToolBarScript = manager.CreateUIElement("toolBar", transform, null);
		GUIHierarchyToolBar _guiHierarchyToolBar = (GUIHierarchyToolBar)_guiHierarchyToolBarScript.gameObject.AddComponent(typeof(GUIHierarchyToolBar));
		_guiHierarchyToolBar.rectTransform = _guiHierarchyToolBarScript;
		_guiHierarchyToolBar.CreateRectTransformData(TextAnchor.UpperCenter, TextAnchor.LowerCenter, new Vector2(0, 48));
		_guiHierarchyToolBar.SetManager(manager);
		_guiHierarchyToolBar.SetLayoutDefault(this);

		k.events.AddToReceivers(_guiHierarchyToolBar.gameObject, MessageSendingMethod.Send, false);

		return _guiHierarchyToolBar;
	}
	
	/// <summary>
	/// The settings page is concealed at creation only in headset mode, unlike the other pages.
	/// Pages are appended to pages in creation order: settings, related, info, help. That array
	/// drives page offset and button state.
	/// </summary>
	public virtual GUIHierarchySettingsPage CreateSettingsPage (){
		if(manager){
			RectTransform _guiHierarchySettingsPage = manager.CreateUIElement("page[Settings]", pagesWrapper.transform, null);
			GUIHierarchySettingsPage _guiHierarchySettingsPageScript = (GUIHierarchySettingsPage)_guiHierarchySettingsPage.gameObject.AddComponent(typeof(GUIHierarchySettingsPage));
			_guiHierarchySettingsPageScript.scrollableContent = false;
			_guiHierarchySettingsPageScript.titleAlign = WindowTitleAlign.Side;
			_guiHierarchySettingsPageScript.windowType = WindowType.Header;
			_guiHierarchySettingsPageScript.style = PageStyle.Dark;
			_guiHierarchySettingsPageScript.pageWidth = 300;

			_guiHierarchySettingsPageScript.SetManager(manager);
			_guiHierarchySettingsPageScript.SetLayoutDefault(this);

			k.events.AddToReceivers(_guiHierarchySettingsPageScript.gameObject, MessageSendingMethod.Send, false);

			if(kGlobals.vrHeadsetMode) _guiHierarchySettingsPageScript.ConcealHierarchy();

			pages = pages.AddArrays(new GUIHierarchyPage[]{_guiHierarchySettingsPageScript as GUIHierarchyPage});
			return _guiHierarchySettingsPageScript;
		}
		return null;
	}
	
	public virtual GUIHierarchyRelatedPage CreateRelatedPage (){
		if(manager){
			RectTransform _guiHierarchyRelatedPage = manager.CreateUIElement("page[Related]", pagesWrapper.transform, null);
			GUIHierarchyRelatedPage _guiHierarchyRelatedPageScript = (GUIHierarchyRelatedPage)_guiHierarchyRelatedPage.gameObject.AddComponent(typeof(GUIHierarchyRelatedPage));
			_guiHierarchyRelatedPageScript.scrollableContent = false;
			_guiHierarchyRelatedPageScript.titleAlign = WindowTitleAlign.Side;
			_guiHierarchyRelatedPageScript.windowType = WindowType.Header;
			_guiHierarchyRelatedPageScript.style = PageStyle.Light;
			_guiHierarchyRelatedPageScript.pageWidth = 325;
			
			_guiHierarchyRelatedPageScript.SetManager(manager);
			_guiHierarchyRelatedPageScript.SetLayoutDefault(this);

			k.events.AddToReceivers(_guiHierarchyRelatedPageScript.gameObject, MessageSendingMethod.Send, false);

			_guiHierarchyRelatedPageScript.ConcealHierarchy();
			pages = pages.AddArrays(new GUIHierarchyPage[]{_guiHierarchyRelatedPageScript as GUIHierarchyPage});
			return _guiHierarchyRelatedPageScript;
		}
		return null;
	}
	
	public virtual GUIHierarchyInfoPage CreateInfoPage (){
		if(manager){
			RectTransform _guiHierarchyInfoPage = manager.CreateUIElement("page[Info]", pagesWrapper.transform, null);
			GUIHierarchyInfoPage _guiHierarchyInfoPageScript = (GUIHierarchyInfoPage)_guiHierarchyInfoPage.gameObject.AddComponent(typeof(GUIHierarchyInfoPage));
			_guiHierarchyInfoPageScript.scrollableContent = false;
			_guiHierarchyInfoPageScript.titleAlign = WindowTitleAlign.Side;
			_guiHierarchyInfoPageScript.windowType = WindowType.Header;
			_guiHierarchyInfoPageScript.style = PageStyle.Light;
			_guiHierarchyInfoPageScript.pageWidth = 300;
			
			_guiHierarchyInfoPageScript.SetManager(manager);
			_guiHierarchyInfoPageScript.SetLayoutDefault(this);

			k.events.AddToReceivers(_guiHierarchyInfoPageScript.gameObject, MessageSendingMethod.Send, false);

			_guiHierarchyInfoPageScript.ConcealHierarchy();
			pages = pages.AddArrays(new GUIHierarchyPage[]{_guiHierarchyInfoPageScript as GUIHierarchyPage});

			// The info page is also handed to k.infoPage.
			k.infoPage.SetGUIHierarchyInfoPage(_guiHierarchyInfoPageScript);

			return _guiHierarchyInfoPageScript;
		}
		return null;
	}
	
	public virtual GUIHierarchyHelpPage CreateHelpPage (){
		if(manager){
			RectTransform _guiHierarchyHelpPage = manager.CreateUIElement("page[Help]", pagesWrapper.transform, null);
			GUIHierarchyHelpPage _guiHierarchyHelpPageScript = (GUIHierarchyHelpPage)_guiHierarchyHelpPage.gameObject.AddComponent(typeof(GUIHierarchyHelpPage));
			_guiHierarchyHelpPageScript.scrollableContent = false;
			_guiHierarchyHelpPageScript.titleAlign = WindowTitleAlign.Side;
			_guiHierarchyHelpPageScript.windowType = WindowType.Header;
			_guiHierarchyHelpPageScript.style = PageStyle.Light;
			_guiHierarchyHelpPageScript.pageWidth = 300;
			
			_guiHierarchyHelpPageScript.SetManager(manager);
			_guiHierarchyHelpPageScript.SetLayoutDefault(this);

			k.events.AddToReceivers(_guiHierarchyHelpPageScript.gameObject, MessageSendingMethod.Send, false);

			_guiHierarchyHelpPageScript.ConcealHierarchy();
			pages = pages.AddArrays(new GUIHierarchyPage[]{_guiHierarchyHelpPageScript as GUIHierarchyPage});
			return _guiHierarchyHelpPageScript;
		}
		return null;
	}
	
	/// <summary>
	/// The draw tool lives under the virtual screen and is put on the missing-reference list, so
	/// Update gives it layout references once the window canvas exists. It is initialized before
	/// its color and line panels are created under its panelWrapper, and the two panels are made
	/// neighbours.
	/// </summary>
	public virtual GUIHierarchyWindowDrawTool CreateDrawTool (){
		if(manager){
			RectTransform _guiHierarchyWindowDrawTool = manager.CreateUIElement("drawTool", virtualScreen.transform, null);
			GUIHierarchyWindowDrawTool _guiHierarchyWindowDrawToolScript = (GUIHierarchyWindowDrawTool)_guiHierarchyWindowDrawTool.gameObject.AddComponent(typeof(GUIHierarchyWindowDrawTool));
			_guiHierarchyWindowDrawToolScript.draggable = false;
			_guiHierarchyWindowDrawToolScript.closable = false;
			_guiHierarchyWindowDrawToolScript.windowType = WindowType.Panel;
			_guiHierarchyWindowDrawToolScript.SetManager(manager);
			_guiHierarchyWindowDrawToolScript.SetVirtualScreen(virtualScreen);
			_guiHierarchyWindowDrawToolScript.SetLayoutDefault(this);

			k.events.AddToReceivers(_guiHierarchyWindowDrawToolScript.gameObject, MessageSendingMethod.Send, false);
			
			_guiHierarchyWindowDrawToolScript.ConcealHierarchy();

			k.drawTool.SetGUIHierarchyDrawTool(_guiHierarchyWindowDrawToolScript);

			AddMissingReferenceGUIHierarchyWindow(_guiHierarchyWindowDrawToolScript);

			_guiHierarchyWindowDrawToolScript.Initialize();

			_guiHierarchyWindowDrawToolScript.SetGUIHierarchyDrawToolPanel(CreateDrawToolPanel(_guiHierarchyWindowDrawToolScript, GUIHierarchyWindowDrawToolPanelType.Color), GUIHierarchyWindowDrawToolPanelType.Color);
			_guiHierarchyWindowDrawToolScript.SetGUIHierarchyDrawToolPanel(CreateDrawToolPanel(_guiHierarchyWindowDrawToolScript, GUIHierarchyWindowDrawToolPanelType.Line), GUIHierarchyWindowDrawToolPanelType.Line);

			_guiHierarchyWindowDrawToolScript.colorPanel.neighbour = _guiHierarchyWindowDrawToolScript.linePanel;
			_guiHierarchyWindowDrawToolScript.linePanel.neighbour = _guiHierarchyWindowDrawToolScript.colorPanel;

			return _guiHierarchyWindowDrawToolScript;
		}
		return null;
	}

	/// <summary>
	/// Creates one concealed panel of the given type under the draw tool's panelWrapper, linked
	/// back to that draw tool.
	/// </summary>
	public virtual GUIHierarchyWindowDrawToolPanel CreateDrawToolPanel (GUIHierarchyWindowDrawTool newGUIHierarchyDrawTool, GUIHierarchyWindowDrawToolPanelType type){
		if(manager){
			RectTransform _guiHierarchyWindowDrawToolPanelWrapper = manager.CreateUIElement("drawToolPanel_"+type.ToString(), newGUIHierarchyDrawTool.panelWrapper.transform, null);
			GUIHierarchyWindowDrawToolPanel _guiHierarchyWindowDrawToolPanelScript = (GUIHierarchyWindowDrawToolPanel)_guiHierarchyWindowDrawToolPanelWrapper.gameObject.AddComponent(typeof(GUIHierarchyWindowDrawToolPanel));
			_guiHierarchyWindowDrawToolPanelScript.guiHierarchyDrawTool = newGUIHierarchyDrawTool;
			_guiHierarchyWindowDrawToolPanelScript.draggable = false;
			_guiHierarchyWindowDrawToolPanelScript.closable = false;
			_guiHierarchyWindowDrawToolPanelScript.windowType = WindowType.Panel;
			_guiHierarchyWindowDrawToolPanelScript.SetManager(manager);
			_guiHierarchyWindowDrawToolPanelScript.SetVirtualScreen(virtualScreen);

			k.events.AddToReceivers(_guiHierarchyWindowDrawToolPanelScript.gameObject, MessageSendingMethod.Send, false);
			
			_guiHierarchyWindowDrawToolPanelScript.ConcealHierarchy();

			return _guiHierarchyWindowDrawToolPanelScript;
		}
		return null;
	}

	/// <summary>
	/// Goes under popupMenuWrapper when it exists, and under the virtual screen base otherwise.
	/// </summary>
	public virtual GUIHierarchyPopupMenu CreatePopupMenu (){
		if(manager){
			RectTransform _guiHierarchyPopupMenu = manager.CreateUIElement("popupMenu", (popupMenuWrapper!=null)?popupMenuWrapper.transform:virtualScreenBase.transform, null);
			GUIHierarchyPopupMenu _guiHierarchyPopupMenuScript = (GUIHierarchyPopupMenu)_guiHierarchyPopupMenu.gameObject.AddComponent(typeof(GUIHierarchyPopupMenu));
			_guiHierarchyPopupMenuScript.draggable = false;
			_guiHierarchyPopupMenuScript.closable = false;
			_guiHierarchyPopupMenuScript.windowType = WindowType.Panel;
			_guiHierarchyPopupMenuScript.SetManager(manager);
			_guiHierarchyPopupMenuScript.SetVirtualScreen(virtualScreen);

			_guiHierarchyPopupMenuScript.SetLayoutDefault(this);

			k.events.AddToReceivers(_guiHierarchyPopupMenuScript.gameObject, MessageSendingMethod.Send, false);
			
			_guiHierarchyPopupMenuScript.ConcealHierarchy();
			
			return _guiHierarchyPopupMenuScript;
		}
		return null;
	}

	/* ----------------------------------------------
	 * JOYSTICK MANAGER
	 * ---------------------------------------------- */
	
	public virtual GUIHierarchyJoystickManager CreateJoystickManager (){
		// Placed under the virtual screen base; not registered with k.events, unlike most other
		// elements here.
		if(manager){
			RectTransform _guiHierarchyJoystickManager = manager.CreateUIElement("joystickManager", virtualScreenBase.transform, null);
			GUIHierarchyJoystickManager _guiHierarchyJoystickManagerScript = (GUIHierarchyJoystickManager)_guiHierarchyJoystickManager.gameObject.AddComponent(typeof(GUIHierarchyJoystickManager));
			
			_guiHierarchyJoystickManagerScript.SetManager(manager);
			_guiHierarchyJoystickManagerScript.SetVirtualScreen(virtualScreen);
			_guiHierarchyJoystickManagerScript.SetLayoutDefault(this);
			
			return _guiHierarchyJoystickManagerScript;
		}
		return null;
	}
	
	/* ----------------------------------------------
	 * THUMBNAIL MANAGER
	 * ---------------------------------------------- */
	
	public virtual GUIHierarchyThumbnailManager CreateThumbnailManager (){
		if(manager){
			RectTransform _guiHierarchyThumbnailManager = manager.CreateUIElement("thumbnailManager", virtualScreenBase.transform, null);
			GUIHierarchyThumbnailManager _guiHierarchyThumbnailManagerScript = (GUIHierarchyThumbnailManager)_guiHierarchyThumbnailManager.gameObject.AddComponent(typeof(GUIHierarchyThumbnailManager));
			
			_guiHierarchyThumbnailManagerScript.SetManager(manager);
			_guiHierarchyThumbnailManagerScript.SetVirtualScreen(virtualScreen);
			_guiHierarchyThumbnailManagerScript.SetLayoutDefault(this);

			return _guiHierarchyThumbnailManagerScript;
		}
		return null;
	}

	/// <summary>
	/// Side bars live inside the virtual screen with offsets of −1 and automatic positioning turned
	/// off, and start concealed.
	/// </summary>
	public virtual GUIHierarchySideBar CreateSideBar (string name){
		if(manager){
			RectTransform _guiHierarchySideBar = manager.CreateUIElement(name, virtualScreen.transform, null);
			GUIHierarchySideBar _guiHierarchySideBarScript = (GUIHierarchySideBar)_guiHierarchySideBar.gameObject.AddComponent(typeof(GUIHierarchySideBar));
			_guiHierarchySideBarScript.SetManager(manager);
			_guiHierarchySideBarScript.horizontalOffset	= -1;
			_guiHierarchySideBarScript.verticalOffset = -1;
			_guiHierarchySideBarScript.updatePosition = false;
			_guiHierarchySideBarScript.SetLayoutDefault(this);
			
			_guiHierarchySideBarScript.SetVirtualScreen(virtualScreen);

			k.events.AddToReceivers(_guiHierarchySideBarScript.gameObject, MessageSendingMethod.Send, false);

			_guiHierarchySideBarScript.ConcealHierarchy();

			return _guiHierarchySideBarScript;
		}
		return null;
	}

	/// <summary>
	/// Horizontal layout that aligns its children to the lower right; automatic positioning is
	/// turned off.
	/// </summary>
	public virtual GUIHierarchyWaterMarkWrapper CreateWaterMarkWrapper ()
	{
		RectTransform waterMarkWrapperRect = manager.CreateUIElement("waterMarkWrapper", transform, null);
		GUIHierarchyWaterMarkWrapper waterMarkWrapper = (GUIHierarchyWaterMarkWrapper)(waterMarkWrapperRect.gameObject.AddComponent(typeof(GUIHierarchyWaterMarkWrapper)));
		waterMarkWrapper.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
		waterMarkWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		waterMarkWrapper.layoutGroupSettings.childAlignment = TextAnchor.LowerRight;
		waterMarkWrapper.SetHorizontalLayoutGroup(waterMarkWrapper.layoutGroupSettings);
		waterMarkWrapper.SetManager(manager);
		waterMarkWrapper.horizontalOffset = -1;
		waterMarkWrapper.verticalOffset = 0;
		waterMarkWrapper.SetVerticalClamp(false);
		waterMarkWrapper.updatePosition = false;
		
		return waterMarkWrapper;
	}

	public virtual GUIHierarchyControlIcon CreateWaterMarkLogo ()
	{
		// Creates the wrapper as well and stores it in the field, so this must run before anything
		// that reads waterMarkWrapper.
		waterMarkWrapper = CreateWaterMarkWrapper();
		waterMarkWrapper.horizontalAlign = HorizontalAlign.Right;

		RectTransform waterMarkLogoRect = manager.CreateUIElement("waterMarkLogo", waterMarkWrapper.transform);
		GUIHierarchyControlIcon waterMarkLogo = (GUIHierarchyControlIcon)(waterMarkLogoRect.gameObject.AddComponent(typeof(GUIHierarchyControlIcon)));
		waterMarkLogo = (GUIHierarchyControlIcon)manager.SetupGUIHierarchyButton(waterMarkLogo, string.Empty, "GUI Control Bar Logo");
		waterMarkLogo.SetManager(manager);
		waterMarkLogo.controlIconStruct = new ControlIconStruct();
		waterMarkLogo.controlIconStruct.id = "WaterMarkLogo";
		waterMarkLogo.controlIconStruct.visible = true;
		waterMarkLogo.visibility = 0f;
		waterMarkLogo.layoutElementSettings		= new GUIHierarchyElementLayoutElementSettings();
		waterMarkLogo.layoutElementSettings.preferredHeight = 44;
		waterMarkLogo.SetLayoutElement(waterMarkLogo.layoutElementSettings);
		waterMarkLogo.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		// Padding is 8 on the left and 16 on the right, with mirroring enabled for RTL.
		waterMarkLogo.layoutGroupSettings.padding = new RectOffset(8, 16, 0, 0);
		waterMarkLogo.layoutGroupSettings.paddingMirror = true;
		waterMarkLogo.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
		waterMarkLogo.SetHorizontalLayoutGroup(waterMarkLogo.layoutGroupSettings);
		// The icon's preferred size is its image size, and it starts fully transparent.
		if(waterMarkLogo.icon)
		{
			waterMarkLogo.icon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			waterMarkLogo.icon.layoutElementSettings.preferredWidth = waterMarkLogo.icon.imageData.GetWidth();
			waterMarkLogo.icon.layoutElementSettings.preferredHeight = waterMarkLogo.icon.imageData.GetHeight();
			waterMarkLogo.icon.SetLayoutElement(waterMarkLogo.icon.layoutElementSettings);
			Color iconColor = waterMarkLogo.icon.image.color;
			iconColor.a = 0;
			waterMarkLogo.icon.image.color = iconColor;
		}
		waterMarkLogo.canvasGroup = (CanvasGroup)waterMarkLogo.gameObject.AddComponent(typeof(CanvasGroup));
		return waterMarkLogo;
	}
	
	/// <summary>
	/// The control bar keeps the watermark logo, so CreateWaterMarkLogo must run first.
	/// </summary>
	public virtual GUIHierarchyControlBar CreateControlBar (){
		RectTransform _guiHierarchyControlBarScript = manager.CreateUIElement("controlBar", transform, null);
		GUIHierarchyControlBar _guiHierarchyControlBar = (GUIHierarchyControlBar)_guiHierarchyControlBarScript.gameObject.AddComponent(typeof(GUIHierarchyControlBar));
		_guiHierarchyControlBar.rectTransform = _guiHierarchyControlBarScript;
		_guiHierarchyControlBar.CreateRectTransformData(TextAnchor.LowerCenter, TextAnchor.UpperCenter, new Vector2(0, 44));
		_guiHierarchyControlBar.SetManager(manager);
		_guiHierarchyControlBar.SetLayoutDefault(this);
		_guiHierarchyControlBar.waterMarkLogo = waterMarkLogo;

		k.events.AddToReceivers(_guiHierarchyControlBar.gameObject, MessageSendingMethod.Send, false);
		return _guiHierarchyControlBar;
	}

	public virtual void UpdateFadeScreens (){
		int i;

		animatedFadeScreenAlpha = 0;
		// Only the first fade screen on a layer seen by the current camera counts. Its alpha is
		// doubled, so 0.5 gives 1.
		for(i=0;i<fadeScreens.Length;i++) if(fadeScreens[i]!=null&&k.cameraManager.IsLayerOnLayerMask(fadeScreens[i].gameObject.layer, k.cameraManager.GetCurrentCamera().GetComponent<Camera>().cullingMask)){
			animatedFadeScreenAlpha = fadeScreens[i].color.a*2;
			break;
		}

		transitionFadeScreenAlpha = 0;
		currentCameraTransition = k.cameraManager.GetCurrentTransition();
		if(currentCameraTransition!=null){
			switch(currentCameraTransition.transitionType){
			case TransitionType.Match:
				{
					transitionFadeScreenAlpha = 0;
				}
				break;
			case TransitionType.FadingMatch:
			case TransitionType.TransformedFadingMatch:
			case TransitionType.Switch:
				{
					// Fading transitions peak halfway through: smoothTime 0.25 gives 0.5, 0.5
					// gives 1, and 0.75 gives 0.5.
					if(currentCameraTransition.smoothTime<0.5f) transitionFadeScreenAlpha = (currentCameraTransition.smoothTime)*2;
					else transitionFadeScreenAlpha = 1-((currentCameraTransition.smoothTime-0.5f)*2);
				}
				break;
			case TransitionType.LayerMaskChange:
				{
				
				}
				break;
			}
		}

		// The square root of the larger source raises low values. Example: 0.25 becomes 0.5.
		currentFadeScreenAlpha = Mathf.Sqrt(Mathf.Max(animatedFadeScreenAlpha, transitionFadeScreenAlpha));
	}

	public virtual void UpdateText2DWrapperCanvasGroups ()
	{vrMode = kGlobals.vr||kGlobals.split;
		/* ----------------------------------------------
		 * TEXT 2D WRAPPER
		 * ---------------------------------------------- */
		if(text2DMirrorWrapper!=null){
			// On the first pass only the canvas group is added; alpha work starts on the next
			// frame.
			if(text2DWrapperCanvasGroup==null)
				text2DWrapperCanvasGroup = (CanvasGroup)text2DWrapper.gameObject.AddComponent(typeof(CanvasGroup));
			else
			{

				desiredGlobalsTextsAlpha = 	kGlobals.texts==true?1f:0;
				// A change in the texts flag restarts the fade from the opposite end, 0 or 1, not
				// from the current alpha, so reversing mid-fade jumps.
				if(lastDesiredGlobalsTextsAlpha != desiredGlobalsTextsAlpha){
					if(desiredGlobalsTextsAlpha > 0){
						globalsTextsAlphaLerpFrom = 0f;
						globalsTextsAlphaLerpTo = 1f;
					}
					else{
						globalsTextsAlphaLerpFrom = 1f;
						globalsTextsAlphaLerpTo = 0f;
					}
					lastDesiredGlobalsTextsAlpha = desiredGlobalsTextsAlpha;
					globalsTextsAlphaLerpProgress = 0f;
				}

				if(globalsTextsAlpha != desiredGlobalsTextsAlpha){
					// Progress grows by deltaTime × fadeSpeed. Example: fadeSpeed 2 finishes in
					// half a second, and the value then snaps to the target.
					globalsTextsAlphaLerpProgress += Time.deltaTime*k.textManager.fadeSpeed;
					globalsTextsAlpha = Mathf.Lerp(globalsTextsAlphaLerpFrom, globalsTextsAlphaLerpTo, globalsTextsAlphaLerpProgress);
					if(globalsTextsAlphaLerpProgress>=1.0f)
						globalsTextsAlpha = desiredGlobalsTextsAlpha;
				}

				// Example: text alpha 1, fade 0.5 and global alpha 1 give 0.5; a full fade gives
				// 0.
				text2DWrapperCanvasGroup.alpha = (text2DAlpha - currentFadeScreenAlpha) * globalsTextsAlpha;
			}

			if(text2DMirrorWrapperCanvasGroup==null)
				text2DMirrorWrapperCanvasGroup = (CanvasGroup)text2DMirrorWrapper.gameObject.AddComponent(typeof(CanvasGroup));
			else
			{
				// The mirror copies the main alpha only in VR or split mode and is otherwise 0. It
				// blocks raycasts only while visible, and its GameObject's active state follows
				// vrMode.
				text2DMirrorWrapperCanvasGroup.alpha = ((!vrMode)?0:text2DWrapperCanvasGroup.alpha);
				if(text2DMirrorWrapperCanvasGroup.alpha==0)
				   	text2DMirrorWrapperCanvasGroup.blocksRaycasts = false;
				else
					text2DMirrorWrapperCanvasGroup.blocksRaycasts = true;
				if(vrMode!=text2DMirrorWrapperCanvasGroup.gameObject.activeSelf)
					text2DMirrorWrapperCanvasGroup.gameObject.SetActive(vrMode);
			}
		}
	}

	public virtual void UpdateLinesAlpha (float _alpha)
	{
		// Pushes the alpha to every line only when it differs from the last value sent.
		if(linesAlpha != _alpha)
		{
			int i;
			for(i=0;i<lines.Length;i++)
				lines[i].SetAlphaModifier(_alpha);
			linesAlpha = _alpha;
		}
	}

	public virtual void UpdateWindowWrapperCanvasGroup ()
	{
		/* ----------------------------------------------
		 * WINDOW WRAPPER
		 * ---------------------------------------------- */
		if(windowCanvas!=null && windowCanvas.canvas!=null){
			if(windowWrapperCanvasGroup==null)
				windowWrapperCanvasGroup = (CanvasGroup)windowCanvas.canvas.gameObject.AddComponent(typeof(CanvasGroup));
			else
			{
				// Windows are hidden in VR or split mode, while drawing and while taking a
				// screenshot; otherwise they follow currentWindowAlpha. Input is off exactly when
				// alpha is 0.
				windowWrapperCanvasGroup.alpha = ((!vrMode&&!kGlobals.drawing&&!kGlobals.screenshot)?currentWindowAlpha:0);
				if(windowWrapperCanvasGroup.alpha==0) {
					windowWrapperCanvasGroup.blocksRaycasts = false;
					windowWrapperCanvasGroup.interactable = false;
				} else {
					windowWrapperCanvasGroup.blocksRaycasts = true;
					windowWrapperCanvasGroup.interactable = true;
				}
			}
		}
		
		/* ----------------------------------------------
		 * SIDE BAR
		 * ---------------------------------------------- */
		if(sideBarCanvas!=null && sideBarCanvas.canvas!=null){
			if(sideBarCanvasGroup==null)
				sideBarCanvasGroup = (CanvasGroup)sideBarCanvas.canvas.gameObject.AddComponent(typeof(CanvasGroup));
			else
			{
				// Side bars are hidden in VR or split mode and while the game is paused
				// (Time.timeScale 0).
				sideBarCanvasGroup.alpha = ((vrMode || Time.timeScale==0)?0:currentWindowAlpha);
				if(sideBarCanvasGroup.alpha==0) {
					sideBarCanvasGroup.blocksRaycasts = false;
					sideBarCanvasGroup.interactable = false;
				} else {
					sideBarCanvasGroup.blocksRaycasts = true;
					sideBarCanvasGroup.interactable = true;
				}
			}
		}

		// Eases the draw tool image toward 1 while paused and toward 0 otherwise, by a factor of
		// animation delta time × 3 each frame.
		if(drawToolImageCanvasGroup!=null)
			drawToolImageCanvasGroup.alpha = Mathf.Lerp(
				drawToolImageCanvasGroup.alpha, 
				(Time.timeScale!=0)?0:1,
				manager.GetAnimationDeltaTime()*3);
	}

	public virtual void ResetDrawToolImage ()
	{
		Debug.Log(gameObject.name+" - ResetDrawToolImage"+string.Empty);
		// Makes a new texture at the current screen size with a 24-bit depth buffer. antiAliasing
		// is at least 1, because a quality setting of 0 means no anti-aliasing.
		drawToolRenderTexture = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.Default);
		drawToolRenderTexture.antiAliasing = Mathf.Max(1,QualitySettings.antiAliasing);
		if(k.drawTool!=null)
			k.drawTool.gameObject.GetComponent<Camera>().targetTexture = drawToolRenderTexture;
		if(drawToolImage!=null)
			drawToolImage.SetRawImage((Texture)drawToolRenderTexture);
	}

	public virtual bool IntersectingActiveText2DIndexesIncludes (int index)
	{
		int i;
		// While only overlapping texts are tracked, an index counts only if it was found
		// overlapping this frame; otherwise every index counts.
		if(updateOnlyIntersectingDepth){
			for(i=0;i<intersectingActiveText2DIndexes.Length;i++) if(intersectingActiveText2DIndexes[i]==index) return true;
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// Adds the text at index once and keeps the text list and index list parallel; returns false
	/// if the text was already present.
	/// </summary>
	public virtual bool AddIntersectingActiveText2D (GUIHierarchyText2D[] text2Ds, int index)
	{
		int i;
		for(i=0;i<intersectingActiveText2Ds.Length;i++) if(intersectingActiveText2Ds[i]==text2Ds[index]) return false;
		intersectingActiveText2Ds = intersectingActiveText2Ds.AddArrays(new GUIHierarchyText2D[]{text2Ds[index]});
		intersectingActiveText2DIndexes = intersectingActiveText2DIndexes.AddArrays(new int[]{index});
		return true;
	}

	public virtual void UpdateText2DIntersection ()
	{
		int i;
		int j;
		bool intersects;
		// Rebuilt every frame by comparing each pair of non-fixed active texts. Both members of
		// every overlapping pair are recorded; fixed texts take no part on either side.
		intersectingActiveText2Ds = new GUIHierarchyText2D[0];
		intersectingActiveText2DIndexes = new int[0];
		for(i=0;i<activeText2Ds.Length;i++)
		{
			if(!activeText2Ds[i].text2D.@fixed)
			{
				intersects = false;
				for(j=0;j<activeText2Ds.Length;j++)
				{
					if(i!=j && !activeText2Ds[j].text2D.@fixed && Text2DIntersection(activeText2Ds[i], activeText2Ds[j])) 
					{
						AddDebugRect(activeText2Ds[i].textButton, Color.blue, 0.1f);
						AddDebugRect(activeText2Ds[j].textButton, Color.green, 0.1f);
						AddIntersectingActiveText2D(activeText2Ds, i);
						AddIntersectingActiveText2D(activeText2Ds, j);
						intersects = true;
					}
				}
				if(!intersects)
					AddDebugRect(activeText2Ds[i].textButton, Color.yellow, 0.1f);
			}
		}
	}
	
	/// <summary>
	/// Axis-aligned overlap with strict comparisons, so touching edges do not count. Example: x 0
	/// width 100 against x 100 gives no overlap. Null texts or buttons give false.
	/// </summary>
	public virtual bool Text2DIntersection (GUIHierarchyText2D text1, GUIHierarchyText2D text2){
		if(text1!=null&&text1.textButton!=null&&text2!=null&&text2.textButton!=null)
		{
			textRect1 = text1.GetRect();
			textRect2 = text2.GetRect();
			bool intersectionX = false;
			bool intersectionY = false;

			if(textRect1.x<textRect2.x){
				if(textRect1.x + textRect1.width > textRect2.x){
					intersectionX = true;
				}
			}
			else{
				if(textRect2.x + textRect2.width > textRect1.x){
					intersectionX = true;
				}
			}

			if(textRect1.y<textRect2.y){
				if(textRect1.y + textRect1.height > textRect2.y){
					intersectionY = true;
				}
			}
			else{
				if(textRect2.y + textRect2.height > textRect1.y){
					intersectionY = true;
				}
			}
			
			return intersectionX&&intersectionY;
		}
		return false;
	}
	
	public virtual void UpdateText2DDepth (){
		int i;
		int j;
		int h;
		// First reads the current draw order from sibling indexes, then builds a target order from
		// screen depth (z).
		for(i=0;i<text2DDepthOrder.Length;i++) text2DDepthOrder[i] = -1;

			// Create an order using element's current sibling index order
			for(i=0;i<text2DDepthOrder.Length;i++)
			{
				// lastText2DDepthOrder[i] becomes the index of the active text at sibling position
				// i. Positions with no match keep their earlier value.
				for(j=0;j<activeText2Ds.Length;j++){
					if(activeText2Ds[j].rectTransform.GetSiblingIndex()==i)
					{
						lastText2DDepthOrder[i] = j;
						break;
					}
				}
			}
			


				// Selection from the back: each slot, going down from the last, takes the smallest
				// z strictly greater than the previous pick, so the nearest texts with z above 0
				// get higher slots. Texts with z ≤ 0, or with a z equal to one already chosen, are
				// skipped.
				lastDepth=0;
				for(i=text2DDepthOrder.Length-1;i>=0;i--){
					minimumDepth = float.PositiveInfinity;
					minimumDepthIndex = -1;
					for(j=0;j<activeText2Ds.Length;j++){
						thisActiveText2DDepth = activeText2Ds[j].text2D.GetScreenPosition().z;
						if(thisActiveText2DDepth < minimumDepth && thisActiveText2DDepth > lastDepth)
						{	
							minimumDepth = thisActiveText2DDepth;
							minimumDepthIndex = j;
						}
					}
					if(minimumDepthIndex>-1){
						lastDepth = minimumDepth;
						text2DDepthOrder[i] = minimumDepthIndex;
					}
				}

			// Indexes the depth pass skipped are collected. The order is then shifted left by that
			// count, and the skipped ones are appended at the end, on top. Example: A z 5, B z 2,
			// C z −1 first gives [−1, A, B], then [A, B, C].
			missingDepthIndexes = new int[0];
			for(j=0;j<activeText2Ds.Length;j++)
			{
				indexFound = false;
				for(i=text2DDepthOrder.Length-1;i>=0;i--){
					if(text2DDepthOrder[i]==j)
					{
						indexFound = true;
						break;
					}
				}
				if(!indexFound)
					missingDepthIndexes = missingDepthIndexes.AddArrays(new int[]{j});
			}
			for(i=0;i<text2DDepthOrder.Length;i++){
				if(i<text2DDepthOrder.Length-missingDepthIndexes.Length)
					text2DDepthOrder[i] = text2DDepthOrder[i+missingDepthIndexes.Length];
				else
					text2DDepthOrder[i] = missingDepthIndexes[i-(text2DDepthOrder.Length-missingDepthIndexes.Length)];
			}

		// Only overlapping texts are compared, so texts that do not overlap cannot trigger a
		// reorder.
		orderChange = false;
		filteredLastText2DDepthOrder = new int[0];
		for(h=0;h<lastText2DDepthOrder.Length;h++) if(IntersectingActiveText2DIndexesIncludes(lastText2DDepthOrder[h])) filteredLastText2DDepthOrder = filteredLastText2DDepthOrder.AddArrays(new int[]{lastText2DDepthOrder[h]});
		filteredText2DDepthOrder = new int[0];
		for(h=0;h<text2DDepthOrder.Length;h++) if(IntersectingActiveText2DIndexesIncludes(text2DDepthOrder[h])) filteredText2DDepthOrder = filteredText2DDepthOrder.AddArrays(new int[]{text2DDepthOrder[h]});
		for(h=0;h<filteredText2DDepthOrder.Length;h++)if(filteredLastText2DDepthOrder[h]!=filteredText2DDepthOrder[h])
		{
			orderChange = true;
			break;
		}
		if(orderChange){
			UpdateText2DSiblingIndex();
		}
	}
	
	/// <summary>
	/// Assigns sibling indexes from the end of the order downward, so the last entry is drawn on
	/// top; −1 entries are skipped.
	/// </summary>
	public virtual void UpdateText2DSiblingIndex ()
	{
		int i;
		int index = text2DDepthOrder.Length-1;
		for(i=text2DDepthOrder.Length-1;i>=0;i--){
			if(text2DDepthOrder[i]>-1){
				activeText2Ds[text2DDepthOrder[i]].SetSiblingIndex(index);
				index--;
			}
		}
	}
	
	public virtual void UpdateText2DActivation (){
		int i;
		// Runs only when requests are queued. A text ends up active if it was queued for
		// activation or is already active, and is not queued for deactivation. Mirrors and
		// duplicates are left out.
		if(text2DToActivate.Length>0 || text2DToDeactivate.Length>0)
		{
			tempActiveText2Ds = new GUIHierarchyText2D[0];
			allText2Ds = new GUIHierarchyText2D[0];
			allText2Ds = allText2Ds.AddArrays(activeText2Ds);
			allText2Ds = allText2Ds.AddArrays(text2DToActivate);
			allText2Ds = allText2Ds.AddArrays(text2DToDeactivate);
			for(i=0;i<allText2Ds.Length;i++)
				if(!allText2Ds[i].IsMirrorGUIHierarchyText2D())
				if(
					(IsGUIHierarchyText2DInArray(allText2Ds[i], text2DToActivate)||
					IsGUIHierarchyText2DInArray(allText2Ds[i], activeText2Ds)) &&
					!IsGUIHierarchyText2DInArray(allText2Ds[i], text2DToDeactivate) &&
					!IsGUIHierarchyText2DInArray(allText2Ds[i], tempActiveText2Ds) 
				)
					tempActiveText2Ds = tempActiveText2Ds.AddArrays(new GUIHierarchyText2D[]{allText2Ds[i]});
			activeText2Ds = tempActiveText2Ds;
			text2DToActivate = new GUIHierarchyText2D[0];
			text2DToDeactivate = new GUIHierarchyText2D[0];

			// The depth arrays are reset to the identity order with the new length, since their
			// indexes point into activeText2Ds.
			text2DDepthOrder = new int[activeText2Ds.Length];
			lastText2DDepthOrder = new int[activeText2Ds.Length];
			for(i=0;i<text2DDepthOrder.Length;i++) 
			{
				text2DDepthOrder[i] = i;
				lastText2DDepthOrder[i] = i;
			}


			// Active texts go to the visible wrappers, with mirrors going to the mirror wrapper.
			// Every other text and its mirror go to the invisible inactive wrapper.
			for(i=0;i<guiHierarchyText2Ds.Length;i++){
				if(IsGUIHierarchyText2DInArray(guiHierarchyText2Ds[i], activeText2Ds)){
					guiHierarchyText2Ds[i].SetParent(text2DWrapper.rectTransform);
					if(guiHierarchyText2Ds[i].GetMirrorGUIHierarchyText2D()!=null)
						guiHierarchyText2Ds[i].GetMirrorGUIHierarchyText2D().SetParent(text2DMirrorWrapper.rectTransform);
				}
				else{
					guiHierarchyText2Ds[i].SetParent(inactiveText2DWrapper.rectTransform);
					if(guiHierarchyText2Ds[i].GetMirrorGUIHierarchyText2D()!=null)
						guiHierarchyText2Ds[i].GetMirrorGUIHierarchyText2D().SetParent(inactiveText2DWrapper.rectTransform);
				}
			}
		}
	}
	
	/// <summary>
	/// Matches by GameObject, not by component reference.
	/// </summary>
	public virtual bool IsGUIHierarchyText2DInArray (GUIHierarchyText2D text2D, GUIHierarchyText2D[] array){
		int i;
		for(i=0;i<array.Length;i++)
			if(text2D.gameObject == array[i].gameObject)
				return true;
		return false;
	}
	
	/// <summary>
	/// Returns a new array without any entry equal to text2D; the input array is left as it was.
	/// </summary>
	public virtual GUIHierarchyText2D[] RemoveGUIHierarchyText2DFromArray (GUIHierarchyText2D text2D, GUIHierarchyText2D[] array){
		int i;
		GUIHierarchyText2D[] newGUIHierarchyText2D = new GUIHierarchyText2D[0];
		for(i=0;i<array.Length;i++)
			if(text2D!=array[i])
				newGUIHierarchyText2D = newGUIHierarchyText2D.AddArrays(new GUIHierarchyText2D[]{array[i]});
		return newGUIHierarchyText2D;
	}
	
	/// <summary>
	/// The last request within a frame wins. Activating a text removes it from the deactivation
	/// queue, and the reverse. Example: activate then deactivate leaves it only in the deactivation
	/// queue.
	/// </summary>
	public virtual void RegisterText2DActive (GUIHierarchyText2D text2D, bool _active){
		if(_active){
			if(IsGUIHierarchyText2DInArray(text2D, text2DToDeactivate))
				text2DToDeactivate = RemoveGUIHierarchyText2DFromArray(text2D, text2DToDeactivate);
			text2DToActivate = text2DToActivate.AddArrays(new GUIHierarchyText2D[]{text2D});
		}
		else{
			if(IsGUIHierarchyText2DInArray(text2D, text2DToActivate))
				text2DToActivate = RemoveGUIHierarchyText2DFromArray(text2D, text2DToActivate);
			text2DToDeactivate = text2DToDeactivate.AddArrays(new GUIHierarchyText2D[]{text2D});
		}
	}

	/// <summary>
	/// The first element must convert to a float. With a speed of 0 the alpha applies at once;
	/// otherwise a fade starts from the current alpha. Windows update their position only while the
	/// target alpha is above 0.
	/// </summary>
	public virtual void SetWindowAlpha (params object[] @params){
		Debug.Log(gameObject.name+" - SetWindowAlpha "+@params[0]);
		windowAlphaInterpolation = 0f;
		desiredWindowAlpha = System.Convert.ToSingle(@params[0]);
		if(windowAlphaChangeSpeed>0)
			originalWindowAlpha = currentWindowAlpha;
		else
			currentWindowAlpha = System.Convert.ToSingle(@params[0]);
		int i;
		if(desiredWindowAlpha>0){
			for(i=0;i<guiHierarchyWindows.Length;i++)
				guiHierarchyWindows[i].updatePosition = true;
		}else{
			for(i=0;i<guiHierarchyWindows.Length;i++)
				guiHierarchyWindows[i].updatePosition = false;
		}
	}
	
	public virtual void UpdateWindowAlpha (){
		if(currentWindowAlpha!=desiredWindowAlpha)
		{
			// Mathf.Lerp clamps its t, so the alpha settles exactly on the target. Progress grows
			// after it is used, so the first frame stays at the start value. Example: speed 2 from
			// 1 to 0 gives about 0.5 after a quarter second.
			currentWindowAlpha = Mathf.Lerp(originalWindowAlpha, desiredWindowAlpha, windowAlphaInterpolation);
			windowAlphaInterpolation += Time.deltaTime*windowAlphaChangeSpeed;
		}
	}
	
	public virtual void ForceUpdateAutoLayoutOnWindows (params object[] @params){
		int i;
		// Only active windows are re-laid out, plus the popup menu and draw tool when present.
		for(i=0;i<guiHierarchyWindows.Length;i++) if(guiHierarchyWindows[i].IsActive()) guiHierarchyWindows[i].UpdateAutoLayout();
		if(popupMenu!=null) popupMenu.UpdateAutoLayout();
		if(drawTool!=null) drawTool.UpdateAutoLayout();
	}
	
	public virtual void ForceUpdateAutoLayoutOnPages (params object[] @params){
		int i;
		for(i=0;i<pages.Length;i++) if(pages[i].IsActive()) pages[i].UpdateAutoLayout();
	}
	
	public virtual void ArrangeWindows (params object[] @params){
		GUIHierarchyWindow guiHierarchyWindow = (GUIHierarchyWindow)@params[0];
		// Acts only on a window parented to the window canvas base. Every window's sibling index
		// is lowered by one, then this window is placed after them, on top.
		if(guiHierarchyWindow!=null && windowCanvas!=null && guiHierarchyWindow.rectTransform.parent==windowCanvas.virtualScreenBase.transform)
		{
			int i;
			for(i=0;i<guiHierarchyWindows.Length;i++) guiHierarchyWindows[i].SetSiblingIndex(guiHierarchyWindows[i].GetSiblingIndex()-1);
			guiHierarchyWindow.SetSiblingIndex(guiHierarchyWindows.Length);
		}
	}
	
	/// <summary>
	/// The array overloads below expect the element first and the PointerEventData second.
	/// </summary>
	public virtual void RegisterScroll (params object[] @params){
		GUIHierarchyElement _guiHierarchyElement = (GUIHierarchyElement)@params[0];
		PointerEventData _eventData = (PointerEventData)@params[1];
		RegisterScroll(_guiHierarchyElement, _eventData);
	}
	
	public virtual void RegisterPointerClick (params object[] @params){
		GUIHierarchyElement _guiHierarchyElement = (GUIHierarchyElement)@params[0];
		PointerEventData _eventData = (PointerEventData)@params[1];
		RegisterPointerClick(_guiHierarchyElement, _eventData);
	}
	
	public virtual void RegisterPointerEnter (params object[] @params){
		GUIHierarchyElement _guiHierarchyElement = (GUIHierarchyElement)@params[0];
		PointerEventData _eventData = (PointerEventData)@params[1];
		RegisterPointerEnter(_guiHierarchyElement, _eventData);
	}
	
	public virtual void RegisterPointerExit (params object[] @params){
		GUIHierarchyElement _guiHierarchyElement = (GUIHierarchyElement)@params[0];
		PointerEventData _eventData = (PointerEventData)@params[1];
		RegisterPointerExit(_guiHierarchyElement, _eventData);
	}
	
	public virtual void RegisterPointerBeginDrag (params object[] @params){
		GUIHierarchyElement _guiHierarchyElement = (GUIHierarchyElement)@params[0];
		PointerEventData _eventData = (PointerEventData)@params[1];
		RegisterPointerBeginDrag(_guiHierarchyElement, _eventData);
	}
	
	public virtual void RegisterPointerDown (params object[] @params){
		GUIHierarchyElement _guiHierarchyElement = (GUIHierarchyElement)@params[0];
		PointerEventData _eventData = (PointerEventData)@params[1];
		RegisterPointerDown(_guiHierarchyElement, _eventData);
	}
	
	public virtual void RegisterPointerEndDrag (params object[] @params){
		GUIHierarchyElement _guiHierarchyElement = (GUIHierarchyElement)@params[0];
		PointerEventData _eventData = (PointerEventData)@params[1];
		RegisterPointerEndDrag(_guiHierarchyElement, _eventData);
	}
	
	/// <summary>
	/// Forwards the click to the current page, then the popup menu, then the hint; each is skipped
	/// when null.
	/// </summary>
	public virtual void RegisterPointerClick (GUIHierarchyElement hierarchyElement, PointerEventData eventData){
		AddDebugRect(hierarchyElement, Color.yellow, 1f);
		
		if(currentPage!=null)
			currentPage.OnHierarchyElementClick(hierarchyElement, eventData);
		
		if(popupMenu!=null)
			popupMenu.OnHierarchyElementClick(hierarchyElement, eventData);
		
		if(guiHierarchyHint!=null)
			guiHierarchyHint.OnHierarchyElementClick(hierarchyElement, eventData);
	}
	
	public virtual void RegisterScroll (GUIHierarchyElement hierarchyElement, PointerEventData eventData){
		if(guiHierarchyHint!=null)
			guiHierarchyHint.OnHierarchyElementScroll(hierarchyElement, eventData);
	}
	
	public virtual void RegisterPointerEnter (GUIHierarchyElement hierarchyElement, PointerEventData eventData){
		AddDebugRect(hierarchyElement, Color.red, 0f);
		SetMouseOver(hierarchyElement, true);
	}
	
	public virtual void RegisterPointerExit (GUIHierarchyElement hierarchyElement, PointerEventData eventData){
		RemoveDebugRect(hierarchyElement, Color.red);
		SetMouseOver(hierarchyElement, false);
	}

	/**
	 * Sets mouseOverGUI on/off based on mouse enter/leave events on visible GUI elements.
	 */
	public virtual void SetMouseOver (GUIHierarchyElement hierarchyElement, bool mouseOver){
		// Reports to the input interface what kind of element the pointer entered or left: side
		// bar controls, joystick, hint, any part of a text, or general GUI as the fallback. The
		// virtual screen itself is ignored, and nothing is reported before the input interface
		// exists.
		int i;
		bool mouseOverHandled = false;
		if(inputInterface!=null&&hierarchyElement.rectTransform!=virtualScreen.rectTransform)
		{
			if(sideBarLeft!=null && sideBarRight!=null)
			{
				// Side bar controls count on either bar; both bars must have the control.
				if(sideBarLeft.zoomBar!=null && sideBarRight.zoomBar!=null)
					if(hierarchyElement.rectTransform==sideBarLeft.zoomBar.rectTransform 
					    || hierarchyElement.rectTransform==sideBarRight.zoomBar.rectTransform)
					{
						inputInterface.SetMouseOverZoomBar(mouseOver);
						mouseOverHandled = true;
					}
				if(sideBarLeft.contrastBar!=null&&sideBarRight.contrastBar!=null)
					if(hierarchyElement.rectTransform==sideBarLeft.contrastBar.rectTransform 
					    || hierarchyElement.rectTransform==sideBarRight.contrastBar.rectTransform)
					{
						inputInterface.SetMouseOverContrastBar(mouseOver);
						mouseOverHandled = true;
					}
				if(sideBarLeft.menuButton!=null&&sideBarRight.menuButton!=null)
					if(hierarchyElement.rectTransform==sideBarLeft.menuButton.rectTransform 
					    || hierarchyElement.rectTransform==sideBarRight.menuButton.rectTransform)
					{
						inputInterface.SetMouseOverMenuButton(mouseOver);
						mouseOverHandled = true;
					}
			}
			if(!mouseOverHandled&&hierarchyElement.rectTransform==joystickManager.rectTransform)
			{
				inputInterface.SetMouseOverJoystick(mouseOver);
				mouseOverHandled = true;
			}
			if(!mouseOverHandled&&hierarchyElement.rectTransform==guiHierarchyHint.rectTransform)
			{
				inputInterface.SetMouseOverHint(mouseOver);
				mouseOverHandled = true;
			}
			// A text counts through its root, button, flag or hint; every wrapper is checked.
			if(!mouseOverHandled)
			{
				for(i=0;i<guiHierarchyText2Ds.Length;i++) 
				{
					if(hierarchyElement.rectTransform==guiHierarchyText2Ds[i].rectTransform)
					{
						inputInterface.SetMouseOverText2D(mouseOver);
						mouseOverHandled = true;
					}
					if(!mouseOverHandled&&guiHierarchyText2Ds[i].textButton!=null&&hierarchyElement.rectTransform==guiHierarchyText2Ds[i].textButton.rectTransform)
					{
						inputInterface.SetMouseOverText2D(mouseOver);
						mouseOverHandled = true;
					}
					if(!mouseOverHandled&&guiHierarchyText2Ds[i].flag!=null&&hierarchyElement.rectTransform==guiHierarchyText2Ds[i].flag.rectTransform)
					{
						inputInterface.SetMouseOverText2D(mouseOver);
						mouseOverHandled = true;
					}
					if(!mouseOverHandled&&guiHierarchyText2Ds[i].hint!=null&&hierarchyElement.rectTransform==guiHierarchyText2Ds[i].hint.rectTransform)
					{
						inputInterface.SetMouseOverText2D(mouseOver);
						mouseOverHandled = true;
					}
				}
			}
			if(!mouseOverHandled)
				inputInterface.SetMouseOverGUI(mouseOver);
		}
		// The last element passed in is kept for inspection, whether or not anything was reported.
		DEBUGhierarchyElement = hierarchyElement;
	}
	
	public virtual void RegisterPointerBeginDrag (GUIHierarchyElement hierarchyElement, PointerEventData eventData){
		AddDebugRect(hierarchyElement, Color.green, 0f);
	}
	
	public virtual void RegisterPointerDown (GUIHierarchyElement hierarchyElement, PointerEventData eventData){
		AddDebugRect(hierarchyElement, Color.green, 0f);
		if(guiHierarchyHint!=null)
			guiHierarchyHint.OnHierarchyElementPointerDown(hierarchyElement, eventData);
	}
	
	public virtual void RegisterPointerEndDrag (GUIHierarchyElement hierarchyElement, PointerEventData eventData){
		RemoveDebugRect(hierarchyElement, Color.green);
	}
	
	/// <summary>
	/// Alpha is the remaining share of the lifetime. Example: start 10, lifetime 2, time 11 gives
	/// 0.5. An entry with startTime 0 keeps its alpha. Entries at or below 0 are removed.
	/// </summary>
	public override void UpdateDebugLines (){
		base.UpdateDebugLines();
		int i;
		for(i=0;i<debugRects.Length;i++){
			if(debugRects[i]!=null){
				if(debugRects[i].startTime>0)
					debugRects[i].alpha = (debugRects[i].startTime+debugRects[i].timeToLive-Time.time)/debugRects[i].timeToLive;
				if(debugRects[i].alpha<=0.0f)
					debugRects[i] = null;
				else{
					debugRects[i].UpdateLines();
					DrawDebugLines(debugRects[i].debugLines);
				}
			}
		}
	}
	
	public virtual void UpdateCustomWindows (){
		int i;
		// AddWindow skips the windows that are already known. The known ones are not all in the
		// window manager (a window's panels register when it starts), so the counts don't tell.
		for(i=0;i<kWindowManager.windows.Length;i++)
		{
			AddWindow(kWindowManager.windows[i]);
		}
	}
		
/// <summary>
/// Skips windows already in customWindows. A new window is recorded even if no GUI window could be
/// built, so it is not tried again, and then it is asked to update its GUI window.
/// </summary>
public virtual void AddWindow (kCustomWindow _customWindow)
	{
		int i;
		bool customWindowExists = false;
		for(i=0;i<customWindows.Length;i++)
		{
			if(customWindows[i]==_customWindow)
			{
				customWindowExists = true;
				break;
			}
		}
		if(!customWindowExists)
		{
			CreateGUIHierarchyWindow(_customWindow);
			customWindows = customWindows.AddArrays(new kCustomWindow[]{_customWindow});
			UpdateGUIHierarchyWindow(_customWindow);
		}
	}
	
	public virtual void UpdateGUIHierarchyWindow (kCustomWindow _customWindow){
		_customWindow.UpdateGUIHierarchyWindow();
	}

	public virtual void AddDebugRect(GUIHierarchyElement hierarchyElement, Color color, float timeToLive){
	}

	public virtual void AddDebugRect(GUIHierarchyElement hierarchyElement, Rect rect, Color color, float timeToLive){
	}

	public virtual void AddDebugRect(GUIHierarchyElement hierarchyElement, Vector3[] worldCorners, Color color, float timeToLive){
	}

	public virtual void RemoveDebugRect(GUIHierarchyElement hierarchyElement, Color color){
	}
	
	/// <summary>
	/// A ToolBar rule moves an icon only if it now sits in the control bar, and a ControlBar rule
	/// only if it sits in the tool bar, so icons already in place are left alone. When several
	/// rules match, the last one sets the order. A moved icon is added to the new bar, then removed
	/// from the old one.
	/// </summary>
	public virtual void UpdateIconPositions (GUIHierarchyIcon[] icons, GUIHierarchyElement parentElement){
		int i;
		int j;
		int iconOrder = 0;
		for(i=0;i<icons.Length;i++){
			iconOrder = icons[i].iconOrder;
			GUIHierarchyLayoutDefaultIconPosition newParentType = GUIHierarchyLayoutDefaultIconPosition.None;
			for(j=0;j<iconPositionSettings.Length;j++)
				if(iconPositionSettings[j].iconId == icons[i].iconId)
				{
					if(iconPositionSettings[j].position == GUIHierarchyLayoutDefaultIconPosition.ToolBar 
					   && parentElement.rectTransform == this.controlBar.rectTransform) 
						newParentType = GUIHierarchyLayoutDefaultIconPosition.ToolBar;
					if(iconPositionSettings[j].position == GUIHierarchyLayoutDefaultIconPosition.ControlBar
					   && parentElement.rectTransform == this.toolBar.rectTransform)
						newParentType = GUIHierarchyLayoutDefaultIconPosition.ControlBar;
					iconOrder = iconPositionSettings[j].iconOrder;
				}
			if(newParentType!=GUIHierarchyLayoutDefaultIconPosition.None)
			{
				icons[i].iconOrder = iconOrder;
				if(newParentType == GUIHierarchyLayoutDefaultIconPosition.ToolBar) {
					this.toolBar.AddIcon(icons[i]);
					this.controlBar.RemoveIcon(icons[i]);
				}
				if(newParentType == GUIHierarchyLayoutDefaultIconPosition.ControlBar) {
					this.controlBar.AddIcon(icons[i]);
					this.toolBar.RemoveIcon(icons[i]);
				}
			}
		}
	}
	
	public virtual void OnPopupMenuHide (params object[] @params){
		if(popupMenu!=null)
			popupMenu.Hide();
	}
	
	/// <summary>
	/// The first element is the page; its id switches on the matching tool button and popup item.
	/// </summary>
	public virtual void OnPageShow (params object[] @params){
		kPage _page = (kPage)@params[0];
		if(_page!=null) SetPageButton(_page.GetId(), true);
	}
	
	public virtual void OnPageHide (params object[] @params){
		kPage _page = (kPage)@params[0];
		if(_page!=null) SetPageButton(_page.GetId(), false);
	}
	
	/// <summary>
	/// Ids are matched case-insensitively by lowering both sides, and only the first match in each
	/// bar or menu is changed.
	/// </summary>
	public virtual void SetPageButton (string pageId, bool _state){
		int i;
		if(toolBar != null){
			for(i=0;i<toolBar.buttons.Length;i++){
				tempToolButton = (GUIHierarchyToolButton)toolBar.buttons[i];
				if(tempToolButton.toolButtonStruct.id.ToLower()==pageId.ToLower()){
					tempToolButton.toolButtonStruct.SetState(_state);
					break;
				}
			}
		}
		if(popupMenu != null){
			for(i=0;i<popupMenu.items.Length;i++){
				if(popupMenu.items[i].popupMenuTextItemData.popupMenuItemStruct.id.ToLower()==pageId.ToLower()){
					popupMenu.items[i].popupMenuTextItemData.popupMenuItemStruct.SetState(_state);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Ignored while paused. The control bar logo asks for fullscreen and the watermark logo asks
	/// to leave it. Both force UpdateFullscreenSettings to raise events even if the value stays the
	/// same.
	/// </summary>
	public virtual void OnControlIconClick (params object[] @params){
		ControlIconStruct controlIconStruct = (ControlIconStruct)@params[0];
		if(controlIconStruct!=null && Time.timeScale>0){
			if(controlIconStruct.id == "ControlBarLogo"){
				fullScreenSettings.preferUserSettings = true;
				fullScreenSettings.userSettings = true;
				forceFullScreenChange = true;
			}
			if(controlIconStruct.id == "WaterMarkLogo"){
				fullScreenSettings.preferUserSettings = true;
				fullScreenSettings.userSettings = false;
				forceFullScreenChange = true;
			}
		}
	}

	/// <summary>
	/// Re-reads the appearance flags; elements already built or skipped during hierarchy setup are
	/// not rebuilt.
	/// </summary>
	public virtual void OnReady (params object[] @params)
	{
		UpdateLayoutAppearanceSettings();
	}

	/// <summary>
	/// Update sees the new value as a manual change and stores it as the user preference outside
	/// headset mode.
	/// </summary>
	public virtual void OnFullScreen (params object[] @params){
		fullScreen = (bool)@params[0];
	}

	/// <summary>
	/// Called through the screenshot callback set on k.imageDrop. Each world-space handler is told
	/// to return to overlay and to refresh its camera and position.
	/// </summary>
	public virtual void OnScreenShot (params object[] @params)
	{
		if(text2DCanvasWorldSpaceCanvasHandler!=null){
			text2DCanvasWorldSpaceCanvasHandler.returnToOverlay = true;
			text2DCanvasWorldSpaceCanvasHandler.SetRenderCamera();
			text2DCanvasWorldSpaceCanvasHandler.SetWorldPosition();
		}
		if(overlayCanvasWorldSpaceCanvasHandler!=null){
			overlayCanvasWorldSpaceCanvasHandler.returnToOverlay = true;
			overlayCanvasWorldSpaceCanvasHandler.SetRenderCamera();
			overlayCanvasWorldSpaceCanvasHandler.SetWorldPosition();
		}
	}

	public virtual void OnPopupMenuItemClick (params object[] @params){
		PopupMenuItemStruct popupMenuItemStruct = (PopupMenuItemStruct)@params[0];
		if(popupMenuItemStruct!=null){
		}
	}

	/// <summary>
	/// The first element is a bool; selecting the pen closes the popup menu.
	/// </summary>
	public virtual void OnDrawToolPencilClick (params object[] @params){
		bool penSelected = (bool)@params[0];
		if(penSelected)
			if(popupMenu!=null)
				popupMenu.Hide();
	}
	
	/// <summary>
	/// In the skin size group, only the setting with id "SkinSize_" plus manager.GetSkinSize() is
	/// marked on. In the skins group, only the one with "Skins_" plus manager.GetSkinId() is. All
	/// other settings in those groups are marked off.
	/// </summary>
	public virtual void UpdateSettingsPageState (){
		if(settingsPage!=null){
			int i, j;
			if(settingsPage.groups.Length>0){
				for(i=0;i<settingsPage.groups.Length;i++){
					if("SkinSizeGroup" == settingsPage.groups[i].settingsGroupStruct.id){
						for(j=0;j<settingsPage.groups[i].settingsGroupStruct.settings.Length;j++)
		                   if(settingsPage.groups[i].settingsGroupStruct.settings[j].id == "SkinSize_"+manager.GetSkinSize())
		                       settingsPage.groups[i].settingsGroupStruct.settings[j].state = true;
		                   else
		                       settingsPage.groups[i].settingsGroupStruct.settings[j].state = false;
					}
					else if("SkinsGroup" == settingsPage.groups[i].settingsGroupStruct.id){
						for(j=0;j<settingsPage.groups[i].settingsGroupStruct.settings.Length;j++)
		                   if(settingsPage.groups[i].settingsGroupStruct.settings[j].id == "Skins_"+manager.GetSkinId())
		                       settingsPage.groups[i].settingsGroupStruct.settings[j].state = true;
		                   else
		                       settingsPage.groups[i].settingsGroupStruct.settings[j].state = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Re-lays out the tool bar, every page and its scroll panel, and the popup menu; pages are
	/// only re-laid out when the tool bar exists.
	/// </summary>
	public virtual void ApplySkin (params object[] @params)
	{
		if(toolBar != null){
			toolBar.UpdateAutoLayout();
			int i;
			for(i=0;i<pages.Length;i++){
				pages[i].UpdateAutoLayout();
				if(pages[i].scrollPanel!=null)
					pages[i].scrollPanel.UpdateAutoLayout();
			}
		}
		if(popupMenu!=null) popupMenu.UpdateAutoLayout();
	}

	/// <summary>
	/// Refreshes the label text of every text wrapper that has a button with a label.
	/// </summary>
	public virtual void OnLanguageChanged (params object[] @params)
	{
		int i;
		for(i=0;i<guiHierarchyText2Ds.Length;i++) 
			if(guiHierarchyText2Ds[i] != null && 
			   guiHierarchyText2Ds[i].textButton != null && 
			   guiHierarchyText2Ds[i].textButton.label != null)
			   guiHierarchyText2Ds[i].textButton.label.UpdateText();
	}

	/// <summary>
	/// Expects the group and then the setting; "as" turns a wrong type into null. A skins setting
	/// carries the skin id as a string, and a skin size setting carries a value that converts to
	/// float.
	/// </summary>
	public virtual void OnSettingClick (params object[] @params)
	{
		SettingsGroupStruct settingsGroupStruct = @params[0] as SettingsGroupStruct;
		SettingStruct settingStruct = @params[1] as SettingStruct;
		if(settingStruct!=null)
		{
			if(kUtils.StringContains(settingStruct.id, kConstants.SETTING_PREFIX_FONTSIZE, true))
			{
			}
			else if(kUtils.StringContains(settingStruct.id, kConstants.SETTING_PREFIX_LANGUAGES, true))
			{
			}
			else if(kUtils.StringContains(settingStruct.id, kConstants.SETTING_PREFIX_SKINS, true))
			{
				string skin = (string)settingStruct.data;
				manager.SetSkinIndex(skin);
			}
			else if(kUtils.StringContains(settingStruct.id, kConstants.SETTING_PREFIX_SKINSIZE, true))
			{
				float skinSize = System.Convert.ToSingle(settingStruct.data);
				manager.SetSkinSize(skinSize);
			}
			// Radio behaviour: within the clicked group, only the clicked setting is left on.
			if(settingsPage!=null){
				int i, j;
				for(i=0;i<settingsPage.groups.Length;i++){
					if(settingsGroupStruct .id == settingsPage.groups[i].settingsGroupStruct.id)
						for(j=0;j<settingsPage.groups[i].settingsGroupStruct.settings.Length;j++)
			                   if(settingsPage.groups[i].settingsGroupStruct.settings[j].id == settingStruct.id)
			                       settingsPage.groups[i].settingsGroupStruct.settings[j].state = true;
			                   else
			                       settingsPage.groups[i].settingsGroupStruct.settings[j].state = false;
				}
			}
		}
	}
}
