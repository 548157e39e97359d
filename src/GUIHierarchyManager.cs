/*
 * Drives a Unity UI built from GUIHierarchy components across one or more registered canvases. In
 * play mode Awake registers the default canvas and wires the manager into the layout and the
 * current skin's databases. Update then polls for changes to right-to-left mode, skin size, canvas
 * size and skin index, animates the CanvasScaler scale factor toward the desired skin size, and
 * releases queued elements for initialization one at a time. Skin switches swap the image and font
 * databases, clear the image lookup cache and re-walk every registered canvas so images, labels
 * and sliders pick up new data. Factory methods create GameObjects wired to this manager, and
 * pointer, focus and language events are forwarded to the used layout through SendMessage.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

/// <summary>
/// ExecuteInEditMode lets this run in the editor, but Awake, Start and Update only do their work
/// while Application.isPlaying; in the editor Awake just calls SetDebugLayoutsActive(true).
/// </summary>
[Serializable]
[ExecuteInEditMode]
public class GUIHierarchyManager : MonoBehaviour
{
	/// <summary>
	/// Last skin index acted on. Update compares it with skinIndex, so writing skinIndex directly
	/// still triggers SetSkinIndex on the next frame.
	/// </summary>
	protected int lastSkinIndex;

	public Canvas canvas;

	/// <summary>
	/// Every canvas this manager drives. ApplySkin, pixel-perfect, scale and offset updates all
	/// iterate this array, which grows by one entry per AddCanvasData call and is never shrunk
	/// here.
	/// </summary>
	public GUIHierarchyCanvasData[] canvasData = new GUIHierarchyCanvasData[0];

	/// <summary>
	/// Root layout element that receives forwarded messages such as ApplySkin, SetWindowAlpha,
	/// ArrangeWindows and the pointer events through SendMessage; most forwarding methods skip the
	/// call when it is null.
	/// </summary>
	public GUIHierarchyElement usedLayout;

	public GUISkin skin;

	/// <summary>
	/// Multiplied by 50 to give each CanvasScaler's referencePixelsPerUnit, so 1 gives 50 and 1.5
	/// gives 75. It only follows desiredSkinSize when useScaleFactor is false.
	/// </summary>
	public float skinSize = 1f;

	public bool isRTL;

	protected bool wasRTL;

	protected RectTransform canvasRectTransform;

	/// <summary>
	/// Canvas rect seen at the last handled resize. It starts as an empty Rect, so the first
	/// play-mode Update with matching scale sees a non-empty canvas rect as a change and runs the
	/// resize path once.
	/// </summary>
	protected Rect lastCanvasRect;

	protected float lastSkinSize;

	/// <summary>
	/// When useInitializationQueue is true, AddToInitializationQueue appends elements and
	/// UpdateInitializationQueue releases them one at a time, waiting
	/// initializationQueueIndexCountdownMax extra frames between elements.
	/// </summary>
	protected bool useInitializationQueue;

	protected GUIHierarchyElement[] initializationQueue = new GUIHierarchyElement[0];

	protected int initializationQueueIndex;

	protected int initializationQueueIndexCountdownMax;

	protected int initializationQueueIndexCountdown;

	public bool updateImageDataManager;

	public bool updateSkin = true;

	public bool updateAutoLayout;

	public GUIHierarchyImage[] hierarchyImages = new GUIHierarchyImage[0];

	public GUIHierarchyManagerAssetDatabase assetDatabase;

	public GUIHierarchyManagerSkinDataStruct[] skinData = new GUIHierarchyManagerSkinDataStruct[0];

	public int skinIndex;

	public GUIHierarchyImageDataManager universalImageDataManager;

	public GUIHierarchyImageDataManager imageDataManager;

	public GUIFontDatabase guiFontDatabase;

	public GUIHierarchyFrameDebugger frameDebugger;

	public Material material;

	public GUIHierarchyElement[] debugLayouts = new GUIHierarchyElement[0];

	public bool usingOnGUI;

	protected bool lastUsingOnGUI;

	protected bool updatingScaleFactor;

	protected bool lastUpdatingScaleFactor;

	/// <summary>
	/// These flags choose which changes detected in Update and UpdateSkinSize trigger a full
	/// ForceUpdateAutoLayout or a window- or page-only relayout. As initialized, RTL changes,
	/// canvas resizes on windows and pages, and finished skin resizes on windows do, while full
	/// relayouts on skin-size and canvas-size changes do not.
	/// </summary>
	protected bool doForceUpdateOnSkinSizeChange;

	protected bool doForceUpdateOnRTLChange = true;

	protected bool doForceUpdateOnCanvasSizeChange;

	protected bool doForceUpdateOnCanvasSizeChangeOnWindows = true;

	protected bool doForceUpdateOnSkinSizeChangeOnWindows = true;

	protected bool doForceUpdateOnCanvasSizeChangeOnPages = true;

	protected GUIHierarchyWindow focusedWindow;

	/// <summary>
	/// Level last applied by SetPerformanceLevel, or -1 before the first call.
	/// </summary>
	protected int performanceLevel = -1;

	/// <summary>
	/// Rate per second at which the scale animation's interpolation parameter advances; zero or
	/// below makes UpdateSkinSize jump straight to desiredSkinSize.
	/// </summary>
	public float skinResizeSpeed;

	/// <summary>
	/// Target UI scale as a multiplier. SetSkinSize keeps it between 1 and maximumSkinSize, while
	/// scaleFactor is the value currently applied to the canvas scalers.
	/// </summary>
	public float desiredSkinSize = 1f;

	public float maximumSkinSize = 3f;

	/// <summary>
	/// desiredSkinSize as of the last SetPerformanceLevel, so a size change makes the pixel-perfect
	/// settings get evaluated again.
	/// </summary>
	protected float lastDesiredSkinSize = 1f;

	protected bool useScaleFactor = true;

	public float scaleFactor = 1f;

	/// <summary>
	/// Deferred request set by the parameterless UpdateVirtualScreenBaseOffset and consumed once by
	/// Update.
	/// </summary>
	protected bool updateVirtualScreenBaseOffset;

	protected float scaleFactorInterpolation;

	protected float originalScaleFactor;

	/// <summary>
	/// Frame time for animations. It keeps its previous value while Time.timeScale is 0 instead of
	/// dropping to zero.
	/// </summary>
	protected float animationDeltaTime;

	/// <summary>
	/// Cache of image data by id, filled by GetImageData. It is cleared on every skin switch
	/// because its entries come from the previous skin's image database.
	/// </summary>
	protected Hashtable imageDataIDTable = new Hashtable();

	/// <summary>
	/// Elements notified by SetSkinSize and SetSkinIndex(string); each element is registered at
	/// most once.
	/// </summary>
	protected GUIHierarchyElement[] skinSizeChangeCallbackObjects = new GUIHierarchyElement[0];

	protected GUIHierarchyElement[] skinIdChangeCallbackObjects = new GUIHierarchyElement[0];

	private GUIHierarchyImage[] allImages = new GUIHierarchyImage[0];

	private GUIHierarchyLabel[] allLabels = new GUIHierarchyLabel[0];

	private GUIHierarchySlider[] allSliders = new GUIHierarchySlider[0];

	/// <summary>
	/// Scratch arrays reused by ApplySkin for the components found under one canvas at a time.
	/// </summary>
	private Component[] imageElements = new Component[0];

	private Component[] labelElements = new Component[0];

	private Component[] sliderElements = new Component[0];

	/// <summary>
	/// Mouse button states sampled once per frame by UpdateInput and returned by the accessor
	/// methods below.
	/// </summary>
	protected bool leftMouseButtonDown;

	protected bool middleMouseButtonDown;

	protected bool rightMouseButtonDown;

	protected bool anyMouseButtonDown;

	/// <summary>
	/// Play-mode setup: it records the current skin index and RTL state so Update starts with no
	/// pending change, registers the assigned canvas under the id default and caches its
	/// RectTransform. It then wires the manager into the layout and databases and snapshots the
	/// scene's GUIHierarchyImage components.
	/// </summary>
	public virtual void Awake()
	{
		if (Application.isPlaying)
		{
			lastSkinIndex = skinIndex;
			wasRTL = isRTL;
			if ((bool)canvas)
			{
				AddCanvasData(canvas, "default");
				canvasRectTransform = (RectTransform)(object)((Component)canvas).gameObject.GetComponent(typeof(RectTransform));
			}
			// lastSkinSize starts equal to desiredSkinSize, so the first Update does not report a
			// size change.
			lastSkinSize = desiredSkinSize;
			AddToReceivers();
			SetManager();
			// FindObjectsOfType returns only active objects present right now, so images created
			// later are not in this snapshot that ResetHierarchyImages walks.
			hierarchyImages = (GUIHierarchyImage[])(object)Object.FindObjectsOfType(typeof(GUIHierarchyImage));
			SetDebugLayoutsActive(false);
		}
		else
		{
			SetDebugLayoutsActive(true);
		}
	}

	public virtual RectTransform GetCanvasRectTransform()
	{
		return canvasRectTransform;
	}

	/// <summary>
	/// Returns the desired skin size as a whole percent, truncated: 1.5 gives 150 and 1.255 gives
	/// 125. It is the inverse of the percent that SetSkinSize takes.
	/// </summary>
	public virtual int GetSkinSize()
	{
		return (int)(desiredSkinSize * 100f);
	}

	/// <summary>
	/// Name of the active skin entry; skinIndex must be within skinData.
	/// </summary>
	public virtual string GetSkinId()
	{
		return skinData[skinIndex].name;
	}

	/// <summary>
	/// Picks the first skinData entry whose name occurs anywhere inside _skinId, so with entries
	/// dark then darkblue, the id darkblue selects dark. If nothing matches, the skin stays as it
	/// is, yet the skin-id callbacks still run, each receiving desiredSkinSize.
	/// </summary>
	public virtual void SetSkinIndex(string _skinId)
	{
		Debug.Log("<color=red>" + ((Object)((Component)this).gameObject).name + " - SetSkinIndex " + _skinId + "</color>");
		for (int i = 0; i < skinData.Length; i++)
		{
			if (_skinId.IndexOf(skinData[i].name) > -1)
			{
				SetSkinIndex(i);
				break;
			}
		}
		for (int j = 0; j < skinIdChangeCallbackObjects.Length; j++)
		{
			skinIdChangeCallbackObjects[j].OnSkinIdChange(desiredSkinSize);
		}
	}

	/// <summary>
	/// The stored index is clamped to the skinData range, but the image and font databases are
	/// swapped only when the raw argument is already in range. Either way the image cache is
	/// cleared and ApplySkin re-walks every canvas. Example with three skins: 5 stores 2 and keeps
	/// the current databases, while 1 stores 1 and switches to skin 1's databases.
	/// </summary>
	public virtual void SetSkinIndex(int _skinIndex)
	{
		Debug.Log(((Object)((Component)this).gameObject).name + " - SetSkinIndex " + _skinIndex);
		skinIndex = lastSkinIndex = Mathf.Clamp(_skinIndex, 0, skinData.Length - 1);
		if (_skinIndex >= 0 && _skinIndex < skinData.Length)
		{
			imageDataManager = skinData[_skinIndex].imageDataManager;
			guiFontDatabase = skinData[_skinIndex].guiFontDatabase;
			imageDataManager.SetManager(this);
			guiFontDatabase.SetManager(this);
		}
		// Cached image data belongs to the old image database, so it is dropped before ApplySkin
		// looks ids up again.
		imageDataIDTable.Clear();
		ApplySkin();
	}

	/// <summary>
	/// Collects components under every registered canvas, inactive ones included, and refreshes
	/// them in three passes. Images get the manager and new image data, labels get the manager and
	/// new font data, and sliders rebuild their auto layout. Finally the used layout receives
	/// ApplySkin through SendMessage, with a one-element array holding null as its argument.
	/// </summary>
	public virtual void ApplySkin()
	{
		allImages = new GUIHierarchyImage[0];
		for (int i = 0; i < canvasData.Length; i++)
		{
			imageElements = ((Component)canvasData[i].canvas).gameObject.GetComponentsInChildren(typeof(GUIHierarchyImage), true);
			foreach (GUIHierarchyImage component in imageElements)
			{
				// Each found component is appended by building a new array one element longer, so
				// this pass allocates one array per component.
				allImages = (GUIHierarchyImage[])RuntimeServices.AddArrays(typeof(GUIHierarchyImage), (Array)allImages, (Array)new GUIHierarchyImage[1] { (GUIHierarchyImage)component });
			}
		}
		for (int i = 0; i < allImages.Length; i++)
		{
			((GUIHierarchyElement)allImages[i]).SetManager(this);
			allImages[i].UpdateImageData();
		}
		allLabels = new GUIHierarchyLabel[0];
		for (int i = 0; i < canvasData.Length; i++)
		{
			labelElements = ((Component)canvasData[i].canvas).gameObject.GetComponentsInChildren(typeof(GUIHierarchyLabel), true);
			foreach (GUIHierarchyLabel component2 in labelElements)
			{
				allLabels = (GUIHierarchyLabel[])RuntimeServices.AddArrays(typeof(GUIHierarchyLabel), (Array)allLabels, (Array)new GUIHierarchyLabel[1] { (GUIHierarchyLabel)component2 });
			}
		}
		for (int i = 0; i < allLabels.Length; i++)
		{
			((GUIHierarchyElement)allLabels[i]).SetManager(this);
			allLabels[i].UpdateFontData();
		}
		allSliders = new GUIHierarchySlider[0];
		for (int i = 0; i < canvasData.Length; i++)
		{
			sliderElements = ((Component)canvasData[i].canvas).gameObject.GetComponentsInChildren(typeof(GUIHierarchySlider), true);
			foreach (GUIHierarchySlider component3 in sliderElements)
			{
				allSliders = (GUIHierarchySlider[])RuntimeServices.AddArrays(typeof(GUIHierarchySlider), (Array)allSliders, (Array)new GUIHierarchySlider[1] { (GUIHierarchySlider)component3 });
			}
		}
		// Sliders are not handed the manager here, unlike images and labels.
		for (int i = 0; i < allSliders.Length; i++)
		{
			allSliders[i].UpdateAutoLayout();
		}
		((Component)usedLayout).gameObject.SendMessage("ApplySkin", new object[1], SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Registers a canvas with optional virtual screen elements and returns the new entry.
	/// Duplicates are not checked, so adding the same canvas twice gives two entries, and
	/// GetCanvasData returns the first.
	/// </summary>
	public virtual GUIHierarchyCanvasData AddCanvasData(Canvas _canvas, string _id, GUIHierarchyElement _virtualScreenBase, GUIHierarchyElement _virtualScreen)
	{
		GUIHierarchyCanvasData gUIHierarchyCanvasData = new GUIHierarchyCanvasData(_canvas, _id, _virtualScreenBase, _virtualScreen);
		canvasData = (GUIHierarchyCanvasData[])RuntimeServices.AddArrays(typeof(GUIHierarchyCanvasData), (Array)canvasData, (Array)new GUIHierarchyCanvasData[1] { gUIHierarchyCanvasData });
		return gUIHierarchyCanvasData;
	}

	/// <summary>
	/// Turns pixel-perfect on for a canvas only if that canvas's usePixelPerfect allows it; a false
	/// request turns it off.
	/// </summary>
	public virtual void SetPixelPerfect(GUIHierarchyCanvasData _canvasData, bool pixelPerfect)
	{
		_canvasData.canvas.pixelPerfect = (pixelPerfect ? _canvasData.usePixelPerfect : pixelPerfect);
	}

	/// <summary>
	/// Applies the same rule to every registered canvas: true yields each canvas's own
	/// usePixelPerfect, and false yields false for all.
	/// </summary>
	public virtual void SetPixelPerfect(bool pixelPerfect)
	{
		for (int i = 0; i < canvasData.Length; i++)
		{
			SetPixelPerfect(canvasData[i], (!pixelPerfect) ? pixelPerfect : canvasData[i].usePixelPerfect);
		}
	}

	/// <summary>
	/// Registers the canvas without virtual screen elements, which UpdateVirtualScreen can attach
	/// later. This overload returns null, so use GetCanvasData to reach the created entry.
	/// </summary>
	public virtual GUIHierarchyCanvasData AddCanvasData(Canvas _canvas, string _id)
	{
		AddCanvasData(_canvas, _id, null, null);
		return null;
	}

	/// <summary>
	/// Linear search by canvas; returns null if the canvas was never registered.
	/// </summary>
	public virtual GUIHierarchyCanvasData GetCanvasData(Canvas _canvas)
	{
		for (int i = 0; i < canvasData.Length; i++)
		{
			if (canvasData[i].canvas == _canvas)
			{
				return canvasData[i];
			}
		}
		return null;
	}

	public virtual float GetAnimationDeltaTime()
	{
		return animationDeltaTime;
	}

	/// <summary>
	/// Updates only the first entry for the canvas; an unregistered canvas is ignored.
	/// </summary>
	public virtual void UpdateVirtualScreen(Canvas _canvas, GUIHierarchyElement _virtualScreenBase, GUIHierarchyElement _virtualScreen)
	{
		for (int i = 0; i < canvasData.Length; i++)
		{
			if (canvasData[i].canvas == _canvas)
			{
				canvasData[i].virtualScreenBase = _virtualScreenBase;
				canvasData[i].virtualScreen = _virtualScreen;
				break;
			}
		}
	}

	public virtual void SetDebugLayoutsActive(bool _active)
	{
	}

	/// <summary>
	/// Hands this manager to the used layout and to the current image and font databases, skipping
	/// any that are unassigned.
	/// </summary>
	public virtual void SetManager()
	{
		if ((bool)usedLayout)
		{
			usedLayout.SetManager(this);
		}
		if ((bool)imageDataManager)
		{
			imageDataManager.SetManager(this);
		}
		if ((bool)guiFontDatabase)
		{
			guiFontDatabase.SetManager(this);
		}
	}

	/// <summary>
	/// Runs only when k.events is set. The layout's GameObject is added only when usedLayout is
	/// assigned.
	/// </summary>
	public virtual void AddToReceivers()
	{
		if (typeof(k) != null && (bool)k.events)
		{
			k.events.AddToReceivers(((Component)this).gameObject, MessageSendingMethod.Send, false);
			if ((bool)usedLayout)
			{
				k.events.AddToReceivers(((Component)usedLayout).gameObject, MessageSendingMethod.Send, false);
			}
		}
	}

	/// <summary>
	/// Builds composite image data for every skin entry, not only the active one, then passes
	/// usingOnGUI on.
	/// </summary>
	public virtual void Start()
	{
		if (Application.isPlaying)
		{
			for (int i = 0; i < skinData.Length; i++)
			{
				skinData[i].imageDataManager.CreateCompositeImageData();
			}
			k.service.SetUsingOnGUI(usingOnGUI);
		}
	}

	/// <summary>
	/// Per-frame poll in a fixed order. It detects RTL, skin-size and canvas-size changes and runs
	/// at most one ForceUpdateAutoLayout, then applies a pending skin index. After that it advances
	/// the initialization queue, samples input, animates the scale factor, re-checks the
	/// performance level, applies a deferred virtual screen offset and stores the frame time.
	/// </summary>
	public virtual void Update()
	{
		if (Application.isPlaying)
		{
			bool flag = false;
			// Only one change type is passed on. When several changes are detected in the same
			// frame, the later check overwrites it, so RTL plus size yields Size.
			GUIHierarchyLayoutChangeType gUIHierarchyLayoutChangeType = default(GUIHierarchyLayoutChangeType);
			if (isRTL != wasRTL)
			{
				if (doForceUpdateOnRTLChange)
				{
					flag = true;
					gUIHierarchyLayoutChangeType = GUIHierarchyLayoutChangeType.RTL;
				}
				wasRTL = isRTL;
			}
			if (lastSkinSize != desiredSkinSize)
			{
				if (doForceUpdateOnSkinSizeChange)
				{
					Debug.Log("lastSkinSize != skinSize");
					flag = true;
					gUIHierarchyLayoutChangeType = GUIHierarchyLayoutChangeType.Size;
				}
				lastSkinSize = desiredSkinSize;
			}
			// Canvas resizes are handled only while no scale animation is running, that is, when
			// desiredSkinSize equals scaleFactor. Since lastCanvasRect is not updated meanwhile, a
			// resize during the animation is still picked up on the first frame after it ends.
			if (canvasRectTransform != null && desiredSkinSize == scaleFactor && lastCanvasRect != canvasRectTransform.rect)
			{
				if (doForceUpdateOnCanvasSizeChange)
				{
					Debug.Log("lastCanvasRect != canvas.pixelRect");
					flag = true;
					gUIHierarchyLayoutChangeType = GUIHierarchyLayoutChangeType.Size;
				}
				if (doForceUpdateOnCanvasSizeChangeOnWindows)
				{
					ForceUpdateAutoLayoutOnWindows();
				}
				if (doForceUpdateOnCanvasSizeChangeOnPages)
				{
					ForceUpdateAutoLayoutOnPages();
				}
				// The virtual screen offset depends on whether the new width and height are odd,
				// so it is recomputed on each handled resize.
				UpdateVirtualScreenBaseOffset(canvasRectTransform.rect);
				lastCanvasRect = canvasRectTransform.rect;
			}
			if (flag)
			{
				ForceUpdateAutoLayout(gUIHierarchyLayoutChangeType);
			}
			// Catches skinIndex values written directly to the field; SetSkinIndex also resets
			// lastSkinIndex itself.
			if (lastSkinIndex != skinIndex)
			{
				SetSkinIndex(skinIndex);
				lastSkinIndex = skinIndex;
			}
			UpdateInitializationQueue();
			UpdateInput();
			UpdateSkinSize();
			UpdatePerformanceLevel();
			if (updateVirtualScreenBaseOffset && canvasRectTransform != null)
			{
				UpdateVirtualScreenBaseOffset(canvasRectTransform.rect);
				updateVirtualScreenBaseOffset = false;
			}
			// While the game is paused through timeScale, animationDeltaTime keeps the last
			// unpaused frame's value.
			if (Time.timeScale != 0f)
			{
				animationDeltaTime = Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Defers the offset update to the next Update, which applies it only if a canvas RectTransform
	/// is cached.
	/// </summary>
	public virtual void UpdateVirtualScreenBaseOffset()
	{
		updateVirtualScreenBaseOffset = true;
	}

	/// <summary>
	/// For each canvas with a virtual screen base and adjustAnchoredPosition set, the base's
	/// anchored x becomes -0.5 when the rect width is not an even whole number and 0 otherwise, and
	/// y follows the height the same way. Example: width 1281 gives 1281 % 2 = 1, so x = -0.5.
	/// Width 1280 gives 0, so x = 0. Width 1280.5 gives 0.5, so x = -0.5. The base is then marked
	/// as having a dynamic RectTransform.
	/// </summary>
	public virtual void UpdateVirtualScreenBaseOffset(Rect canvasRectTransformRect)
	{
		for (int i = 0; i < canvasData.Length; i++)
		{
			if (canvasData[i].virtualScreenBase != null && canvasData[i].adjustAnchoredPosition)
			{
				if (canvasRectTransformRect.width % 2f > 0f)
				{
					Vector2 anchoredPosition = canvasData[i].virtualScreenBase.rectTransform.anchoredPosition;
					anchoredPosition.x = -0.5f;
					canvasData[i].virtualScreenBase.rectTransform.anchoredPosition = anchoredPosition;
				}
				else
				{
					Vector2 anchoredPosition2 = canvasData[i].virtualScreenBase.rectTransform.anchoredPosition;
					anchoredPosition2.x = 0f;
					canvasData[i].virtualScreenBase.rectTransform.anchoredPosition = anchoredPosition2;
				}
				if (canvasRectTransformRect.height % 2f > 0f)
				{
					Vector2 anchoredPosition3 = canvasData[i].virtualScreenBase.rectTransform.anchoredPosition;
					anchoredPosition3.y = -0.5f;
					canvasData[i].virtualScreenBase.rectTransform.anchoredPosition = anchoredPosition3;
				}
				else
				{
					Vector2 anchoredPosition4 = canvasData[i].virtualScreenBase.rectTransform.anchoredPosition;
					anchoredPosition4.y = 0f;
					canvasData[i].virtualScreenBase.rectTransform.anchoredPosition = anchoredPosition4;
				}
				canvasData[i].virtualScreenBase.SetDynamicRectTransform(true);
			}
		}
	}

	/// <summary>
	/// Re-applies the pixel-perfect settings when the reported performance level or desiredSkinSize
	/// has changed since the last SetPerformanceLevel.
	/// </summary>
	public virtual void UpdatePerformanceLevel()
	{
		if (performanceLevel != (int)k.performance.level || desiredSkinSize != lastDesiredSkinSize)
		{
			SetPerformanceLevel((int)k.performance.level);
		}
	}

	/// <summary>
	/// Pixel-perfect is requested only at level 2 or above with a skin size of exactly 1; any
	/// enlarged skin or lower level turns it off on all canvases. Example: level 3 with size 1
	/// enables it on canvases whose usePixelPerfect is true, while level 3 with size 1.25 disables
	/// it.
	/// </summary>
	public virtual void SetPerformanceLevel(int _performanceLevel)
	{
		performanceLevel = _performanceLevel;
		if (performanceLevel >= 2 && desiredSkinSize == 1f)
		{
			SetPixelPerfect(pixelPerfect: true);
		}
		else
		{
			SetPixelPerfect(pixelPerfect: false);
		}
		lastDesiredSkinSize = desiredSkinSize;
	}

	public virtual void SetMaximumSkinSize(float _maximumSkinSize)
	{
		maximumSkinSize = _maximumSkinSize;
	}

	/// <summary>
	/// _skinSize is a percentage: 150 becomes 1.5, 50 becomes 0.5 and is raised to 1, and 400 with
	/// maximumSkinSize 3 becomes 3. The result is also copied to kGlobals.skinSize and passed to
	/// every registered skin-size callback. The canvas scalers change later, through
	/// UpdateSkinSize.
	/// </summary>
	public virtual void SetSkinSize(float _skinSize)
	{
		Debug.Log(((Object)((Component)this).gameObject).name + " - SetSkinSize " + _skinSize);
		desiredSkinSize = _skinSize * 0.01f;
		desiredSkinSize = Mathf.Clamp(desiredSkinSize, 1f, maximumSkinSize);
		kGlobals.skinSize = desiredSkinSize;
		for (int i = 0; i < skinSizeChangeCallbackObjects.Length; i++)
		{
			skinSizeChangeCallbackObjects[i].OnSkinSizeChange(desiredSkinSize);
		}
	}

	public virtual float GetScaleFactor()
	{
		return scaleFactor;
	}

	public virtual void SetScaleFactor(float _scaleFactor)
	{
		scaleFactor = _scaleFactor;
	}

	/// <summary>
	/// Works in two modes. With useScaleFactor, scaleFactor moves toward desiredSkinSize, animated
	/// if skinResizeSpeed is positive, and is written together with referencePixelsPerUnit into
	/// every canvas scaler each frame. Without it, skinSize follows desiredSkinSize and only
	/// referencePixelsPerUnit changes, and only when the size actually changes.
	/// </summary>
	public virtual void UpdateSkinSize()
	{
		if (useScaleFactor)
		{
			if (scaleFactor != desiredSkinSize)
			{
				if (!(skinResizeSpeed <= 0f))
				{
					updatingScaleFactor = true;
				}
				else
				{
					scaleFactor = desiredSkinSize;
				}
			}
			else
			{
				updatingScaleFactor = false;
			}
			// The animation starts and ends on edges of updatingScaleFactor. On start the used
			// layout is told to fade windows to alpha 0 and interpolation restarts from the
			// current scale. On end the windows relayout if enabled and return to alpha 1. No
			// interpolation step runs on the frame of either edge.
			if (lastUpdatingScaleFactor != updatingScaleFactor)
			{
				if (updatingScaleFactor)
				{
					if (usedLayout != null)
					{
						((Component)usedLayout).gameObject.SendMessage("SetWindowAlpha", new object[2] { 0f, null }, SendMessageOptions.DontRequireReceiver);
					}
					originalScaleFactor = scaleFactor;
					scaleFactorInterpolation = 0f;
				}
				else
				{
					if (doForceUpdateOnSkinSizeChangeOnWindows)
					{
						ForceUpdateAutoLayoutOnWindows();
					}
					if (usedLayout != null)
					{
						((Component)usedLayout).gameObject.SendMessage("SetWindowAlpha", new object[2] { 1f, null }, SendMessageOptions.DontRequireReceiver);
					}
				}
				lastUpdatingScaleFactor = updatingScaleFactor;
			}
			else if (updatingScaleFactor)
			{
				// Mathf.Lerp clamps t to 0..1, so once the parameter passes 1, scaleFactor equals
				// desiredSkinSize exactly and the next frame ends the animation. Example: speed 2,
				// going from 1.0 to 1.5 at 60 fps, t grows about 0.033 per frame. The lerp uses t
				// before that frame's increment, so the first step leaves 1.0 and about 31 steps
				// reach 1.5.
				scaleFactor = Mathf.Lerp(originalScaleFactor, desiredSkinSize, scaleFactorInterpolation);
				scaleFactorInterpolation += Time.deltaTime * skinResizeSpeed;
			}
			for (int i = 0; i < canvasData.Length; i++)
			{
				// Entries are skipped when null or when their canvasScaler is unassigned.
				if (!RuntimeServices.EqualityOperator(canvasData[i], null) && (bool)canvasData[i].canvasScaler)
				{
					canvasData[i].canvasScaler.scaleFactor = scaleFactor;
					// referencePixelsPerUnit is skinSize times 50, for example 50 at the default
					// skinSize of 1; in this mode the animation does not change skinSize itself.
					canvasData[i].canvasScaler.referencePixelsPerUnit = skinSize * 50f;
				}
			}
		}
		else
		{
			if (skinSize == desiredSkinSize)
			{
				return;
			}
			skinSize = desiredSkinSize;
			for (int j = 0; j < canvasData.Length; j++)
			{
				if (!RuntimeServices.EqualityOperator(canvasData[j], null) && (bool)canvasData[j].canvasScaler)
				{
					canvasData[j].canvasScaler.referencePixelsPerUnit = skinSize * 50f;
				}
			}
		}
	}

	/// <summary>
	/// Samples the Fire1, Fire3 and Fire2 Input Manager buttons as left, middle and right; any
	/// input bound to those buttons counts, not only the mouse.
	/// </summary>
	public virtual void UpdateInput()
	{
		leftMouseButtonDown = false;
		middleMouseButtonDown = false;
		rightMouseButtonDown = false;
		anyMouseButtonDown = false;
		leftMouseButtonDown = Input.GetButton("Fire1");
		middleMouseButtonDown = Input.GetButton("Fire3");
		rightMouseButtonDown = Input.GetButton("Fire2");
		anyMouseButtonDown = leftMouseButtonDown || rightMouseButtonDown || middleMouseButtonDown;
	}

	public virtual bool LeftMouseButtonDown()
	{
		return leftMouseButtonDown;
	}

	public virtual bool MiddleMouseButtonDown()
	{
		return middleMouseButtonDown;
	}

	public virtual bool RightMouseButtonDown()
	{
		return rightMouseButtonDown;
	}

	public virtual bool AnyMouseButtonDown()
	{
		return anyMouseButtonDown;
	}

	/// <summary>
	/// For each image in the Awake snapshot, copies its current image data's id into the element's
	/// id, then clears the data and re-initializes it. Elements without image data keep their
	/// existing id.
	/// </summary>
	public virtual void ResetHierarchyImages()
	{
		for (int i = 0; i < hierarchyImages.Length; i++)
		{
			if (hierarchyImages[i].GetImageData() != null)
			{
				hierarchyImages[i].id = hierarchyImages[i].GetImageData().id;
			}
			hierarchyImages[i].SetImageData(null);
			hierarchyImages[i].Initialize();
		}
	}

	/// <summary>
	/// Passes the change type to the used layout's own ForceUpdateAutoLayout; nothing happens
	/// without a layout.
	/// </summary>
	public virtual void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
	{
		if (usedLayout != null)
		{
			usedLayout.ForceUpdateAutoLayout(changeType);
		}
	}

	/// <summary>
	/// The factory methods below share one pattern: create a child GameObject with a RectTransform
	/// under parent, add the component, and call SetManager(this) on the new element.
	/// </summary>
	public virtual GUIHierarchyElement CreateGUIHierarchyElement(string name, Transform parent)
	{
		RectTransform rectTransform = CreateUIElement(name, parent);
		GUIHierarchyElement gUIHierarchyElement = (GUIHierarchyElement)(object)((Component)rectTransform).gameObject.AddComponent(typeof(GUIHierarchyElement));
		gUIHierarchyElement.SetManager(this);
		return gUIHierarchyElement;
	}

	public virtual GUIHierarchyMask CreateGUIHierarchyMask(string name, Transform parent)
	{
		RectTransform rectTransform = CreateUIElement(name, parent);
		GUIHierarchyMask gUIHierarchyMask = (GUIHierarchyMask)(object)((Component)rectTransform).gameObject.AddComponent(typeof(GUIHierarchyMask));
		gUIHierarchyMask.SetManager(this);
		return gUIHierarchyMask;
	}

	/// <summary>
	/// Creates a button without an icon.
	/// </summary>
	public virtual GUIHierarchyButton CreateGUIHierarchyButton(string name, Transform parent, string id)
	{
		return CreateGUIHierarchyButton(name, parent, id, string.Empty);
	}

	public virtual GUIHierarchyButton CreateGUIHierarchyButton(string name, Transform parent, string id, string iconId)
	{
		RectTransform rectTransform = CreateUIElement(name, parent);
		GUIHierarchyButton hierarchyButton = (GUIHierarchyButton)(object)((Component)rectTransform).gameObject.AddComponent(typeof(GUIHierarchyButton));
		return SetupGUIHierarchyButton(hierarchyButton, id, iconId);
	}

	/// <summary>
	/// Configures a button. It looks up image data for id when an image database is set, makes sure
	/// Image and Button components exist, disables the Button's built-in transitions and optionally
	/// builds an icon. The icon sits in a horizontal layout wrapper with 4 pixels of right padding.
	/// When the icon sprite has a left or right visual border, a second wrapper with negative
	/// padding is inserted so that border is not counted in the preferred width.
	/// </summary>
	public virtual GUIHierarchyButton SetupGUIHierarchyButton(GUIHierarchyButton hierarchyButton, string id, string iconId)
	{
		hierarchyButton.id = id;
		if (imageDataManager != null)
		{
			hierarchyButton.SetImageData(GetImageData(id));
		}
		SetupGUIHierarchyImage(hierarchyButton);
		if (hierarchyButton.button == null)
		{
			hierarchyButton.button = (Button)(object)((Component)hierarchyButton).gameObject.GetComponent(typeof(Button));
			if (!hierarchyButton.button)
			{
				hierarchyButton.button = (Button)(object)((Component)hierarchyButton).gameObject.AddComponent(typeof(Button));
			}
		}
		if (hierarchyButton.button != null)
		{
			// Transition None stops the Selectable from tinting or swapping sprites by itself on
			// hover and press.
			hierarchyButton.button.transition = Selectable.Transition.None;
		}
		if (iconId != string.Empty)
		{
			GUIHierarchyElementLayoutGroupSettings gUIHierarchyElementLayoutGroupSettings = null;
			ContentSizeFitter contentSizeFitter = null;
			hierarchyButton.iconPadding = CreateGUIHierarchyElement("buttonIconPadding", hierarchyButton.rectTransform);
			gUIHierarchyElementLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			gUIHierarchyElementLayoutGroupSettings.padding = new RectOffset(0, 4, 0, 0);
			gUIHierarchyElementLayoutGroupSettings.paddingMirror = true;
			hierarchyButton.iconPadding.SetHorizontalLayoutGroup(gUIHierarchyElementLayoutGroupSettings);
			contentSizeFitter = (ContentSizeFitter)(object)((Component)hierarchyButton.iconPadding).gameObject.AddComponent(typeof(ContentSizeFitter));
			contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
			contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
			hierarchyButton.icon = CreateGUIHierarchyImage("buttonIcon", hierarchyButton.iconPadding.rectTransform, iconId);
			if ((bool)hierarchyButton.icon && hierarchyButton.icon.GetImageData() != null)
			{
				RectOffset rectOffset = new RectOffset(0, 0, 0, 0);
				GUIHierarchyImageSpriteStruct spriteStruct = hierarchyButton.icon.GetImageData().GetSpriteStruct(false, false);
				if (spriteStruct != null)
				{
					rectOffset = hierarchyButton.icon.GetImageData().GetVisualBorder();
					// Only a horizontal border needs the extra wrapper; top and bottom are
					// ignored.
					if (rectOffset.left != 0 || rectOffset.right != 0)
					{
						hierarchyButton.iconVisualBorder = CreateGUIHierarchyElement("buttonIconVisualBorder", hierarchyButton.rectTransform);
						// The padding wrapper is re-parented under the border wrapper, giving the
						// chain button, border wrapper, padding wrapper, icon.
						hierarchyButton.iconPadding.SetParent((RectTransform)(object)((Component)hierarchyButton.iconVisualBorder).transform);
						// An odd total border is made even by adding one on the left: left 3 and
						// right 2 give 5, so left becomes 4 and the padding is (-4, -2, 0, 0).
						if ((rectOffset.right + rectOffset.left) % 2 > 0)
						{
							rectOffset.left++;
						}
						gUIHierarchyElementLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
						gUIHierarchyElementLayoutGroupSettings.padding = new RectOffset(rectOffset.left * -1, rectOffset.right * -1, 0, 0);
						// The same negative padding is also passed to SetPaddingRTL.
						gUIHierarchyElementLayoutGroupSettings.SetPaddingRTL(gUIHierarchyElementLayoutGroupSettings.padding);
						hierarchyButton.iconVisualBorder.SetHorizontalLayoutGroup(gUIHierarchyElementLayoutGroupSettings);
						contentSizeFitter = (ContentSizeFitter)(object)((Component)hierarchyButton.iconVisualBorder).gameObject.AddComponent(typeof(ContentSizeFitter));
						contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
						contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
					}
				}
			}
		}
		((GUIHierarchyElement)hierarchyButton).SetManager(this);
		return hierarchyButton;
	}

	/// <summary>
	/// Unlike buttons, image data is assigned after SetupGUIHierarchyImage, and only when an image
	/// database is set.
	/// </summary>
	public virtual GUIHierarchyInputField CreateGUIHierarchyInputField(string name, Transform parent, string id)
	{
		RectTransform rectTransform = CreateUIElement(name, parent);
		GUIHierarchyInputField gUIHierarchyInputField = (GUIHierarchyInputField)(object)((Component)rectTransform).gameObject.AddComponent(typeof(GUIHierarchyInputField));
		gUIHierarchyInputField.id = id;
		SetupGUIHierarchyImage(gUIHierarchyInputField);
		if ((bool)imageDataManager)
		{
			gUIHierarchyInputField.SetImageData(GetImageData(id));
		}
		return gUIHierarchyInputField;
	}

	public virtual GUIHierarchyImage CreateGUIHierarchyImage(string name, Transform parent, string id)
	{
		RectTransform rectTransform = CreateUIElement(name, parent);
		GUIHierarchyImage gUIHierarchyImage = (GUIHierarchyImage)(object)((Component)rectTransform).gameObject.AddComponent(typeof(GUIHierarchyImage));
		gUIHierarchyImage.id = id;
		SetupGUIHierarchyImage(gUIHierarchyImage);
		if ((bool)imageDataManager)
		{
			gUIHierarchyImage.SetImageData(GetImageData(id));
		}
		return gUIHierarchyImage;
	}

	/// <summary>
	/// Looks the id up in the cache first. On a miss it asks the active skin's image database,
	/// falls back to universalImageDataManager and stores the result. A null result is stored too,
	/// but a stored null reads as a miss, so unknown ids query both databases on every call.
	/// </summary>
	public virtual GUIHierarchyImageData GetImageData(string id)
	{
		if (RuntimeServices.EqualityOperator(imageDataIDTable[id], null))
		{
			GUIHierarchyImageData imageData = imageDataManager.GetImageData(id);
			if (imageData == null)
			{
				imageData = universalImageDataManager.GetImageData(id);
			}
			imageDataIDTable[id] = imageData;
			return imageData;
		}
		return (GUIHierarchyImageData)RuntimeServices.Coerce(imageDataIDTable[id], typeof(GUIHierarchyImageData));
	}

	/// <summary>
	/// Reuses an Image already on the GameObject or adds one, registers it as the element's graphic
	/// and applies the shared material if set. It also forces the Sliced type, so sprite borders
	/// stretch as nine-slice.
	/// </summary>
	public virtual void SetupGUIHierarchyImage(GUIHierarchyImage hierarchyImage)
	{
		if (!hierarchyImage.image)
		{
			hierarchyImage.image = (Image)(object)((Component)hierarchyImage).gameObject.GetComponent(typeof(Image));
			if (!hierarchyImage.image)
			{
				hierarchyImage.image = (Image)(object)((Component)hierarchyImage).gameObject.AddComponent(typeof(Image));
			}
		}
		((GUIHierarchyGraphic)hierarchyImage).AddGraphic((Graphic)(object)hierarchyImage.image);
		if ((bool)material)
		{
			hierarchyImage.image.material = material;
		}
		hierarchyImage.image.type = Image.Type.Sliced;
		((GUIHierarchyElement)hierarchyImage).SetManager(this);
	}

	public virtual GUIHierarchyLabel CreateGUIHierarchyLabel(string name, Transform parent, string fontId)
	{
		GUIHierarchyLabel gUIHierarchyLabel = CreateGUIHierarchyLabel(name, parent);
		SetFontData(gUIHierarchyLabel, fontId);
		return gUIHierarchyLabel;
	}

	/// <summary>
	/// Wraps the font database entry for fontId in a new GUIFontDatabaseItem. Without a font
	/// database the label's font data is left unchanged and a message is logged.
	/// </summary>
	public virtual void SetFontData(GUIHierarchyLabel hierarchyLabel, string fontId)
	{
		if ((bool)guiFontDatabase)
		{
			hierarchyLabel.fontData = new GUIFontDatabaseItem(guiFontDatabase.GetFontData(fontId));
		}
		else
		{
			Debug.Log("<color=red>guiFontDatabase == NULL</color>");
		}
	}

	public virtual GUIHierarchyScrollRect CreateGUIHierarchyScrollRect(string name, Transform parent)
	{
		RectTransform rectTransform = CreateUIElement(name, parent);
		GUIHierarchyScrollRect gUIHierarchyScrollRect = (GUIHierarchyScrollRect)(object)((Component)rectTransform).gameObject.AddComponent(typeof(GUIHierarchyScrollRect));
		gUIHierarchyScrollRect.SetManager(this);
		return gUIHierarchyScrollRect;
	}

	/// <summary>
	/// Sets up the label's rect data with MiddleCenter and a zero vector, reuses or adds a Text,
	/// and registers the Text as the label's graphic.
	/// </summary>
	public virtual GUIHierarchyLabel CreateGUIHierarchyLabel(string name, Transform parent)
	{
		RectTransform rectTransform = CreateUIElement(name, parent);
		GUIHierarchyLabel gUIHierarchyLabel = (GUIHierarchyLabel)(object)((Component)rectTransform).gameObject.AddComponent(typeof(GUIHierarchyLabel));
		((GUIHierarchyElement)gUIHierarchyLabel).CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
		if (!gUIHierarchyLabel.text)
		{
			gUIHierarchyLabel.text = (Text)(object)((Component)gUIHierarchyLabel).gameObject.GetComponent(typeof(Text));
			if (!gUIHierarchyLabel.text)
			{
				gUIHierarchyLabel.text = (Text)(object)((Component)gUIHierarchyLabel).gameObject.AddComponent(typeof(Text));
			}
		}
		((GUIHierarchyGraphic)gUIHierarchyLabel).AddGraphic((Graphic)(object)gUIHierarchyLabel.text);
		((GUIHierarchyElement)gUIHierarchyLabel).SetManager(this);
		return gUIHierarchyLabel;
	}

	/// <summary>
	/// The Image and Mask added here clip children to the panel's rect; showMaskGraphic false keeps
	/// the Image itself from being drawn.
	/// </summary>
	public virtual GUIHierarchyScrollPanel CreateGUIHierarchyScrollPanel(string name, Transform parent, GUIHierarchyScrollPanelOrientation orientation)
	{
		RectTransform rectTransform = CreateUIElement(name, parent);
		GUIHierarchyScrollPanel gUIHierarchyScrollPanel = (GUIHierarchyScrollPanel)(object)((Component)rectTransform).gameObject.AddComponent(typeof(GUIHierarchyScrollPanel));
		Image image = (Image)(object)((Component)rectTransform).gameObject.AddComponent(typeof(Image));
		Mask mask = (Mask)(object)((Component)rectTransform).gameObject.AddComponent(typeof(Mask));
		mask.showMaskGraphic = false;
		gUIHierarchyScrollPanel.orientation = orientation;
		((GUIHierarchyElement)gUIHierarchyScrollPanel).SetManager(this);
		return gUIHierarchyScrollPanel;
	}

	/// <summary>
	/// The slider starts centered at a value of 0.5.
	/// </summary>
	public virtual GUIHierarchySlider CreateGUIHierarchySlider(string name, Transform parent, Vector2 size, float handleWidth)
	{
		RectTransform rectTransform = CreateUIElement(name, parent);
		GUIHierarchySlider gUIHierarchySlider = (GUIHierarchySlider)(object)((Component)rectTransform).gameObject.AddComponent(typeof(GUIHierarchySlider));
		gUIHierarchySlider.size = size;
		gUIHierarchySlider.handleWidth = handleWidth;
		gUIHierarchySlider.sliderValue = 0.5f;
		((GUIHierarchyElement)gUIHierarchySlider).SetManager(this);
		return gUIHierarchySlider;
	}

	public virtual RectTransform CreateUIElement(string name, Transform parent)
	{
		return CreateUIElement(name, parent, null);
	}

	public virtual Text CreateUIElementText(string name, Transform parent)
	{
		RectTransform rectTransform = CreateUIElement(name, parent);
		return (Text)(object)((Component)rectTransform).gameObject.AddComponent(typeof(Text));
	}

	public virtual Image CreateUIElementImage(string name, Transform parent)
	{
		RectTransform rectTransform = CreateUIElement(name, parent);
		Image image = (Image)(object)((Component)rectTransform).gameObject.AddComponent(typeof(Image));
		image.type = Image.Type.Sliced;
		return image;
	}

	/// <summary>
	/// Instantiates prefab under the new name when one is given, otherwise makes an empty
	/// GameObject with a RectTransform. worldPositionStays false keeps the local position relative
	/// to parent. Rotation and scale are reset, so a prefab's own rotation or scale is discarded.
	/// </summary>
	public virtual RectTransform CreateUIElement(string name, Transform parent, GameObject prefab)
	{
		GameObject gameObject = null;
		if ((bool)prefab)
		{
			gameObject = (GameObject)(object)Object.Instantiate((Object)prefab);
			((Object)gameObject).name = name;
		}
		else
		{
			gameObject = new GameObject(name);
			gameObject.AddComponent(typeof(RectTransform));
		}
		gameObject.transform.SetParent(parent, worldPositionStays: false);
		gameObject.transform.localEulerAngles = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
		return (RectTransform)(object)gameObject.GetComponent(typeof(RectTransform));
	}

	/// <summary>
	/// Uses the whole texture with a centered pivot, 100 pixels per unit, a FullRect mesh and the
	/// given border (left, bottom, right, top) for nine-slice drawing.
	/// </summary>
	public virtual Sprite CreateSprite(Texture2D image, Vector4 border)
	{
		Sprite sprite = new Sprite();
		sprite = Sprite.Create(image, new Rect(0f, 0f, image.width, image.height), new Vector2(0.5f, 0.5f), 100f, 0u, SpriteMeshType.FullRect, border);
		return sprite;
	}

	/// <summary>
	/// With a null texture it logs and returns the Sprite constructed at the start, not null.
	/// </summary>
	public virtual Sprite CreateSprite(Texture2D image)
	{
		Sprite sprite = new Sprite();
		if (image != null)
		{
			sprite = Sprite.Create(image, new Rect(0f, 0f, image.width, image.height), new Vector2(0.5f, 0.5f));
		}
		else
		{
			Debug.Log("image == null");
		}
		return sprite;
	}

	/// <summary>
	/// Left-pads the decimal index with zeros to characterCount characters: 7 with 3 gives 007, and
	/// 42 with 1 gives 42, since longer strings are never cut.
	/// </summary>
	public virtual string GetIndex(int index, int characterCount)
	{
		string text;
		for (text = string.Empty + index; text.Length < characterCount; text = "0" + text)
		{
		}
		return text;
	}

	/// <summary>
	/// Each call marks the current element ready, then either counts down or advances. Example with
	/// a countdown max of 2: the first element is released after one frame because the countdown
	/// starts at 0, and each later element after three. The queue never advances past the last
	/// element, so it is marked ready on every later frame.
	/// </summary>
	public virtual void UpdateInitializationQueue()
	{
		if (initializationQueueIndex < initializationQueue.Length)
		{
			initializationQueue[initializationQueueIndex].SetReadyToInitialize(_readyToInitialize: true);
			if (initializationQueueIndex + 1 < initializationQueue.Length)
			{
				if (initializationQueueIndexCountdown > 0)
				{
					initializationQueueIndexCountdown--;
					return;
				}
				initializationQueueIndex++;
				initializationQueueIndexCountdown = initializationQueueIndexCountdownMax;
			}
		}
	}

	/// <summary>
	/// With the queue disabled the element is released at once; otherwise it waits its turn at the
	/// end of the queue.
	/// </summary>
	public virtual void AddToInitializationQueue(GUIHierarchyElement guiHierarchyElement)
	{
		if (useInitializationQueue)
		{
			initializationQueue = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), (Array)initializationQueue, (Array)new GUIHierarchyElement[1] { guiHierarchyElement });
		}
		else
		{
			guiHierarchyElement.SetReadyToInitialize(_readyToInitialize: true);
		}
	}

	/// <summary>
	/// Reads the right-to-left setting from kService.data; Update notices the change on its next
	/// frame. The same parameters are forwarded unchanged to the used layout.
	/// </summary>
	public virtual void OnLanguageChanged(object[] @params)
	{
		isRTL = kService.data.IsRightToLeft();
		if (usedLayout != null)
		{
			((Component)usedLayout).gameObject.SendMessage("OnLanguageChanged", @params, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Window and page relayouts are sent as messages whose argument is a one-element array holding
	/// null; DontRequireReceiver lets a layout without such a method skip them.
	/// </summary>
	public virtual void ForceUpdateAutoLayoutOnWindows()
	{
		if (usedLayout != null)
		{
			((Component)usedLayout).gameObject.SendMessage("ForceUpdateAutoLayoutOnWindows", new object[1], SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void ForceUpdateAutoLayoutOnPages()
	{
		if (usedLayout != null)
		{
			((Component)usedLayout).gameObject.SendMessage("ForceUpdateAutoLayoutOnPages", new object[1], SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Asks the layout to rearrange windows only when focus moves to a different window; refocusing
	/// the same window sends nothing.
	/// </summary>
	public virtual void FocusWindow(GUIHierarchyWindow _focusedWindow)
	{
		if (_focusedWindow != focusedWindow)
		{
			((Component)usedLayout).gameObject.SendMessage("ArrangeWindows", new GUIHierarchyWindow[2] { _focusedWindow, null }, SendMessageOptions.DontRequireReceiver);
		}
		focusedWindow = _focusedWindow;
	}

	/// <summary>
	/// Each pointer Register method forwards the element and event data to the used layout by
	/// SendMessage, packed with a trailing null into a three-element array.
	/// </summary>
	public virtual void RegisterScroll(GUIHierarchyElement hierarchyElement, PointerEventData eventData)
	{
		if (usedLayout != null)
		{
			((Component)usedLayout).gameObject.SendMessage("RegisterScroll", new object[3] { hierarchyElement, eventData, null }, SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void RegisterPointerClick(GUIHierarchyElement hierarchyElement, PointerEventData eventData)
	{
		if (usedLayout != null)
		{
			((Component)usedLayout).gameObject.SendMessage("RegisterPointerClick", new object[3] { hierarchyElement, eventData, null }, SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void RegisterPointerDown(GUIHierarchyElement hierarchyElement, PointerEventData eventData)
	{
		if (usedLayout != null)
		{
			((Component)usedLayout).gameObject.SendMessage("RegisterPointerDown", new object[3] { hierarchyElement, eventData, null }, SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void RegisterPointerEnter(GUIHierarchyElement hierarchyElement, PointerEventData eventData)
	{
		if (usedLayout != null)
		{
			((Component)usedLayout).gameObject.SendMessage("RegisterPointerEnter", new object[3] { hierarchyElement, eventData, null }, SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void RegisterPointerExit(GUIHierarchyElement hierarchyElement, PointerEventData eventData)
	{
		if (usedLayout != null)
		{
			((Component)usedLayout).gameObject.SendMessage("RegisterPointerExit", new object[3] { hierarchyElement, eventData, null }, SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void RegisterPointerBeginDrag(GUIHierarchyElement hierarchyElement, PointerEventData eventData)
	{
		if (usedLayout != null)
		{
			((Component)usedLayout).gameObject.SendMessage("RegisterPointerBeginDrag", new object[3] { hierarchyElement, eventData, null }, SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void RegisterPointerEndDrag(GUIHierarchyElement hierarchyElement, PointerEventData eventData)
	{
		if (usedLayout != null)
		{
			((Component)usedLayout).gameObject.SendMessage("RegisterPointerEndDrag", new object[3] { hierarchyElement, eventData, null }, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Registers an element for skin-size notifications; an element already in the list is not
	/// added again.
	/// </summary>
	public virtual void SetSkinSizeChangeCallbackObject(GUIHierarchyElement _hierarchyElement)
	{
		bool flag = false;
		for (int i = 0; i < skinSizeChangeCallbackObjects.Length; i++)
		{
			if (skinSizeChangeCallbackObjects[i] == _hierarchyElement)
			{
				flag = true;
				break;
			}
		}
		if (!flag)
		{
			skinSizeChangeCallbackObjects = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), (Array)skinSizeChangeCallbackObjects, (Array)new GUIHierarchyElement[1] { _hierarchyElement });
		}
	}

	/// <summary>
	/// Works the same way for skin-id notifications, which SetSkinIndex(string) sends.
	/// </summary>
	public virtual void SetSkinIdChangeCallbackObject(GUIHierarchyElement _hierarchyElement)
	{
		bool flag = false;
		for (int i = 0; i < skinIdChangeCallbackObjects.Length; i++)
		{
			if (skinIdChangeCallbackObjects[i] == _hierarchyElement)
			{
				flag = true;
				break;
			}
		}
		if (!flag)
		{
			skinIdChangeCallbackObjects = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), (Array)skinIdChangeCallbackObjects, (Array)new GUIHierarchyElement[1] { _hierarchyElement });
		}
	}
}
