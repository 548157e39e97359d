/*
 * Builds and runs a Unity UI tool bar out of GUIHierarchy elements. InitializeHierarchy reuses or
 * creates the background, the left and right content areas, the close button, the optional bundle
 * back and forward buttons, the title mask, the shadow and the title label, and sets their
 * layouts. Initialize then builds tool buttons from kToolButtons.buttons and registers every child
 * element. Each Update consumes one-shot request flags, updates the buttons, chooses Wide or
 * Narrow mode, resizes the title mask, fades the title shadow and syncs the bundle buttons with
 * history availability. Pointer events set hoverState and go to the manager, and OnButtonClick
 * matches the clicked button against the owned buttons.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[Serializable]
public class GUIHierarchyToolBar : GUIHierarchyElement, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IPointerDownHandler
{
	/// <summary>
	/// Recomputed every Update by UpdateToolBarDisplayMode, so an inspector value only lasts until
	/// the next frame.
	/// </summary>
	public GUIHierarchyToolBarDisplayMode toolBarDisplayMode = GUIHierarchyToolBarDisplayMode.Wide;
	/// <summary>
	/// Filled by InitializeButtons, AddButton and AddIcon. Each addition copies into a new array.
	/// Initialize and GetButton cast entries directly to GUIHierarchyToolButton, so entries must be
	/// of that type there.
	/// </summary>
	public GUIHierarchyIcon[] buttons = new GUIHierarchyIcon[0];
	/// <summary>
	/// When these clips are unset, GetAnimationClips fills them from
	/// manager.assetDatabase.animationClips. Clips that are already assigned are kept.
	/// </summary>
	public AnimationClip animationClipOpen;
	public AnimationClip animationClipClose;
	public GUIHierarchyButton closeButton;
	public GUIHierarchyImage background;
	public GUIHierarchyElement contentLeft;
	public GUIHierarchyElement contentRight;
	public GUIHierarchyElement toolIconsWrapper;
	public GUIHierarchyMask titleMask;
	public GUIHierarchyImage titleShadow;
	public GUIHierarchyLabel title;
	public GUIHierarchyButton bundleButtonBack;
	public GUIHierarchyButton bundleButtonForward;
	/// <summary>
	/// Passed as the duration to PlayAnimationClip in both Show and Hide.
	/// </summary>
	public float transitionDuration = 1f;
	/// <summary>
	/// These four are one-shot requests. Update runs the matching method on the next frame and then
	/// clears the flag, so each set causes exactly one call.
	/// </summary>
	public bool initializeButtons;
	public bool getTitleText;
	public bool show;
	public bool hide;
	/// <summary>
	/// True between pointer enter and pointer exit. GetHoverState and IsMouseOver both return it.
	/// </summary>
	protected bool hoverState;
	/// <summary>
	/// Show calls GetAnimationClips while this is false.
	/// </summary>
	protected bool animationClipsGot;
	protected GUIHierarchyLayoutDefault layoutDefault;
	protected GUIHierarchyToolButton tempToolButton;
	/// <summary>
	/// Fraction of the close button width kept as the minimum title width in UpdateMaximumSkinSize.
	/// </summary>
	protected float minimumTitleScale = 0.5f;
	/// <summary>
	/// Recomputed by UpdateMaximumSkinSize as the screen width divided by the narrowest width the
	/// bar can use (close button, minimum title and icons).
	/// </summary>
	protected float maximumSkinSize = 3.0f;
	protected bool modifyContentRightPadding = true;
	protected float minimumTitleWidth;
	protected float minimumScreenWidth;
	protected float iconWrapperWidth;
	protected float layoutWidth;
	/// <summary>
	/// Set by OnButtonClick for the close button. Update starts the quit coroutine on the next
	/// frame and then clears the flag.
	/// </summary>
	protected bool quitRequest;
	/// <summary>
	/// Multiplies Time.deltaTime in the shadow Lerp. At 60 fps each frame covers about 10/60 ≈ 0.17
	/// of the remaining gap.
	/// </summary>
	private float shadowLerpSpeed = 10f;
	private float rightShadowScale;
	/// <summary>
	/// Narrow-mode width left for a slider after subtracting the fixed button widths and the
	/// wrapper's right padding.
	/// </summary>
	private float requiredSliderWidth;
	private float fixButtonsWidth;
	/// <summary>
	/// The required width clamped to at least 30 and at most the slider's own size.x.
	/// </summary>
	private float usedSliderWidth;

	/// <summary>
	/// Starting values: 86 equals the width passed to CreateGUIHierarchySlider, and 30 equals the
	/// lower clamp used in narrow mode.
	/// </summary>
	public GUIHierarchyToolBar ()
	{
		requiredSliderWidth = 86;
		usedSliderWidth = 30;
	}
	public override void Awake ()
	{
		base.Awake ();
	}
	public override void Start ()
	{
		base.Start ();
	}
	/// <summary>
	/// Order matters here. Flags run first, so a button rebuild is visible to the button loop in
	/// the same frame. The display mode is then set before UpdateTitleMask reads it.
	/// </summary>
	public override void Update ()
	{
		base.Update ();

		if(initializeButtons)
		{
			InitializeButtons ();
			initializeButtons = false;
		}
		if(getTitleText)
		{
			GetTitleText ();
			getTitleText = false;
		}
		if(show)
		{
			Show ();
			show = false;
		}
		if(hide)
		{
			Hide ();
			hide = false;
		}

		// Null or destroyed entries are skipped through Unity's object-to-bool conversion.
		for(int index = 0; index < buttons.Length; index++)
			if(buttons[index])
				buttons[index].Update ();

		if(quitRequest)
		{
			// Runs the quit request as a coroutine on this component, tagged with the tool bar
			// exit button as its event.
			StartCoroutine (k.service.ApplicationQuitRequest(ApplicationQuitEvent.ToolBarExitButton));
			quitRequest = false;
		}

		UpdateToolBarDisplayMode ();
		UpdateTitleMask ();

		// Runs only when a render player exists and both bundle buttons were created.
		// SetActiveState is called only when the state differs, so frames with no change do no
		// work.
		if(k.service.HasRenderPlayer() && bundleButtonBack != null && bundleButtonForward != null)
		{
			if(bundleButtonBack.GetActiveState() != k.toolBar.BundleHistoryBackAvailable())
				bundleButtonBack.SetActiveState (k.toolBar.BundleHistoryBackAvailable());

			if(bundleButtonForward.GetActiveState() != k.toolBar.BundleHistoryForwardAvailable())
				bundleButtonForward.SetActiveState (k.toolBar.BundleHistoryForwardAvailable());

			// Both buttons hide together when neither direction is available and show together
			// when either one is. A single available direction therefore still shows the other
			// button, in its inactive state.
			if(!k.toolBar.BundleHistoryBackAvailable() && !k.toolBar.BundleHistoryForwardAvailable())
			{
				if(bundleButtonBack.gameObject.activeSelf)
					bundleButtonBack.gameObject.SetActive (false);

				if(bundleButtonForward.gameObject.activeSelf)
					bundleButtonForward.gameObject.SetActive (false);
			}
			else
			{
				if(!bundleButtonBack.gameObject.activeSelf)
					bundleButtonBack.gameObject.SetActive (true);

				if(!bundleButtonForward.gameObject.activeSelf)
					bundleButtonForward.gameObject.SetActive (true);
			}
		}

		UpdateMaximumSkinSize ();
	}
	/// <summary>
	/// Caches the wrapper width and a layout width, then derives maximumSkinSize. All of this is
	/// skipped until toolIconsWrapper exists.
	/// </summary>
	public virtual void UpdateMaximumSkinSize ()
	{
		if(toolIconsWrapper != null)
		{
			iconWrapperWidth = toolIconsWrapper.rectTransform.rect.width;
			// Adding 0f forces float division. For example, 1080 / 2 gives 540.
			layoutWidth = (Screen.width + 0f) / manager.desiredSkinSize;

			if(titleMask != null && closeButton != null && toolIconsWrapper != null)
			{
				minimumTitleWidth = closeButton.rectTransform.rect.width * minimumTitleScale;
				minimumScreenWidth = closeButton.rectTransform.rect.width + minimumTitleWidth + iconWrapperWidth;
				// Example: close button 60 and scale 0.5 give a minimum title of 30. With icons at
				// 200, minimumScreenWidth is 290, so a 1080-wide screen gives 1080 / 290 ≈ 3.72.
				maximumSkinSize = Screen.width / minimumScreenWidth;
			}
		}
	}
	/// <summary>
	/// Writes the same title string as both text and raw text, then re-runs the label's auto layout
	/// for the new text. Called on request, on language change, or via the getTitleText flag.
	/// </summary>
	public virtual void GetTitleText ()
	{
		if(title && k.toolBar)
		{
			title.label.SetText (k.toolBar.GetTitleText());
			title.label.SetRawText (k.toolBar.GetTitleText());
			title.UpdateAutoLayout ();
		}
	}
	/// <summary>
	/// Loads the clips if they are still missing before playing the open clip, so a bar shown
	/// before InitializeHierarchy can still animate.
	/// </summary>
	public override void Show ()
	{
		base.Show ();

		if(!animationClipsGot)
			GetAnimationClips ();

		PlayAnimationClip (animationClipOpen, transitionDuration);
	}
	/// <summary>
	/// Plays the close clip only. The base Show has no matching call here.
	/// </summary>
	public virtual void Hide ()
	{
		PlayAnimationClip (animationClipClose, transitionDuration);
	}
	/// <summary>
	/// True only when this bar is not yet initialized, the tool buttons exist and they report
	/// themselves initialized. Each step runs only if the previous one passed, so IsInitialized is
	/// never called on a null reference.
	/// </summary>
	public override bool InitializationRequirementsMet ()
	{
		bool initializationRequirementsMet = !initialized;

		if(initializationRequirementsMet)
			initializationRequirementsMet = k.toolButtons != null;

		if(initializationRequirementsMet)
			initializationRequirementsMet = k.toolButtons.IsInitialized();

		return initializationRequirementsMet;
	}
	/// <summary>
	/// The requirements are checked only after InitializationAllowed passes.
	/// </summary>
	public override bool ReadyToInitialize ()
	{
		bool readyToInitialize = InitializationAllowed();

		if(readyToInitialize)
			readyToInitialize = InitializationRequirementsMet();

		return readyToInitialize;
	}
	/// <summary>
	/// The guard adds the open and close clip state data only once, even if Initialize runs again.
	/// </summary>
	public override void InitializeAnimationStateData ()
	{
		if(!animationStateDataInitialized)
		{
			base.InitializeAnimationStateData ();

			AddAnimationStateData (animationClipOpen, animationClipClose);
		}
	}
	/// <summary>
	/// Must follow InitializeHierarchy, because InitializeButtons parents new buttons under
	/// toolIconsWrapper. SetLayoutDefault must also have been called, since InitializeButtons uses
	/// layoutDefault. Buttons are rebuilt before registration so the loop below registers the new
	/// ones.
	/// </summary>
	public override void Initialize ()
	{
		base.Initialize ();

		InitializeButtons ();

		AddHierarchyElement (closeButton);
		// Without a render player, InitializeHierarchy leaves these two unset unless they were
		// assigned beforehand.
		AddHierarchyElement (bundleButtonBack);
		AddHierarchyElement (bundleButtonForward);
		AddHierarchyElement (background);
		AddHierarchyElement (contentLeft);
		AddHierarchyElement (contentRight);
		AddHierarchyElement (toolIconsWrapper);
		AddHierarchyElement (titleMask);
		AddHierarchyElement (titleShadow);
		AddHierarchyElement (title);

		for(int index = 0; index < buttons.Length; index++)
		{
			tempToolButton = (GUIHierarchyToolButton)buttons[index];
			AddHierarchyElement (tempToolButton);

			// A slider is registered only when CreateButton created one for this button.
			if(tempToolButton.slider)
				AddHierarchyElement (tempToolButton.slider);
		}

		InitializeAnimationStateData ();
	}
	/// <summary>
	/// Fills only clips that are still unset, and only when the asset database and its clip set are
	/// available.
	/// </summary>
	public virtual void GetAnimationClips ()
	{
		if(manager && manager.assetDatabase && manager.assetDatabase.animationClips != null)
		{
			if(!animationClipClose) animationClipClose = manager.assetDatabase.animationClips.toolBarClose;
			if(!animationClipOpen) animationClipOpen = manager.assetDatabase.animationClips.toolBarOpen;
		}
	}
	/// <summary>
	/// Each child is reused if already assigned and created through the manager otherwise. Its
	/// layout settings are reapplied either way, so running this on a prefab restores the expected
	/// layout.
	/// </summary>
	public override void InitializeHierarchy ()
	{
		base.InitializeHierarchy ();

		GetAnimationClips ();

		SetDynamicRectTransform (true);
		layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		// A minimum height of 48 matches the Wide value enforced by UpdateToolBarDisplayMode.
		layoutElementSettings.minHeight = 48;
		SetLayoutElement (layoutElementSettings);

		// The vertical MinSize fit makes the bar's height follow its minimum height, which changes
		// between 48 and 68 with the display mode.
		contentSizeFitter = gameObject.AddComponent(typeof(ContentSizeFitter)) as ContentSizeFitter;
		contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.MinSize;
		contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;

		if(!background)
			background = manager.CreateGUIHierarchyImage ("background", transform, "GUI Tool Bar");

		// The background is excluded from the layout groups, so it does not take a slot in the
		// horizontal row.
		background.CreateRectTransformData (TextAnchor.MiddleCenter, Vector2.zero);
		background.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		background.layoutElementSettings.ignoreLayout = true;
		background.SetLayoutElement (background.layoutElementSettings);

		if(!contentLeft)
			contentLeft = manager.CreateGUIHierarchyElement ("contentLeft", transform);
		
		contentLeft.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		contentLeft.layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
		// Top and bottom padding come from the background's visual border, so content stays inside
		// its frame. UpdateAutoLayout and the Narrow mode both change this padding later.
		contentLeft.layoutGroupSettings.padding = new RectOffset (0, 0, background.imageData.GetVisualBorder().top, background.imageData.GetVisualBorder().bottom);
		contentLeft.layoutGroupSettings.paddingMirror = true;
		contentLeft.layoutGroupSettings.childAlignmentMirror = true;
		contentLeft.SetHorizontalLayoutGroup (contentLeft.layoutGroupSettings);
		contentLeft.CreateRectTransformData (TextAnchor.MiddleCenter, new Vector2(0, 0));
		
		if(!contentRight)
			contentRight = manager.CreateGUIHierarchyElement ("contentRight", transform);
		
		contentRight.CreateRectTransformData (TextAnchor.MiddleCenter, new Vector2(0, 0));
		contentRight.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		contentRight.layoutGroupSettings.childAlignment = TextAnchor.MiddleRight;
		contentRight.layoutGroupSettings.padding = new RectOffset (0, 0, 0, 0);
		contentRight.layoutGroupSettings.paddingMirror = true;
		contentRight.layoutGroupSettings.childAlignmentMirror = true;
		contentRight.SetHorizontalLayoutGroup (contentRight.layoutGroupSettings);
		
		if(!toolIconsWrapper)
			toolIconsWrapper = manager.CreateGUIHierarchyElement ("toolIconsWrapper", contentRight.transform);
		
		toolIconsWrapper.CreateRectTransformData (TextAnchor.MiddleCenter, TextAnchor.MiddleLeft, Vector2.zero);
		toolIconsWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		toolIconsWrapper.layoutGroupSettings.padding = new RectOffset (5, 10, 0, 7);
		toolIconsWrapper.layoutGroupSettings.paddingMirror = true;
		toolIconsWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleRight;
		toolIconsWrapper.layoutGroupSettings.childForceExpandHeight = true;
		toolIconsWrapper.layoutGroupSettings.spacing = 4;
		toolIconsWrapper.SetHorizontalLayoutGroup (toolIconsWrapper.layoutGroupSettings);
		// The wrapper's PreferredSize fit makes its width track its icons, and
		// UpdateMaximumSkinSize and UpdateTitleMask read that width. This line also reassigns the
		// contentSizeFitter field, which then refers to the wrapper's fitter.
		contentSizeFitter = toolIconsWrapper.gameObject.AddComponent(typeof(ContentSizeFitter)) as ContentSizeFitter;
		contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;

		if(!closeButton)
			closeButton = manager.CreateGUIHierarchyButton ("closeButton", contentLeft.transform, string.Empty, "GUI Title Icon");

		// Makes this object the click callback target for the close button. OnButtonClick matches
		// clicks against this button.
		closeButton.SetClickCallbackObject (gameObject);
		closeButton.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		closeButton.layoutGroupSettings.childForceExpandHeight = true;
		closeButton.SetHorizontalLayoutGroup (closeButton.layoutGroupSettings);
		closeButton.iconPadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		closeButton.iconPadding.layoutGroupSettings.padding = new RectOffset (10, 10, 0, 0);
		closeButton.iconPadding.layoutGroupSettings.paddingMirror = true;
		closeButton.iconPadding.SetHorizontalLayoutGroup (closeButton.iconPadding.layoutGroupSettings);
		closeButton.icon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		// The icon's minimum and preferred size are pinned to its sprite size, so layout cannot
		// shrink or stretch it.
		closeButton.icon.layoutElementSettings.minWidth = closeButton.icon.imageData.GetWidth();
		closeButton.icon.layoutElementSettings.minHeight = closeButton.icon.imageData.GetHeight();
		closeButton.icon.layoutElementSettings.preferredWidth = closeButton.icon.imageData.GetWidth();
		closeButton.icon.layoutElementSettings.preferredHeight = closeButton.icon.imageData.GetHeight();
		closeButton.icon.SetLayoutElement (closeButton.icon.layoutElementSettings);

		// Bundle navigation buttons are built only when a render player exists. Update and
		// UpdateTitleMask null-check them for the other case.
		if(k.service.HasRenderPlayer())
		{
			if(!bundleButtonBack)
				bundleButtonBack = manager.CreateGUIHierarchyButton ("bundleButtonBack", contentLeft.transform, string.Empty, "GUI Tool Bar Button Back");

			bundleButtonBack.SetClickCallbackObject (gameObject);
			bundleButtonBack.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			bundleButtonBack.layoutGroupSettings.childForceExpandHeight = true;
			bundleButtonBack.SetHorizontalLayoutGroup (bundleButtonBack.layoutGroupSettings);
			bundleButtonBack.Initialize ();
			bundleButtonBack.iconPadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			bundleButtonBack.iconPadding.layoutGroupSettings.padding = new RectOffset (0, 0, 0, 0);
			bundleButtonBack.iconPadding.layoutGroupSettings.paddingMirror = true;
			bundleButtonBack.iconPadding.SetHorizontalLayoutGroup (bundleButtonBack.iconPadding.layoutGroupSettings);
			bundleButtonBack.icon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			bundleButtonBack.icon.layoutElementSettings.minWidth = bundleButtonBack.icon.imageData.GetWidth();
			bundleButtonBack.icon.layoutElementSettings.minHeight = bundleButtonBack.icon.imageData.GetHeight();
			bundleButtonBack.icon.layoutElementSettings.preferredWidth = bundleButtonBack.icon.imageData.GetWidth();
			bundleButtonBack.icon.layoutElementSettings.preferredHeight = bundleButtonBack.icon.imageData.GetHeight();
			bundleButtonBack.icon.SetLayoutElement (bundleButtonBack.icon.layoutElementSettings);

			if(!bundleButtonForward)
				bundleButtonForward = manager.CreateGUIHierarchyButton ("bundleButtonForward", contentLeft.transform, string.Empty, "GUI Tool Bar Button Forward");

			bundleButtonForward.SetClickCallbackObject (gameObject);
			bundleButtonForward.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			bundleButtonForward.layoutGroupSettings.childForceExpandHeight = true;
			bundleButtonForward.SetHorizontalLayoutGroup (bundleButtonForward.layoutGroupSettings);
			bundleButtonForward.Initialize ();
			bundleButtonForward.iconPadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			// The extra right padding of 10 on the forward button separates it from the title mask
			// that follows.
			bundleButtonForward.iconPadding.layoutGroupSettings.padding = new RectOffset (0, 10, 0, 0);
			bundleButtonForward.iconPadding.layoutGroupSettings.paddingMirror = true;
			bundleButtonForward.iconPadding.SetHorizontalLayoutGroup (bundleButtonForward.iconPadding.layoutGroupSettings);
			bundleButtonForward.icon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			bundleButtonForward.icon.layoutElementSettings.minWidth = bundleButtonForward.icon.imageData.GetWidth();
			bundleButtonForward.icon.layoutElementSettings.minHeight = bundleButtonForward.icon.imageData.GetHeight();
			bundleButtonForward.icon.layoutElementSettings.preferredWidth = bundleButtonForward.icon.imageData.GetWidth();
			bundleButtonForward.icon.layoutElementSettings.preferredHeight = bundleButtonForward.icon.imageData.GetHeight();
			bundleButtonForward.icon.SetLayoutElement (bundleButtonForward.icon.layoutElementSettings);
		}
		
		if(!titleMask)
			titleMask = manager.CreateGUIHierarchyMask ("titleMask", contentLeft.transform);

		// The bar's own layoutGroupSettings field is reused to configure titleMask. After this it
		// holds the mask's settings, until CreateButton overwrites it again.
		layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
		layoutGroupSettings.childAlignmentMirror = true;
		titleMask.SetHorizontalLayoutGroup (layoutGroupSettings);
		titleMask.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		// 400 is only a starting width. UpdateTitleMask rewrites the mask's preferred width every
		// frame.
		titleMask.layoutElementSettings.preferredWidth = 400;
		titleMask.layoutElementSettings.flexibleHeight = 1;
		titleMask.SetLayoutElement (titleMask.layoutElementSettings);

		if(!titleShadow)
			titleShadow = manager.CreateGUIHierarchyImage ("titleShadow", titleMask.transform, "GUI Tool Bar Shadow");

		// The shadow sits at the mask's right side outside the layout. Its existing CanvasGroup is
		// reused, and one is added only when absent.
		titleShadow.CreateRectTransformData (TextAnchor.MiddleRight, new Vector2(48, 0));
		titleShadow.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		titleShadow.layoutElementSettings.ignoreLayout = true;
		titleShadow.SetLayoutElement (titleShadow.layoutElementSettings);
		titleShadow.canvasGroup = titleShadow.gameObject.GetComponent(typeof(CanvasGroup)) as CanvasGroup;

		if(titleShadow.canvasGroup == null)
			titleShadow.canvasGroup = titleShadow.gameObject.AddComponent (typeof(CanvasGroup)) as CanvasGroup;

		if(!title)
			title = manager.CreateGUIHierarchyLabel ("title", titleMask.transform, "Tool Bar Title Label");

		// The label's text data comes from the shared text data manager, not from the label object
		// itself.
		title.label = k.guiTextDataManager.toolBar.title;

		// Sets the child order: close, back, forward, mask. The bundle entries can be null when no
		// render player exists.
		if(closeButton && title)
		{
			GUIHierarchyElementRectTransformOrder rectTransformOrder = new GUIHierarchyElementRectTransformOrder();
			rectTransformOrder.elements = new GUIHierarchyElement[0];
			rectTransformOrder.elements = (GUIHierarchyElement[])(object)RuntimeServices.AddArrays(typeof(GUIHierarchyElement), rectTransformOrder.elements, new GUIHierarchyElement[]{closeButton as GUIHierarchyElement});
			rectTransformOrder.elements = (GUIHierarchyElement[])(object)RuntimeServices.AddArrays(typeof(GUIHierarchyElement), rectTransformOrder.elements, new GUIHierarchyElement[]{bundleButtonBack as GUIHierarchyElement});
			rectTransformOrder.elements = (GUIHierarchyElement[])(object)RuntimeServices.AddArrays(typeof(GUIHierarchyElement), rectTransformOrder.elements, new GUIHierarchyElement[]{bundleButtonForward as GUIHierarchyElement});
			rectTransformOrder.elements = (GUIHierarchyElement[])(object)RuntimeServices.AddArrays(typeof(GUIHierarchyElement), rectTransformOrder.elements, new GUIHierarchyElement[]{titleMask as GUIHierarchyElement});
			AddRectTransformOrder (rectTransformOrder);
		}
	}
	public override void UpdateSprite ()
	{
		base.UpdateSprite ();
	}
	/// <summary>
	/// Stores the manager, then the parameterless overload passes it on to every button.
	/// </summary>
	public override void SetManager (GUIHierarchyManager _manager)
	{
		manager = _manager;
		SetManager ();
	}
	public virtual bool GetHoverState ()
	{
		return hoverState;
	}
	public virtual void SetHoverState (bool _hoverState)
	{
		hoverState = _hoverState;
	}
	/// <summary>
	/// Passes the manager to each button. Entries must be non-null here, since this loop has no
	/// null check.
	/// </summary>
	public override void SetManager ()
	{
		base.SetManager ();

		if(manager)
		{
			for(int index = 0; index < buttons.Length; index++)
				buttons[index].SetManager (manager);
		}
	}
	public virtual void SetLayoutDefault (GUIHierarchyLayoutDefault _layoutDefault)
	{
		layoutDefault = _layoutDefault;
	}
	public override void SetupAutoLayout ()
	{
		base.SetupAutoLayout ();
	}
	public virtual void BeforeUpdateAutoLayout ()
	{}
	/// <summary>
	/// Runs the hook, then the base layout, then resets contentLeft's vertical padding to the plain
	/// border. In Narrow mode this drops the extra 28, which the next UpdateToolBarDisplayMode
	/// restores because it compares the padding every frame.
	/// </summary>
	public override void UpdateAutoLayout ()
	{
		this.BeforeUpdateAutoLayout();
		base.UpdateAutoLayout();

		if(contentLeft != null)
		{
			contentLeft.layoutGroupSettings.padding = new RectOffset (0, 0, background.imageData.GetVisualBorder().top, background.imageData.GetVisualBorder().bottom);
			contentLeft.SetHorizontalLayoutGroup (contentLeft.layoutGroupSettings);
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
	/// <summary>
	/// Replaces the array with new buttons built in kToolButtons.buttons order. It then sets
	/// sibling indices from iconOrder, asks layoutDefault to position the icons, and records the
	/// button order.
	/// </summary>
	public virtual void InitializeButtons ()
	{
		int index;
		buttons = new GUIHierarchyIcon[0];

		for(index = 0; index < kToolButtons.buttons.Length; index++)
			AddButton (kToolButtons.buttons[index]);

		UpdateIconSiblingIndex ();
		layoutDefault.UpdateIconPositions (buttons, this);
		GUIHierarchyElementRectTransformOrder rectTransformOrder = new GUIHierarchyElementRectTransformOrder();
		rectTransformOrder.elements = new GUIHierarchyElement[0];

		for(index = 0; index < buttons.Length; index++)
			rectTransformOrder.elements = (GUIHierarchyElement[])(object)RuntimeServices.AddArrays(typeof(GUIHierarchyElement), rectTransformOrder.elements, new GUIHierarchyElement[]{buttons[index] as GUIHierarchyElement});

		AddRectTransformOrder (rectTransformOrder);
	}
	/// <summary>
	/// Linear search that returns the first button whose toolButtonStruct.id equals id, or null if
	/// none matches.
	/// </summary>
	public virtual GUIHierarchyToolButton GetButton (string id)
	{
		for(int index = 0; index < buttons.Length; index++)
					if(((GUIHierarchyToolButton)buttons[index]).toolButtonStruct.id == id)
						return (GUIHierarchyToolButton)buttons[index];

		return null;
	}
	public virtual void AddButton (ToolButtonStruct _toolButtonStruct)
	{
		buttons = (GUIHierarchyIcon[])(object)RuntimeServices.AddArrays(typeof(GUIHierarchyIcon), buttons, new GUIHierarchyIcon[]{CreateButton(_toolButtonStruct) as GUIHierarchyIcon});
	}
	/// <summary>
	/// The name combines the current count, which is the new button's index, formatted by
	/// manager.GetIndex with 2, followed by the id in parentheses.
	/// </summary>
	public virtual GUIHierarchyToolButton CreateButton (ToolButtonStruct _toolButtonStruct)
	{
		return CreateButton("button_" + manager.GetIndex(buttons.Length, 2) + "(" + _toolButtonStruct.id + ")", toolIconsWrapper.transform, _toolButtonStruct);
	}
	/// <summary>
	/// Returns null when no manager is set, and AddButton still appends that null.
	/// </summary>
	public virtual GUIHierarchyToolButton CreateButton (string name, Transform parent, ToolButtonStruct _toolButtonStruct)
	{
		GUIHierarchyToolButton _iconReturn = null;

		if(manager)
		{
			RectTransform element = manager.CreateUIElement (name, parent, null);
			GUIHierarchyToolButton toolButton = element.gameObject.AddComponent(typeof(GUIHierarchyToolButton)) as GUIHierarchyToolButton;
			toolButton.toolButtonStruct = _toolButtonStruct;
			toolButton.iconId = _toolButtonStruct.id;
			toolButton.iconOrder = _toolButtonStruct.order;
			string findName = "GUI Tool Button";
			// The manager looks up the "GUI Tool Button" setup and the image named TB_IMAGE_PREFIX
			// plus a space plus the id. The result is cast back to a tool button.
			toolButton = (GUIHierarchyToolButton)manager.SetupGUIHierarchyButton (toolButton, findName, kConstants.TB_IMAGE_PREFIX + " " + toolButton.toolButtonStruct.id);
			toolButton.SetManager (manager);

			// This also overwrites the bar's layoutGroupSettings field, with left 3 and right 4
			// icon padding.
			layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			layoutGroupSettings.padding = new RectOffset (3, 4, 0, 0);
			layoutGroupSettings.paddingMirror = true;
			toolButton.iconPadding.SetHorizontalLayoutGroup (layoutGroupSettings);

			GUIHierarchyElementRectTransformOrder rectTransformOrder = new GUIHierarchyElementRectTransformOrder();
			rectTransformOrder.elements = new GUIHierarchyElement[0];
			rectTransformOrder.elements = (GUIHierarchyElement[])(object)RuntimeServices.AddArrays(typeof(GUIHierarchyElement), rectTransformOrder.elements, new GUIHierarchyElement[]{toolButton.icon as GUIHierarchyElement});
			toolButton.AddRectTransformOrder (rectTransformOrder);

			// Sliders default to on. For any Slider-type button, the init JSON key
			// "controls/volumeSlider", when present, decides whether one is created.
			bool addHierarchySlider = true;

			if(toolButton.toolButtonStruct.type == ToolButtonType.Slider)
			{
				if(kJson.JsonContainsKey(kData.dbinit, "controls/volumeSlider"))
					addHierarchySlider = kJson.JsonToBool(kJson.JsonGetData(kData.dbinit, "controls/volumeSlider"));

				if(addHierarchySlider != false)
				{
					// The slider is 86 wide and as tall as the thumb image, with the thumb's width
					// passed as the final argument.
					toolButton.slider = manager.CreateGUIHierarchySlider ("toolButtonSlider" + toolButton.toolButtonStruct.id,
						toolButton.transform,
						new Vector2(86, manager.GetImageData("GUI Tool Bar Slider Thumb").GetHeight()),
						manager.GetImageData("GUI Tool Bar Slider Thumb").GetWidth());

					// Only the button with id "Volume" gets the right-to-left direction, and its
					// values are not updated automatically.
					if(toolButton.toolButtonStruct.id == "Volume")
					{
						toolButton.slider.useRTLDirection = true;
						toolButton.slider.updateSliderValues = false;
					}
				}
			}

			GUIHierarchyElementLayoutGroupSettings buttonLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();

			// The extra right padding of 6 applies only when a slider was actually created.
			if(toolButton.toolButtonStruct.type == ToolButtonType.Slider && addHierarchySlider != false)
			{
				buttonLayoutGroupSettings.padding = new RectOffset (0, 6, 0, 0);
				buttonLayoutGroupSettings.paddingMirror = true;
			}
			else
				buttonLayoutGroupSettings.padding = new RectOffset (0, 0, 0, 0);

			buttonLayoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
			toolButton.SetHorizontalLayoutGroup (buttonLayoutGroupSettings);
			toolButton.SetLayoutDefault (layoutDefault);
			_iconReturn = toolButton;
		}

		return _iconReturn;
	}
	/// <summary>
	/// Appends, reparents under the wrapper and reapplies sibling indices. Unlike
	/// InitializeButtons, it neither repositions icons through layoutDefault nor records a child
	/// order.
	/// </summary>
	public virtual void AddIcon (GUIHierarchyIcon icon)
	{
		buttons = (GUIHierarchyIcon[])(object)RuntimeServices.AddArrays(typeof(GUIHierarchyIcon), buttons, new GUIHierarchyIcon[]{icon});
		((GUIHierarchyElement)icon).SetParent(toolIconsWrapper.rectTransform);
		UpdateIconSiblingIndex ();
	}
	/// <summary>
	/// Indices are applied in array order. When two icons share an iconOrder, the later one's call
	/// runs last.
	/// </summary>
	public virtual void UpdateIconSiblingIndex ()
	{
		int index;
		for(index = 0; index < buttons.Length; index++)
			buttons[index].SetSiblingIndex (buttons[index].iconOrder);
	}
	/// <summary>
	/// Keeps every entry whose iconId differs from the given icon's, so all entries with a
	/// duplicate id are removed. Only the array changes; the GameObject and its parent stay as they
	/// are.
	/// </summary>
	public virtual void RemoveIcon (GUIHierarchyIcon icon)
	{
		int index;
		GUIHierarchyIcon[] buttonsTemp = new GUIHierarchyIcon[0];

		for(index = 0; index < buttons.Length; index++)
			if(buttons[index].iconId != icon.iconId)
				buttonsTemp = (GUIHierarchyIcon[])(object)RuntimeServices.AddArrays(typeof(GUIHierarchyIcon), buttonsTemp, new GUIHierarchyIcon[]{buttons[index]});

		buttons = buttonsTemp;
	}
	/// <summary>
	/// Narrow only in portrait and only when the bar is narrower than the icons plus the title.
	/// Example: bar 720, icons 400 and title 360 give 760 &gt; 720, so Narrow. Any landscape screen
	/// is Wide.
	/// </summary>
	public virtual void UpdateToolBarDisplayMode ()
	{
		if(toolIconsWrapper && title && Screen.width < Screen.height && rectTransform.rect.width < (toolIconsWrapper.rectTransform.rect.width + title.labelLayoutElement.preferredWidth))
			toolBarDisplayMode = GUIHierarchyToolBarDisplayMode.Narrow;
		else
			toolBarDisplayMode = GUIHierarchyToolBarDisplayMode.Wide;

		// Settings are applied only after initialization. Each one is compared first, so layout is
		// rebuilt only when a value changes.
		if(initialized)
		{
			switch(toolBarDisplayMode)
			{
				case GUIHierarchyToolBarDisplayMode.Wide:
				{
					if(layoutElementSettings.minHeight != 48)
					{
						layoutElementSettings.minHeight = 48;
						SetLayoutElement (layoutElementSettings);
					}
					if(contentLeft.layoutGroupSettings.padding.bottom != background.imageData.GetVisualBorder().bottom)
					{
						contentLeft.layoutGroupSettings.padding.bottom = background.imageData.GetVisualBorder().bottom;
						contentLeft.SetHorizontalLayoutGroup (contentLeft.layoutGroupSettings);
					}

					if(contentRight.layoutGroupSettings.padding.top != background.imageData.GetVisualBorder().top)
					{
						contentRight.layoutGroupSettings.padding.top = background.imageData.GetVisualBorder().top;
						contentRight.SetHorizontalLayoutGroup (contentRight.layoutGroupSettings);
					}

					break;
				}
				// The bar grows to 68. contentLeft's bottom padding and contentRight's top padding
				// each gain 28, so the icons and the title sit on separate rows.
				case GUIHierarchyToolBarDisplayMode.Narrow:
				{
					if(layoutElementSettings.minHeight != 68)
					{
						layoutElementSettings.minHeight = 68;
						SetLayoutElement (layoutElementSettings);
					}

					if(contentLeft.layoutGroupSettings.padding.bottom != background.imageData.GetVisualBorder().bottom + 28)
					{
						contentLeft.layoutGroupSettings.padding.bottom = background.imageData.GetVisualBorder().bottom + 28;
						contentLeft.SetHorizontalLayoutGroup (contentLeft.layoutGroupSettings);
					}

					if(contentRight.layoutGroupSettings.padding.top != background.imageData.GetVisualBorder().top + 28)
					{
						contentRight.layoutGroupSettings.padding.top = background.imageData.GetVisualBorder().top + 28;
						contentRight.SetHorizontalLayoutGroup (contentRight.layoutGroupSettings);
					}

					// Sums the widths of active buttons, using the first part present:
					// iconVisualBorder, then iconPadding, then icon.
					fixButtonsWidth = 0;
					for(int index = 0; index < buttons.Length; index++)
					{
						tempToolButton = buttons[index] as GUIHierarchyToolButton;

						if(tempToolButton != null && tempToolButton.gameObject.activeSelf)
						{
							if(tempToolButton.iconVisualBorder != null)
								fixButtonsWidth += tempToolButton.iconVisualBorder.rectTransform.rect.width;
							else if(tempToolButton.iconPadding != null)
								fixButtonsWidth += tempToolButton.iconPadding.rectTransform.rect.width;
							else if(tempToolButton.icon)
								fixButtonsWidth += tempToolButton.icon.rectTransform.rect.width;
						}
					}

					// Example: a 720-wide bar with five 48-wide buttons (240) and a wrapper right
					// padding of 10 gives 470.
					requiredSliderWidth = (rectTransform.rect.width - fixButtonsWidth) - toolIconsWrapper.layoutGroupSettings.padding.right;

					for(int index = 0; index < buttons.Length; index++)
					{
						tempToolButton = buttons[index] as GUIHierarchyToolButton;

						if(tempToolButton != null && tempToolButton.slider != null)
						{
							// Example: 470 stays 470 after the lower clamp, then the upper clamp
							// gives min(470, 86) = 86. A 300-wide bar gives 50 instead.
							usedSliderWidth = Mathf.Max(requiredSliderWidth, 30);
							usedSliderWidth = Mathf.Min(usedSliderWidth, tempToolButton.slider.size.x);

							if(tempToolButton.slider != null && tempToolButton.slider.layoutElementSettings.preferredWidth != usedSliderWidth)
							{
								tempToolButton.slider.layoutElementSettings.preferredWidth = usedSliderWidth;
								tempToolButton.slider.SetLayoutElement (tempToolButton.slider.layoutElementSettings);
							}

							// Only the first button that has a slider is resized.
							break;
						}
					}

					break;
				}
			}
		}
	}
	/// <summary>
	/// Gives the title mask whatever width is left on its row and fades the title shadow in
	/// proportion to how much the title overflows.
	/// </summary>
	public virtual void UpdateTitleMask ()
	{
		if(titleMask && toolIconsWrapper && closeButton)
		{
			float position = 0.0f;

			if(manager.isRTL)
				position = rectTransform.rect.width * 0.5f;
			else
				position = rectTransform.rect.width * -0.5f;

			float width = rectTransform.rect.width;

			// In wide mode the close button and tool icons share the title's row, so their widths
			// are taken away. In narrow mode the icons sit on their own row, so only the close
			// button is subtracted.
			if(toolBarDisplayMode == GUIHierarchyToolBarDisplayMode.Wide)
			{
                width -= toolIconsWrapper.rectTransform.rect.width;
			}

			width -= closeButton.rectTransform.rect.width;

			// Hidden bundle buttons take no space, so only active ones are subtracted. Example:
			// bar 1000, icons 300, close 60, back 40 and forward 50 leave 550.
			if(bundleButtonBack != null && bundleButtonBack.gameObject.activeSelf)
				width -= bundleButtonBack.rectTransform.rect.width;

			if(bundleButtonForward != null && bundleButtonForward.gameObject.activeSelf)
				width -= bundleButtonForward.rectTransform.rect.width;

			// The check uses the unclamped width, but the stored value is clamped so it is never
			// negative.
			if(titleMask.layoutElement.preferredWidth != width)
				titleMask.layoutElement.preferredWidth = Mathf.Max(0, width);

			if(titleShadow)
			{
				// The title's overflow is measured in shadow widths. Example: title 600, mask 550
				// and shadow 48 give 50 / 48 ≈ 1.04, which clamps to 1. Visibility then eases
				// toward that value.
				rightShadowScale = ((title.labelLayoutElement.preferredWidth - titleMask.rectTransform.rect.width) + 0) / titleShadow.rectTransform.rect.width;
				titleShadow.SetVisibility (Mathf.Lerp(titleShadow.visibility, Mathf.Clamp(rightShadowScale, 0, 1), Time.deltaTime * shadowLerpSpeed));
			}
		}
	}
	/// <summary>
	/// Sets hover first, then forwards the event to the manager when one is set.
	/// </summary>
	public virtual void OnPointerEnter(PointerEventData eventData)
	{
		if(eventData != null && eventData.button != PointerEventData.InputButton.Left)
		{} //Any special action conditions

		SetHoverState (true);

		if(manager != null)
			manager.RegisterPointerEnter (this, eventData);
	}
	public virtual void OnPointerExit(PointerEventData eventData)
	{
		if(eventData != null && eventData.button != PointerEventData.InputButton.Left)
		{} //Any special action conditions

		SetHoverState (false);

		if(manager != null)
			manager.RegisterPointerExit (this, eventData);
	}
	public virtual void OnPointerClick(PointerEventData eventData)
	{
		if(manager != null)
			manager.RegisterPointerClick (this, eventData);
	}
	/// <summary>
	/// Forwards the pointer-down event to the manager.
	/// </summary>
	public virtual void OnPointerDown(PointerEventData eventData)
	{
		manager.RegisterPointerDown (this, eventData);
	}
	/// <summary>
	/// Expects the event data at index 0 and the clicked button at index 1. Matching is by
	/// reference, and the close button only raises quitRequest, which Update handles.
	/// </summary>
	public virtual void OnButtonClick (object[] @params)
	{
        var _PointerEventData_ = (PointerEventData)@params[0];
		var buttonClicked = (GUIHierarchyButton)@params[1];
		
		if(buttonClicked == closeButton)
            quitRequest = true;
		
		if(buttonClicked == bundleButtonBack)
                    k.service.SendMessageToRenderPlayer ("LoadPreviousBundle");
		
		if(buttonClicked == bundleButtonForward)
                    k.service.SendMessageToRenderPlayer ("LoadNextBundle");
	}
	public virtual bool IsMouseOver ()
	{
		return hoverState;
	}
	public virtual void OnReady ()
	{}
	/// <summary>
	/// Index 0 holds the previous language and index 1 the new code. Only the title text is
	/// refreshed.
	/// </summary>
	public virtual void OnLanguageChanged (object[] @params)
	{
		var previousLanguage = (string)@params[0];
		var languageCode = (string)@params[1];
		GetTitleText ();
	}
}
