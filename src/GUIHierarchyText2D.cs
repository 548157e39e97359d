/*
 * Shows one kText2D text as a canvas UI element: it builds the text button, label, flag, optional
 * link, hint and selection children, follows the text's screen position every frame, and turns
 * clicks on those children into text manager calls. Most setters first forward the same call to a
 * paired mirror instance when this instance is not itself the mirror, so a primary and its mirror
 * stay in step. The mirror does not forward again, which ends the chain. Alpha values are
 * multiplied by a gate that is zero unless the element is active, the text is visible and that
 * part is enabled, and images or labels are switched off once their visibility reaches zero.
 * InitializeHierarchy builds the children from manager and text2D, so both must be set before it
 * runs; Update then moves the element, eases the selection highlight and records the label size
 * that CalculateRect uses.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Boo.Lang.Runtime;

[System.Serializable]
public class GUIHierarchyText2D : GUIHierarchyElement, IPointerEnterHandler, IPointerExitHandler {

	/// <summary>
	/// Screen-space position copied from text2D in each Update. Only x and y are compared in
	/// ScreenPositionChanged and used to centre CalculateRect.
	/// </summary>
	public Vector3 screenPosition;

	/// <summary>
	/// Local position derived from screenPosition by dividing by the manager's scale factor, or on
	/// a world-space canvas by projecting through the canvas camera. It is then adjusted for split
	/// screen and VR mode.
	/// </summary>
	public Vector3 relativePositionVector3;

	public kText2D text2D;
	public GUIHierarchyButton textButton;
	
	public GUIHierarchyButton link;
	public GUIHierarchyButton flag;
	public GUIHierarchyButton hint;
	
	/// <summary>
	/// Grows by one button per AddSecondaryFunction call. SetTextAlpha gives every icon the label's
	/// visibility.
	/// </summary>
	public GUIHierarchyButton[] secondaryFunctionIcons = new GUIHierarchyButton[0];
	
	public GUIHierarchyImage selection;
	
	public GUIHierarchyHint guiHierarchyHint;
	
	/// <summary>
	/// When false, the alpha and colour setters leave the matching component alone. The texture
	/// branch of SetBackgroundColor does not check updateBackgroundColor.
	/// </summary>
	public bool updateBackgroundColor = true;
	public bool updateTextColor = true;
	
	/// <summary>
	/// Written only by UpdatePosition, and only after the transform has actually been moved.
	/// </summary>
	protected Vector3 lastScreenPosition; // Used to check whether we need to update

	/// <summary>
	/// The gates multiplied into every alpha setter. Changing one takes effect on the next alpha
	/// call, not at once.
	/// </summary>
	protected bool isActive = true;
	protected bool isTextEnabled = true;
	protected bool isBackgroundEnabled = true;
	protected bool isSelectionEnabled = true;
	protected bool isFlagEnabled = true;
	protected bool isHintEnabled = true;

	/// <summary>
	/// One struct reused for every click. OnButtonClick overwrites its text2D and region before
	/// each call to the text manager.
	/// </summary>
	protected TextClickStruct textClickStruct = new TextClickStruct();

	/// <summary>
	/// Target visibility of the selection highlight. UpdateSelectionVisibility eases
	/// selection.visibility toward it.
	/// </summary>
	protected float selectionVisibility;
	/// <summary>
	/// Used as a per-frame lerp factor of deltaTime * 4. At 60 frames a second that is about 0.067
	/// of the remaining gap each frame.
	/// </summary>
	protected float selectionVisibilityLerpSpeed = 4f;
	
	/// <summary>
	/// Set by SetSelectedState and read by SetSelectionAlpha to decide whether the highlight target
	/// is zero or scaled by alpha.
	/// </summary>
	protected TextSelectedState selectedState;
	
	protected float lastScaleFactor = 1f;
	protected bool scaleFactorChanged;

	/// <summary>
	/// Read by UpdatePosition, the pointer handlers and the label overload of UpdateImageComponent,
	/// so SetLayoutDefault must be called before those run.
	/// </summary>
	protected GUIHierarchyLayoutDefault layoutDefault;

	/// <summary>
	/// Remembers the background state seen on the last UpdateSelectionVisibility call, so the
	/// padding is rewritten only when that state flips.
	/// </summary>
	protected bool backgroundOpaque;

	// Text2D Sharing
	protected GUIHierarchyText2D mirrorGUIHierarchyText2D;
	/// <summary>
	/// Other texts that receive the same sibling index whenever SetSiblingIndex is called on this
	/// one.
	/// </summary>
	protected GUIHierarchyText2D[] textsToShareSiblingIndexWith = new GUIHierarchyText2D[0];
	protected bool isMirrorGUIHierarchyText2D;

	/// <summary>
	/// Last rect calculated while the text was visible. GetRect reuses it when both button and
	/// label are fully transparent, so a faded-out text keeps its last footprint.
	/// </summary>
	protected Rect visibleRect;

	protected RectOffset usedpadding;

	protected GameObject textButtonCallbackGameObject;

	/// <summary>
	/// Set to 14, 14, 8, 8 in Awake. It is handed out only as copies through GetBackgroundPadding.
	/// </summary>
	protected RectOffset defaultBackgroundPadding;

	protected string originalName;

	/// <summary>
	/// Last measured label width and height, recorded in Update and used by CalculateRect.
	/// </summary>
	protected Vector2 labelSize;

	/// <summary>
	/// When true, the hint uses the "EMPTY" image and ignores layout. Its alpha is also forced to
	/// 0.01, which keeps it above the zero checks that would switch it off.
	/// </summary>
	protected bool useHiddenHintButton;

	/// <summary>
	/// Scratch buffer that RemoveTextToShareSiblingIndexWith rebuilds on every call.
	/// </summary>
	private GUIHierarchyText2D[] tempHierarchyText2DArray = new GUIHierarchyText2D[0];

	public override void Awake() {
		base.Awake();
		
		originalName = name;
		defaultBackgroundPadding = new RectOffset(14, 14, 8, 8);
	}

	public override void Start() {
		base.Start();
	}

	/// <summary>
	/// Compares positions to one decimal place. Example: x 100.01 and 100.04 both round to 1000
	/// after scaling by 10, so there is no change; 100.06 rounds to 1001, so there is a change. z
	/// is ignored.
	/// </summary>
	public virtual bool ScreenPositionChanged() {
		bool hasChanged = false;
		if(Mathf.Round(screenPosition.x * 10) != Mathf.Round(lastScreenPosition.x * 10) || Mathf.Round(screenPosition.y * 10) != Mathf.Round(lastScreenPosition.y * 10)) {
			hasChanged = true;
		}
		return hasChanged;
	}

	// Gets called from the Update method.
	public virtual void UpdatePosition() {
		// Example: screen x 800 with scale factor 2 gives a local x of 400.
		relativePositionVector3 = new Vector3(screenPosition.x / manager.GetScaleFactor(), screenPosition.y / manager.GetScaleFactor());
		if (manager.canvas.renderMode == RenderMode.WorldSpace) {
			// On a world-space canvas the projection replaces the divided value, and z is cleared
			// so the element stays on the canvas plane.
			RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, new Vector2(screenPosition.x, screenPosition.y), manager.canvas.worldCamera, out relativePositionVector3);
			relativePositionVector3.z = 0;
		}

		// Split screen squeezes x toward the reference centre by half. Example: width 1000 and x
		// 800 give (800 - 500) * 0.5 + 500 = 650, and the element's x scale is halved to match.
		if(kGlobals.split == true) {
			relativePositionVector3.x = (relativePositionVector3.x - relativeRectTransformReference.rect.width * 0.5f) * 0.5f + relativeRectTransformReference.rect.width * 0.5f;

			// localScale is written only when it differs, so the transform is not dirtied every
			// frame.
			if(rectTransform.localScale.x != 0.5f) {
				float f = 0.5f;
				Vector3 scale = rectTransform.localScale;
				scale.x = f;
				rectTransform.localScale = scale;
			}
		} else {
			if(rectTransform.localScale.x != 1f) {
				float f = 1f;
				Vector3 scale = rectTransform.localScale;
				scale.x = f;
				rectTransform.localScale = scale;
			}
		}

		// In VR mode the primary moves left by a quarter of the reference width and the mirror
		// moves right. Example: with width 1000 they move by -250 and +250.
		if(layoutDefault.GetVRMode()) {
			if(isMirrorGUIHierarchyText2D) {
				relativePositionVector3.x = relativePositionVector3.x + relativeRectTransformReference.rect.width * 0.25f;
			} else {
				relativePositionVector3.x = relativePositionVector3.x - relativeRectTransformReference.rect.width * 0.25f;
			}
		}

		
		// Check if there is any need to update
		if(rectTransform.localPosition.x != relativePositionVector3.x || rectTransform.localPosition.y != relativePositionVector3.y) {
			rectTransform.localPosition = relativePositionVector3;
		} else {
			return;
		}

		lastScreenPosition = screenPosition;
	}
	
	public override void Update() {
		base.Update();
		
		// Unity's bool conversion also treats a destroyed kText2D as absent, so the position then
		// stays where it is.
		if(text2D) {
			screenPosition = text2D.GetScreenPosition();
			UpdatePosition();
		}

		UpdateSelectionVisibility();

		// The size is taken only from a laid-out label, meaning a positive width. A width equal to
		// the button's layout minWidth is also skipped.
		if(textButton != null && textButton.label != null) {
			if(textButton.label.rectTransform.rect.width > 0) {
				if(textButton.label.rectTransform.rect.width != textButton.layoutElement.minWidth) {
					labelSize.x = textButton.label.rectTransform.rect.width;
					labelSize.y = textButton.label.rectTransform.rect.height;
				}
			}
		}

		// While inactive, the rect and visibleRect are recomputed every frame, so GetRect still
		// has a current size.
		if(!isActive) {
			rect = CalculateRect();
			visibleRect = rect;
		}
	}
	
	/// <summary>
	/// Also stores the current factor, so a change is reported true only once. A second caller in
	/// the same frame would see false.
	/// </summary>
	public virtual bool ScaleFactorChanged() {
		scaleFactorChanged = false;
		if(lastScaleFactor != manager.GetScaleFactor()) {
			scaleFactorChanged = true;
		}
		lastScaleFactor = manager.GetScaleFactor();
		return scaleFactorChanged;
	}

	/// <summary>
	/// Returns a fresh copy, so callers can change the result without touching
	/// defaultBackgroundPadding.
	/// </summary>
	public virtual RectOffset GetBackgroundPadding() {
		return (new RectOffset(defaultBackgroundPadding.left, defaultBackgroundPadding.right, defaultBackgroundPadding.top, defaultBackgroundPadding.bottom));
	}
	
	/// <summary>
	/// Keeps the passed RectOffset by reference and applies padding at once: the new default when
	/// the text has a background, otherwise 8 on every side. text2D must be set whenever textButton
	/// has layout group settings.
	/// </summary>
	public virtual void SetDefaultBackgroundPadding(RectOffset _defaultBackgroundPadding) {
		defaultBackgroundPadding = _defaultBackgroundPadding;

		if(textButton != null) {
			if(textButton.layoutGroupSettings != null) {
				if(text2D.background == true) {
					textButton.layoutGroupSettings.padding = GetBackgroundPadding();
				} else {
					textButton.layoutGroupSettings.padding = new RectOffset(8, 8, 8, 8);
				}
			}
			textButton.SetHorizontalLayoutGroup(textButton.layoutGroupSettings);
		}
	}

	/// <summary>
	/// Eases selection.visibility toward selectionVisibility and snaps it once the gap is under
	/// 0.01. Example: from 0 toward 1 with deltaTime 0.02, the lerp gives 0.08, which is then
	/// capped at the background image's alpha, so the highlight is never more opaque than the
	/// background.
	/// </summary>
	public virtual void UpdateSelectionVisibility() {
		if(selection != null) {
			if(selectionVisibility != selection.visibility) {
				// Only change the value if the difference is big enough (if it is smaller, just set it to whatever to get exactly to 1 or 0.
				if(Mathf.Abs(selectionVisibility - selection.visibility) < 0.01f) {
					selection.SetVisibility(selectionVisibility);
				} else {
					selection.SetVisibility(Mathf.Lerp(selection.visibility, selectionVisibility, Time.deltaTime * selectionVisibilityLerpSpeed));
					selection.SetVisibility(Mathf.Min(textButton.image.color.a, selection.visibility));
				}
			}

			// The padding switch sits inside the selection null check, so it runs only when a
			// selection image exists. On a background, padding becomes the default background
			// padding; without one it becomes 6 on every side.
			if(text2D.background == true) {
				if(backgroundOpaque == false) {
					usedpadding = GetBackgroundPadding();

					if(textButton.layoutGroupSettings.padding.left != usedpadding.left || 
					   textButton.layoutGroupSettings.padding.right != usedpadding.right || 
					   textButton.layoutGroupSettings.padding.top != usedpadding.top || 
					   textButton.layoutGroupSettings.padding.bottom != usedpadding.bottom) {
						
						textButton.layoutGroupSettings.padding = usedpadding;
						textButton.layoutGroupSettings.paddingMirror = true;
						textButton.SetHorizontalLayoutGroup(textButton.layoutGroupSettings);
					}
				}
				// Updated on every call, whether or not the padding changed.
				backgroundOpaque = true;
			} else {
				if(backgroundOpaque == true) {
					usedpadding = new RectOffset(6, 6, 6, 6);
					
					if(textButton.layoutGroupSettings.padding.left != usedpadding.left || 
					   textButton.layoutGroupSettings.padding.right != usedpadding.right || 
					   textButton.layoutGroupSettings.padding.top != usedpadding.top || 
					   textButton.layoutGroupSettings.padding.bottom != usedpadding.bottom) {
						
						textButton.layoutGroupSettings.padding = usedpadding;
						textButton.layoutGroupSettings.paddingMirror = true;
						textButton.SetHorizontalLayoutGroup(textButton.layoutGroupSettings);
					}
				}
				backgroundOpaque = false;
			}
		}
	}
	
	/// <summary>
	/// True only before initialization and once both manager and its imageDataManager exist. Each
	/// check runs only if the previous one passed, so manager is never dereferenced while null.
	/// </summary>
	public override bool InitializationRequirementsMet() {
		bool requirementsMet = !initialized ? true : false;
		
		if(requirementsMet) requirementsMet = manager != null ? true : false;
		if(requirementsMet) requirementsMet = manager.imageDataManager != null ? true : false;

		return requirementsMet;
	}
	
	// Optional condition based on which initialization of this element will take place; up to the user.
	public override bool ReadyToInitialize() {
		// InitializationAllowed is checked first, and the requirements are evaluated only if it
		// passes.
		bool readyToInitialize = InitializationAllowed();
		if(readyToInitialize) readyToInitialize = InitializationRequirementsMet();
		return readyToInitialize;
	}
	
	public virtual void ClearTextToShareSiblingIndexWith() {
		textsToShareSiblingIndexWith = new GUIHierarchyText2D[0];
	}
	
	/// <summary>
	/// Adds the text only if the same reference is not already in the list. AddArrays builds a new
	/// array on each addition.
	/// </summary>
	public virtual void AddTextToShareSiblingIndexWith(GUIHierarchyText2D _text2D) {
		int i = 0;
		bool found = false;
		for(i = 0; i < textsToShareSiblingIndexWith.Length; i++) {
			if(_text2D == textsToShareSiblingIndexWith[i]) {
				found = true;
				break;
			}
		}
		if(found == false) {
			textsToShareSiblingIndexWith = (GUIHierarchyText2D[])RuntimeServices.AddArrays(typeof(GUIHierarchyText2D), textsToShareSiblingIndexWith, new GUIHierarchyText2D[] {_text2D});
		}
	}
	
	/// <summary>
	/// Rebuilds the list without every entry equal to the argument, so duplicates are removed too.
	/// The array is replaced only if something matched.
	/// </summary>
	public virtual void RemoveTextToShareSiblingIndexWith(GUIHierarchyText2D _text2D) {
		int i = 0;
		bool found = false;
		tempHierarchyText2DArray = new GUIHierarchyText2D[0];
		for(i = 0; i < textsToShareSiblingIndexWith.Length; i++) {
			if(_text2D == textsToShareSiblingIndexWith[i]) {
				found = true;
			} else {
				tempHierarchyText2DArray = (GUIHierarchyText2D[])RuntimeServices.AddArrays(typeof(GUIHierarchyText2D), tempHierarchyText2DArray, new GUIHierarchyText2D[] {textsToShareSiblingIndexWith[i]});
			}
		}
		if(found == true) {
			textsToShareSiblingIndexWith = tempHierarchyText2DArray;
		}
	}
	
	/// <summary>
	/// Only the primary forwards the index to its mirror. Each sharer runs its own SetSiblingIndex,
	/// so it also forwards to its own mirror and its own sharers.
	/// </summary>
	public override void SetSiblingIndex(int index) {
		base.SetSiblingIndex(index);

		if(isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetSiblingIndex(index);
		}

		int i = 0;
		for(i = 0; i < textsToShareSiblingIndexWith.Length; i++) {
			textsToShareSiblingIndexWith[i].SetSiblingIndex(index);
		}
	}
	
	public virtual bool IsMirrorGUIHierarchyText2D() {
		return isMirrorGUIHierarchyText2D;
	}

	// Called when we are checking which text they are connected to
	public virtual void SetText2DReference() {
		// Only the primary registers itself, so the text points back to the primary and never to
		// the mirror.
		if(text2D != null && isMirrorGUIHierarchyText2D == false) {
			text2D.SetGUIHierarchyText2D(this);
		}
	}
	
	/// <summary>
	/// Registers the children built by InitializeHierarchy, adding link only if one was created. It
	/// then copies the text's active state, which pushes every alpha through SetActive.
	/// </summary>
	public override void Initialize() {
		base.Initialize();
		
		AddHierarchyElement(textButton);
		
		if(link != null) AddHierarchyElement(link);
		AddHierarchyElement(flag);
		AddHierarchyElement(hint);

		AddHierarchyElement(selection);

		SetActive(text2D.gameObject.activeSelf);
	}

	public override void InitializeHierarchy() {
		base.InitializeHierarchy();

		// The root lays its children out in a horizontal row, aligned middle-left.
		layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
		layoutGroupSettings.childAlignmentMirror = true;
		SetHorizontalLayoutGroup(layoutGroupSettings);

		// The root sizes itself to the preferred size of its children on both axes.
		contentSizeFitter = (ContentSizeFitter)gameObject.AddComponent(typeof(ContentSizeFitter));
		contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
		contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
		
		// An existing flag is reused. Either way it gets a fresh 25 by 25 layout and sends clicks
		// and hovers to this object.
		if(flag == null) {
			flag = manager.CreateGUIHierarchyButton("flag", transform, "Icon flag_hu");
		}
		flag.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		flag.layoutElementSettings.preferredWidth = 25;
		flag.layoutElementSettings.preferredHeight = 25;
		flag.SetLayoutElement(flag.layoutElementSettings);
		flag.SetClickCallbackObject(this.gameObject);
		flag.SetPointerEnterCallbackObject(this.gameObject);
		flag.SetPointerExitCallbackObject(this.gameObject);

		// A link button exists only when the links table has an entry for the text's translation
		// id. It is 20 by 20.
		if(k.links.HasLink(text2D.GetTranslationId()) == true) {
			if(link == null) {
				link = manager.CreateGUIHierarchyButton("link", transform, "Text2D Link");
			}
			link.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			link.layoutElementSettings.preferredWidth = 20;
			link.layoutElementSettings.preferredHeight = 20;
			link.SetLayoutElement(link.layoutElementSettings);
			link.SetClickCallbackObject(this.gameObject);
			link.SetPointerEnterCallbackObject(this.gameObject);
			link.SetPointerExitCallbackObject(this.gameObject);
		}

		string defaultImageTexture;
		// Only a newly created text button picks its texture: "Text2D Bg Colored" when the text
		// manager calls the background colour coloured, otherwise "Text2D Bg Grey".
		if(textButton == null) {
			defaultImageTexture = "Text2D Bg Grey";
			if(kService.textManager.IsBackgroundColored(text2D.backgroundColor) == true) {
				defaultImageTexture = "Text2D Bg Colored";
			}

			textButton = manager.CreateGUIHierarchyButton("textButton", transform, defaultImageTexture);
			textButton.SetClickCallbackObject(this.gameObject);
			textButton.SetPointerEnterCallbackObject(this.gameObject);
			textButton.SetPointerExitCallbackObject(this.gameObject);
		}
		textButton.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		// Uses the same padding rule as SetDefaultBackgroundPadding: the background padding, or 8
		// on every side.
		if(text2D.background == true) {
			textButton.layoutGroupSettings.padding = GetBackgroundPadding();
		} else {
			textButton.layoutGroupSettings.padding = new RectOffset(8, 8, 8, 8);
		}
		textButton.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
		textButton.layoutGroupSettings.childAlignmentMirror = true;
		textButton.SetHorizontalLayoutGroup(textButton.layoutGroupSettings);
		
		textButton.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		// These minimums act as the floor in CalculateRect. Example: a 40 by 20 label with padding
		// still reports at least 60 by 45.
		textButton.layoutElementSettings.minWidth = 60;
		textButton.layoutElementSettings.minHeight = 45;
		textButton.SetLayoutElement(textButton.layoutElementSettings);

		textButton.Initialize();

		if(textButton.image != null) {
			// Copies the text's background rgb but takes the alpha from the button's visibility,
			// not from the colour.
			if(textButton.image.color.r != text2D.backgroundColor.r || textButton.image.color.g != text2D.backgroundColor.g || textButton.image.color.b != text2D.backgroundColor.b || textButton.image.color.a != textButton.visibility) {
				textButton.image.color = text2D.backgroundColor;

				Color c = textButton.image.color;
				c.a = textButton.visibility;
				textButton.image.color = c;
			}
		}

		// The contentSizeFitter field now refers to the button's fitter. The root's fitter added
		// above stays on the root object.
		contentSizeFitter = (ContentSizeFitter)textButton.gameObject.AddComponent(typeof(ContentSizeFitter));
		contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
		contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
		
		if(textButton.label == null) {
			textButton.label = manager.CreateGUIHierarchyLabel("label", textButton.transform, "Window Title Label");
		}
		textButton.label.label = text2D.label;
		textButton.label.fontData = new GUIFontDatabaseItem();
		textButton.label.fontData.font = manager.guiFontDatabase.GetFont(text2D.fontStyle);
		textButton.label.fontData.fontSize = text2D.GetOriginalFontSize();
		textButton.label.fontData.color = text2D.textColor;
		textButton.label.fontData.fontStyle = text2D.fontStyle;

		// Only Left, Center and Right are mapped. Any other value leaves the alignment in fontData
		// untouched.
		TextAlignment alignment = text2D.alignment;
		if(alignment == TextAlignment.Left) {
			textButton.label.fontData.alignment = TextAnchor.MiddleLeft;
		} else if(alignment == TextAlignment.Center) {
			textButton.label.fontData.alignment = TextAnchor.MiddleCenter;
		} else if(alignment == TextAlignment.Right) {
			textButton.label.fontData.alignment = TextAnchor.MiddleRight;
		}
		textButton.label.fontData.horizontalOverflow = HorizontalWrapMode.Overflow;
		textButton.label.fontData.verticalOverflow = VerticalWrapMode.Truncate;
		textButton.label.fontData.supportRichText = true;
		textButton.label.fontData.lineSpacing = 1;
		textButton.label.fontData.resizeTextForBestFit = false;
		
		if (text2D != null) {
			// A custom background texture replaces the sprite and keeps the border of the sprite
			// already on the image. imageData and id are cleared.
			if(text2D.backgroundTexture != null && textButton != null && textButton.image != null) {
				textButton.imageData = null;
				textButton.id = string.Empty;
				textButton.image.sprite = manager.CreateSprite(text2D.backgroundTexture, textButton.image.sprite.border);
			}
		}
		
		string imageData;
		// A hidden hint uses the "EMPTY" image and is centred outside the layout. A visible hint
		// is a 20 by 20 layout item.
		if(useHiddenHintButton == true) {
			imageData = "EMPTY";
		} else {
			imageData = "Text2D Hint";
		}
		if(hint == null) hint = manager.CreateGUIHierarchyButton("hint", transform, imageData);
		hint.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		if(useHiddenHintButton == true) {
			hint.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
			hint.layoutElementSettings.ignoreLayout = true;
		} else {
			hint.layoutElementSettings.preferredWidth = 20;
			hint.layoutElementSettings.preferredHeight = 20;
		}
		hint.SetLayoutElement(hint.layoutElementSettings);
		hint.SetClickCallbackObject(this.gameObject);
		hint.SetPointerEnterCallbackObject(this.gameObject);
		hint.SetPointerExitCallbackObject(this.gameObject);

		// Sets the child order: flag, then the optional link, then the text button, then the hint.
		GUIHierarchyElementRectTransformOrder guiHierarchyElementRectTransformOrder = new GUIHierarchyElementRectTransformOrder();
		guiHierarchyElementRectTransformOrder.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), guiHierarchyElementRectTransformOrder.elements, new GUIHierarchyElement[] {(flag as GUIHierarchyElement)});
		if(link != null) guiHierarchyElementRectTransformOrder.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), guiHierarchyElementRectTransformOrder.elements, new GUIHierarchyElement[] {(link as GUIHierarchyElement)});
		guiHierarchyElementRectTransformOrder.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), guiHierarchyElementRectTransformOrder.elements, new GUIHierarchyElement[] {(textButton as GUIHierarchyElement)});
		guiHierarchyElementRectTransformOrder.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), guiHierarchyElementRectTransformOrder.elements, new GUIHierarchyElement[] {(hint as GUIHierarchyElement)});
		AddRectTransformOrder(guiHierarchyElementRectTransformOrder);

		// The selection is a child of the text button. It is centred and ignores layout, so it
		// overlays the button without changing its size.
		if(selection == null) {
			selection = manager.CreateGUIHierarchyImage("selection", textButton.transform, string.Empty);
		}

		selection.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
		selection.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		selection.layoutElementSettings.ignoreLayout = true;
		selection.SetLayoutElement(selection.layoutElementSettings);
	}

	public virtual void AddSecondaryFunction(Texture2D enabledIcon, Texture2D disabledIcon, HorizontalAlign align, GameObject callbackGameObject) {
		// The icon is parented to the root rect transform, and each new icon is named after its
		// index in the array.
		GUIHierarchyButton secondaryFunctionIcon = manager.CreateGUIHierarchyButton("newSecondaryFunctionIcon_" + secondaryFunctionIcons.Length, rectTransform, string.Empty, "EMPTY");
		secondaryFunctionIcon.SetClickCallbackObject(callbackGameObject);
		
		secondaryFunctionIcon.icon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		// The width is capped at 24 and the height keeps the texture's aspect ratio. Example: a 48
		// by 32 texture gives 24 by 16.
		secondaryFunctionIcon.icon.layoutElementSettings.minWidth = Mathf.Min(24, enabledIcon.width);
		secondaryFunctionIcon.icon.layoutElementSettings.minHeight = secondaryFunctionIcon.icon.layoutElementSettings.minWidth * ((float)enabledIcon.height / enabledIcon.width);
		secondaryFunctionIcon.icon.SetLayoutElement(secondaryFunctionIcon.icon.layoutElementSettings);
		
		secondaryFunctionIcon.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		secondaryFunctionIcon.SetHorizontalLayoutGroup(secondaryFunctionIcon.layoutGroupSettings);
		
		// The image data key includes this object's name, so every icon on the same element is
		// registered under the same key.
		secondaryFunctionIcon.icon.imageData = manager.imageDataManager.AddImageData(enabledIcon, disabledIcon, "EventGUIMenuItemIcon_" + this.name);
		
		secondaryFunctionIcons = (GUIHierarchyButton[])RuntimeServices.AddArrays(typeof(GUIHierarchyButton), secondaryFunctionIcons, new GUIHierarchyButton[] {secondaryFunctionIcon});
		
		AddHierarchyElement(secondaryFunctionIcon);
	}

	public override void SetManager() {
		base.SetManager();
	}

	public override void SetManager(GUIHierarchyManager _manager) {
		// Only the primary forwards the manager, so the mirror ends up with the same manager.
		manager = _manager;
		SetManager();

		if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetManager(_manager);
		}
	}

	public virtual void SetLayoutDefault(GUIHierarchyLayoutDefault _layoutDefault) {
		layoutDefault = _layoutDefault;

		if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetLayoutDefault(_layoutDefault);
		}
	}

	public override void SetupAutoLayout() {
		base.SetupAutoLayout();
	}
	
	public override void UpdateAutoLayout() {
		base.UpdateAutoLayout();
	}
	
	public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType) {
		base.ForceUpdateAutoLayout(changeType);
	}

	public override void UpdateLayoutOrientation() {
		base.UpdateLayoutOrientation();
	}

	/// <summary>
	/// When set, clicks on the text button are passed to this object instead of the text manager;
	/// see OnButtonClick.
	/// </summary>
	public virtual void SetTextButtonCallbackGameObject(GameObject _textButtonCallbackGameObject) {
		textButtonCallbackGameObject = _textButtonCallbackGameObject;
	}

	/// <summary>
	/// Re-applies the label's current visibility through the full alpha cascade.
	/// </summary>
	public virtual void SetTextAlpha() {
		if(textButton != null && textButton.label != null) {
			SetTextAlpha(textButton.label.visibility);
		}
	}
	
	public virtual void SetTextAlpha(float alpha) {
		if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetTextAlpha(alpha);
		}

		if(textButton != null && textButton.label != null && textButton.label.text != null && updateTextColor == true) {
			// The label's visibility becomes alpha times the gate. Flag, link and secondary icons
			// then derive their values from this result, not from the raw alpha.
			textButton.label.SetVisibility(alpha * ((isActive == true && text2D.visible == true && isTextEnabled == true) ? 1 : 0));
			UpdateImageComponent(textButton.label);

			if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
				// The mirror's flag and link alphas are fed with this instance's gated label
				// visibility.
				mirrorGUIHierarchyText2D.SetFlagAlpha(textButton.label.visibility);
			}
			
			if(flag != null && flag.image != null) {
				// The flag is additionally gated by isFlagEnabled. At zero its GameObject is
				// deactivated, which also drops its width from CalculateRect; above zero it is
				// reactivated.
				flag.SetVisibility(textButton.label.visibility * ((isActive == true && text2D.visible == true && isFlagEnabled == true) ? 1 : 0));
				if(flag.visibility == 0 && flag.gameObject.activeSelf == true) {
					flag.gameObject.SetActive(false);
				}

				if(flag.visibility > 0 && flag.gameObject.activeSelf == false) {
					flag.gameObject.SetActive(true);
				}
				UpdateImageComponent(flag);
			}
			
			if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
				mirrorGUIHierarchyText2D.SetLinkAlpha(textButton.label.visibility);
			}
			
			// The link and every secondary icon copy the label's visibility directly, with no gate
			// of their own.
			if(link != null && link.image != null) {
				link.SetVisibility(textButton.label.visibility);
				UpdateImageComponent(link);
			}
			
			int i = 0;
			for(i = 0; i < secondaryFunctionIcons.Length; i++) {
				secondaryFunctionIcons[i].SetVisibility(textButton.label.visibility);
			}
		}
	}
	
	public virtual void SetTextColor() {
		if(textButton != null && textButton.label != null && textButton.label.text != null) {
			SetTextColor(textButton.label.text.color);
		}
	}
	
	/// <summary>
	/// The rgb values are written only when they differ. The alpha is then applied through
	/// SetTextAlpha, so the gates and child visibilities follow.
	/// </summary>
	public virtual void SetTextColor(Color color) {
		if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetTextColor(color);
		}

		if(textButton != null && textButton.label != null && textButton.label.text != null && updateTextColor == true) {
			if(textButton.label.text.color.r != color.r || textButton.label.text.color.g != color.g || textButton.label.text.color.b != color.b || textButton.label.text.color.a != color.a) {
				textButton.label.text.color = color;
			}
		}

		SetTextAlpha(color.a);
	}

	public virtual void SetBackgroundAlpha() {
		if(textButton != null) {
			SetBackgroundAlpha(textButton.visibility);
		}
	}

	/// <summary>
	/// Multiplies alpha by 1.5 under the background gate. Example: 0.4 becomes 0.6, or 0 when
	/// inactive, hidden or disabled. The selection easing then runs again because its cap depends
	/// on the background.
	/// </summary>
	public virtual void SetBackgroundAlpha(float alpha) {
		if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetBackgroundAlpha(alpha);
		}

		if(textButton != null && textButton.image != null && updateBackgroundColor == true) {
			alpha = alpha * 1.5f * ((isActive == true && text2D.visible == true && isBackgroundEnabled == true) ? 1 : 0);
			textButton.SetVisibility(alpha);
			UpdateImageComponent(textButton);
		}

		UpdateSelectionVisibility();
	}

	public virtual void SetBackgroundColor() {
		if(textButton != null && textButton.image != null) {
			SetBackgroundColor(textButton.image.color);
		}
	}

	public virtual void SetBackgroundColor(Color color) {
		if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetBackgroundColor(color);
		}

		// Alpha is doubled under the background gate. Example: 0.3 becomes 0.6.
		color.a = color.a * (2f * ((isActive == true && text2D.visible == true && isBackgroundEnabled == true) ? 1 : 0));
		if(text2D.backgroundTexture != null && textButton != null && textButton.image != null) { // Set r=g=b=1 beacuse the themeDatabase has no colored backgrounds...
			// Only the second branch checks updateBackgroundColor and calls UpdateImageComponent;
			// the texture branch does neither.
			color.r = color.g = color.b = 1f;
			if(textButton.image.color.r != color.r || textButton.image.color.g != color.g || textButton.image.color.b != color.b || textButton.image.color.a != color.a) {
				textButton.image.color = color;
				textButton.SetVisibility(textButton.image.color.a);
			}
		} else if(textButton != null && textButton.image != null && updateBackgroundColor == true) {
			if(textButton.image.color.r != color.r || textButton.image.color.g != color.g || textButton.image.color.b != color.b || textButton.image.color.a != color.a) {
				textButton.image.color = color;
				textButton.SetVisibility(textButton.image.color.a);
			}
			UpdateImageComponent(textButton);
		}

		UpdateSelectionVisibility();
	}

	public virtual void SetHint(string _hint) {
		if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetHint(_hint);
		}
	}

	public virtual void SetHintColor() {
		SetHintColor(Color.clear);
	}

	public virtual void SetHintColor(Color color) {
		// For a hidden hint, alpha is forced to 0.01 before forwarding, so the mirror receives
		// 0.01 as well.
		if(hint != null && useHiddenHintButton == true) {
			color.a = 0.01f;
			hint.visibility = color.a;
		}

		if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetHintColor(color);
		}

		if(hint != null && hint.image != null) {
			// Only the rgb of the colour reaches the image. The image alpha always ends up as
			// hint.visibility, which SetHintAlpha controls.
			color.a = color.a * 1.5f * ((isActive == true && text2D.visible == true && isHintEnabled == true) ? 1 : 0);
			if(hint.image.color.r != color.r || hint.image.color.g != color.g || hint.image.color.b != color.b || hint.image.color.a != hint.visibility) {
				hint.image.color = color;
				
				Color c = hint.image.color;
				c.a = hint.visibility;
				hint.image.color = c;
			}
			UpdateImageComponent(hint);
		}
	}
	
	public virtual void SetSelectionAlpha() {
		SetSelectionAlpha(0);
	}

	/// <summary>
	/// None sets the target to 0. Normal and Wrong set it to alpha * 1.5 under the selection gate,
	/// so 0.5 gives 0.75. Because SetActive uses the no-argument overload, it sets the target to 0.
	/// </summary>
	public virtual void SetSelectionAlpha(float alpha) {
		if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetSelectionAlpha(alpha);
		}

		if(selection != null && selection.image != null) {
			alpha = alpha * 1.5f * ((isActive == true && text2D.visible == true && isSelectionEnabled == true) ? 1 : 0);
			TextSelectedState state = selectedState;
			if(state == TextSelectedState.None) {
				selectionVisibility = 0;
			} else if(state == TextSelectedState.Normal || state == TextSelectedState.Wrong) {
				selectionVisibility = alpha;
			}
		}
	}

	public virtual void SetFlagAlpha() {
	}
	
	public virtual void SetFlagAlpha(float alpha) {
	}

	public virtual void SetLinkAlpha() {
	}
	
	public virtual void SetLinkAlpha(float alpha) {
	}

	public virtual void SetHintAlpha() {
		SetHintAlpha(0f);
	}

	public virtual void SetHintAlpha(float alpha) {
		// A hidden hint always uses 0.01, which becomes 0.015 after the 1.5 factor when the gate
		// is open, so it stays active.
		if(hint != null && useHiddenHintButton == true) {
			alpha = 0.01f;
			hint.visibility = alpha;
		}

		if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetHintAlpha(alpha);
		}
		
		if(hint != null && hint.image != null) {
			alpha = alpha * 1.5f * ((isActive == true && text2D.visible == true && isHintEnabled == true) ? 1 : 0);
			hint.SetVisibility(alpha);
			UpdateImageComponent(hint);

			// The hint's GameObject follows its visibility: inactive at zero, active above it.
			if(hint.visibility == 0 && hint.gameObject.activeSelf == true) {
				hint.gameObject.SetActive(false);
			}

			if(hint.visibility > 0 && hint.gameObject.activeSelf == false) {
				hint.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Marks this instance as the mirror. A mirror never forwards setter calls, and in VR mode it
	/// reports pointer events.
	/// </summary>
	public virtual void SetMirrorGUIHierarchyText2D() {
		isMirrorGUIHierarchyText2D = true;
	}
	
	/// <summary>
	/// Stores the partner only; the primary's flag stays false, so the primary forwards to this
	/// partner.
	/// </summary>
	public virtual void SetMirrorGUIHierarchyText2D(GUIHierarchyText2D _mirrorGUIHierarchyText2D) {
		mirrorGUIHierarchyText2D = _mirrorGUIHierarchyText2D;
	}
	
	public virtual GUIHierarchyText2D GetMirrorGUIHierarchyText2D() {
		return mirrorGUIHierarchyText2D;
	}

	public virtual void UpdateImageComponent(GUIHierarchyImage guiHierarchyImage) {
		// The image component is enabled exactly when visibility is above zero.
		if(guiHierarchyImage.visibility > 0) {
			if(guiHierarchyImage.image.enabled == false) {
				guiHierarchyImage.image.enabled = true;
			}
		} else {
			if(guiHierarchyImage.image.enabled == true) {
				guiHierarchyImage.image.enabled = false;
			}
		}
	}

	/// <summary>
	/// Returns the larger of the selection and background visibilities, the background alone when
	/// there is no selection, and 0 when there is no text button.
	/// </summary>
	public virtual float GetVisibility() {
		float visibility = 0;
		if(textButton != null && selection != null) {
			visibility = Mathf.Max(selection.visibility, textButton.visibility);
		} else if(textButton != null) {
			visibility = textButton.visibility;
		}

		return visibility;
	}

	public virtual void UpdateImageComponent(GUIHierarchyLabel guiHierarchyLabel) {
		// A label stays enabled at zero visibility while this element is parented under the
		// layout's inactive text wrapper.
		if(guiHierarchyLabel.visibility > 0 || rectTransform.parent == layoutDefault.inactiveText2DWrapper.transform) {
			if(guiHierarchyLabel.text.enabled == false) {
				guiHierarchyLabel.text.enabled = true;
			}
		} else {
			if(guiHierarchyLabel.text.enabled == true) {
				guiHierarchyLabel.text.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Order matters: the mirror and the layout are told first, the hierarchy is revealed if
	/// concealed, then isActive is stored before the alpha cascade reads it through the gates.
	/// </summary>
	public override void SetActive(bool _active) {
		if(testMode) Debug.Log(gameObject.name + " - SetActive " + _active);

		if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetActive(_active);
		}

		if(layoutDefault != null) {
			layoutDefault.RegisterText2DActive(this, _active);
		}

		if(_active == true && isConcealed == true) {
			RevealHierarchy();
		}

		isActive = _active;

		// Once initialized, Update runs first so the position and label size are current before
		// the alphas are recomputed.
		if(isActive == true && initialized == true) {
			Update();
		}
		SetTextAlpha();
		SetBackgroundAlpha();
		SetSelectionAlpha();
		SetFlagAlpha();
		SetHintAlpha();
	}

	public virtual void SetFontSize(int _fontSize) {
		if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetFontSize(_fontSize);
		}

		// The new size goes into fontData, and UpdateText applies it to the label.
		if(textButton != null && textButton.label != null) {
			textButton.label.fontData.fontSize = _fontSize;
			textButton.label.UpdateText();
		}
	}
	
	public virtual void SetFontStyle(FontStyle _fontStyle) {
	}

	public virtual void SetDepth(float _depth) {
	}

	public virtual void SetAlignment(TextAlignment _alignment) {
	}
	
	public virtual void SetFont(Font _font) {
	}
	
	public virtual void SetLineSpacing(float _lineSpacing) {
		
	}

	public virtual void SetFlagTexture(Texture2D texture) {
	}
	
	/// <summary>
	/// Primary and Secondary choose the flag image keyed by "Icon flag_" and the id of the matching
	/// language. Any other mode leaves the flag as it is.
	/// </summary>
	public virtual void SetLanguageMode(TextLanguageMode _languageMode) {
		if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetLanguageMode(_languageMode);
		}
		
		if(flag != null) {
			TextLanguageMode mode = _languageMode;
			if(mode == TextLanguageMode.Primary) {
				flag.SetImageData(manager.GetImageData("Icon flag_" + kData.language.id));
			} else if(mode == TextLanguageMode.Secondary) {
				flag.SetImageData(manager.GetImageData("Icon flag_" + kData.secondaryLanguage.id));
			}
		}
	}
	
	public virtual void SetBackgroundTexture(Texture2D texture) {
		if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetBackgroundTexture(texture);
		}
	}

	/// <summary>
	/// Sets the layer on the root, the text button and its label, hint, flag and selection. Button
	/// and label are set only if both exist.
	/// </summary>
	public virtual void SetLayer(int _layer) {
		if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetLayer(_layer);
		}

		gameObject.layer = _layer;
		if(textButton != null && textButton.label != null) {
			textButton.gameObject.layer = _layer;
			textButton.label.gameObject.layer = _layer;
		}
		if(hint != null) hint.gameObject.layer = _layer;
		if(flag != null) flag.gameObject.layer = _layer;
		if(selection != null) selection.gameObject.layer = _layer;
	}

	public virtual void SetTextEnabled(bool _enabled) {
		if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetTextEnabled(_enabled);
		}

		isTextEnabled = _enabled;
	}
	
	/// <summary>
	/// Besides the gate, padding switches at once: the default background padding when enabled, 6
	/// on every side when disabled. It is rewritten only if it differs.
	/// </summary>
	public virtual void SetBackgroundEnabled(bool _enabled) {
		if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetBackgroundEnabled(_enabled);
		}

		isBackgroundEnabled = _enabled;

		if(textButton != null && textButton.layoutGroupSettings != null) {
			if(isBackgroundEnabled == true) {
				usedpadding = GetBackgroundPadding();
			} else {
				usedpadding = new RectOffset(6, 6, 6, 6);
			}
			if(textButton.layoutGroupSettings.padding.left != usedpadding.left || 
			   textButton.layoutGroupSettings.padding.right != usedpadding.right || 
			   textButton.layoutGroupSettings.padding.top != usedpadding.top || 
			   textButton.layoutGroupSettings.padding.bottom != usedpadding.bottom) {
				
				textButton.layoutGroupSettings.padding = usedpadding;
				textButton.layoutGroupSettings.paddingMirror = true;
				textButton.SetHorizontalLayoutGroup(textButton.layoutGroupSettings);
			}
		}
	}
	
	public virtual void SetSelectionEnabled(bool _enabled) {
		if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetSelectionEnabled(_enabled);
		}

		isSelectionEnabled = _enabled;
	}
	
	public virtual void SetFlagEnabled(bool _enabled) {
		if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetFlagEnabled(_enabled);
		}

		isFlagEnabled = _enabled;
	}
	
	public virtual void SetHintEnabled(bool _enabled) {
		if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetHintEnabled(_enabled);
		}

		isHintEnabled = _enabled;
	}
	
	public virtual void SetSelectedState(TextSelectedState state) {
		SetSelectedState(state, false);
	}
	
	/// <summary>
	/// The mirror gets the state without forceUpdate. Normal and Wrong load their highlight image
	/// and aim for full visibility. forceUpdate jumps straight to the target instead of easing.
	/// </summary>
	public virtual void SetSelectedState(TextSelectedState state, bool forceUpdate) {
		if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetSelectedState(state);
		}

		selectedState = state;

		if(selection != null) {
			if(state == TextSelectedState.None) {
				selectionVisibility = 0;
			} else if(state == TextSelectedState.Normal) {
				selection.SetEmptyImage(false);
				selection.SetImageData(manager.GetImageData("Text2D Bg Selected Normal"));
				selectionVisibility = 1;
			} else if(state == TextSelectedState.Wrong) {
				selection.SetEmptyImage(false);
				selection.SetImageData(manager.GetImageData("Text2D Bg Selected Wrong"));
				selectionVisibility = 1;
			}

			if(forceUpdate == true) {
				selection.visibility = selectionVisibility;
				UpdateSelectionVisibility();
			}
		}
	}

	public virtual void SetGUIHierarchyHint(GUIHierarchyHint _guiHierarchyHint) {
		if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetGUIHierarchyHint(_guiHierarchyHint);
		}

		this.guiHierarchyHint = _guiHierarchyHint;
	}
	
	public virtual void SetText2D(kText2D _text2D) {
		if(mirrorGUIHierarchyText2D != null && isMirrorGUIHierarchyText2D == false) {
			mirrorGUIHierarchyText2D.SetText2D(_text2D);
		}

		text2D = _text2D;
	}

	// Used to calculate rectangle for main text2d and it's mirror... depending on visibility
	public virtual Rect CalculateRect() {
		Rect _rect = new Rect(0, 0, 0, 0);
		if(textButton) {
			if(text2D.GetHiddenState() != TextHiddenState.Hidden) {
				_rect.width = labelSize.x;
				_rect.height = labelSize.y;
			}
			// Horizontal padding is added only for a background, a non-Common mode or a selection,
			// while vertical padding is always added. A hidden text contributes padding only.
			if(text2D.background == true || text2D.GetMode() != TextMode.Common || text2D.GetSelectedState() != TextSelectedState.None) {
				_rect.width += textButton.horizontalLayoutGroup.padding.left + textButton.horizontalLayoutGroup.padding.right;
			}
			_rect.height += textButton.horizontalLayoutGroup.padding.top + textButton.horizontalLayoutGroup.padding.bottom;

			_rect.width = Mathf.Max(_rect.width, textButton.layoutElement.minWidth);
			_rect.height = Mathf.Max(_rect.height, textButton.layoutElement.minHeight);
			
			if(link != null && link.gameObject.activeSelf == true) {
				_rect.width += link.layoutElement.preferredWidth;
			}
			
			if(flag != null && flag.gameObject.activeSelf == true) {
				_rect.width += flag.layoutElement.preferredWidth;
			}

			if(hint != null && hint.gameObject.activeSelf == true) {
				_rect.width += hint.layoutElement.preferredWidth;
			}

			_rect.x = screenPosition.x - _rect.width * 0.5f * kGlobals.skinSize;
			_rect.y = screenPosition.y - _rect.height * 0.5f * kGlobals.skinSize;
		} else {
			_rect = base.GetRect();
		}
		return _rect;
	}

	public virtual Rect GetRectForHint() {
		return GetRect(); // DISABLE HOVER MARGIN
	}
	
	/// <summary>
	/// Recalculates while the button or label is visible, reuses visibleRect while both are
	/// transparent, and always calculates when no size is stored yet. The stored rect is then
	/// scaled in place by skinSize.
	/// </summary>
	public override Rect GetRect() {
		if(textButton != null) {
			if(rect.width > 0 && rect.height > 0) {
				if(textButton.visibility > 0 || textButton.label.visibility > 0) {
					visibleRect = CalculateRect();
					rect = visibleRect;
				} else {
					rect = visibleRect;
				}
			} else {
				rect = CalculateRect();
			}
		}
		rect.width = rect.width * kGlobals.skinSize;
		rect.height = rect.height * kGlobals.skinSize;
		return rect;
	}
	
	public virtual void OnPointerEnter(PointerEventData eventData) {
		// The primary always reports pointer events to the manager, while the mirror reports them
		// only in VR mode.
		if(layoutDefault.GetVRMode() || !isMirrorGUIHierarchyText2D) {
			// If we have a manager, then register it.
			if (manager != null) manager.RegisterPointerEnter(this, eventData);
		}
	}
	
	public virtual void OnPointerExit(PointerEventData eventData) {
		if(layoutDefault.GetVRMode() || !isMirrorGUIHierarchyText2D) {
			// If we have a manager, then register it.
			if (manager != null) manager.RegisterPointerExit(this, eventData);
		}
    }

    public virtual void OnPointerEnter(object[] parameters) {
	}
	
	public virtual void OnPointerExit(object[] parameters) {
	}

	public virtual void OnButtonClick(object[] parameters) {
		// parameters[0] must be the PointerEventData and parameters[1] the button that was
		// clicked.
		PointerEventData eventData = (PointerEventData)parameters[0];
		GUIHierarchyButton guiHierarchyButton = (GUIHierarchyButton)parameters[1];
		
		// Hint clicks need a visible text, an enabled hint and a running timescale. They open
		// guiHierarchyHint if one is set; a clickCount of 2 or more counts as a double click.
		if(guiHierarchyButton == hint && text2D.visible == true && isHintEnabled == true && Time.timeScale > 0) {
			textClickStruct.text2D = text2D;
			textClickStruct.region = TextRegion.Hint;

			if(guiHierarchyHint != null) {
				guiHierarchyHint.SetActive(true);
			}
			if(eventData.clickCount < 2) {
				k.textManager.DoText2DClick(textClickStruct);
			} else {
				k.textManager.DoText2DDoubleClick(textClickStruct);
			}
		}
		
		if(guiHierarchyButton == flag && text2D.visible == true && isFlagEnabled == true) {
			textClickStruct.text2D = text2D;
			textClickStruct.region = TextRegion.Flag;
			if(eventData.clickCount < 2) {
				k.textManager.DoText2DClick(textClickStruct);
			} else {
				k.textManager.DoText2DDoubleClick(textClickStruct);
			}
		}
		
		// Link clicks have no visibility or enabled check and are always sent as single clicks.
		if(guiHierarchyButton == link) {
			textClickStruct.text2D = text2D;
			textClickStruct.region = TextRegion.Link;
			k.textManager.DoText2DClick(textClickStruct);
		}
		
		if(guiHierarchyButton == textButton) {
			// When a callback object is set, it receives the whole parameters array via
			// SendMessage, and no text manager call is made for the text region.
			if(textButtonCallbackGameObject != null) {
				textButtonCallbackGameObject.SendMessage("OnButtonClick", parameters, SendMessageOptions.DontRequireReceiver);
			} else {
				textClickStruct.text2D = text2D;
				textClickStruct.region = TextRegion.Text;
				if(eventData.clickCount < 2) {
					k.textManager.DoText2DClick(textClickStruct);
				} else {
					k.textManager.DoText2DDoubleClick(textClickStruct);
				}
			}
		}
	}
}
