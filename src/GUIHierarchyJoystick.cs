/*
 * Draws an on-screen virtual joystick (a padded background image with a stick image inside) and
 * turns pointer drags into a two-axis value sent to the camera that k.virtualJoystick supplies.
 * OnBeginDrag records the start point, and OnDrag shifts the stick's pivot by the drag distance,
 * clamps it to a circle of radius pivotMaxOffset and derives axes from it. Update runs UpdateInput
 * each frame; while no drag is active it springs the stick back, and after a drag it sends one
 * zero move/turn. The dragEvent and dragBegun flags are shared by these handlers. Update also
 * fades visibility toward the target set by SetVisible and follows the global horizontal
 * alignment.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[Serializable]
public class GUIHierarchyJoystick : GUIHierarchyGraphicFrame, IPointerEnterHandler, IPointerExitHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
{
	/// <summary>
	/// Stick deflection, kept inside the unit circle by the clamp in OnDrag: each component lies in
	/// -1..1.
	/// </summary>
	public Vector2 axes;
	public GUIHierarchyJoystickMode joystickMode;
	public TextAnchor alignment;
	public JoystickHorizontalAlign alignHorizontal;
	public float visibilityLerpSpeed;
	/// <summary>
	/// Largest distance, in normalized pivot units, that the stick pivot may move from 0.5; with
	/// the 66-px stick set below, 0.25 is about 16.5 px.
	/// </summary>
	public float pivotMaxOffset;
	public float sensitivity;
	public float elasticity;
	public GUIHierarchyElement joystickPadding;
	public GUIHierarchyImage joystickBackground;
	public GUIHierarchyImage joystickStick;
	protected GUIHierarchyLayoutDefault layoutDefault;
	protected float radius;
	/// <summary>
	/// Screen position where the current drag started; OnDrag measures every later pointer position
	/// against it.
	/// </summary>
	protected Vector2 dragSource;
	/// <summary>
	/// dragEvent is true only between OnBeginDrag and OnEndDrag, while dragBegun stays true until
	/// UpdateInput has handled the release once.
	/// </summary>
	protected bool dragBegun;
	protected bool dragEvent;
	protected kCameraControl cameraToAttach;
	protected GUIHierarchyJoystickManager joystickManager;
	/// <summary>
	/// Target for visibility; Update eases toward it instead of jumping.
	/// </summary>
	protected float desiredVisibility;
	public GUIHierarchyJoystick()
	{
		axes = Vector2.zero;
		alignment = TextAnchor.MiddleCenter;
		alignHorizontal = JoystickHorizontalAlign.Center;
		visibilityLerpSpeed = 8;
		pivotMaxOffset = 0.25f;
		sensitivity = 1;
		elasticity = 50;
	}
	public override void Awake()
	{
		base.Awake();
		// Starting from the current visibility means no fade runs until SetVisible picks a new
		// target.
		desiredVisibility = visibility;
	}
	public override void Start()
	{
		base.Start();
	}
	public virtual void UpdateAlignHorizontal()
	{
		if (!RuntimeServices.EqualityOperator(layoutGroupSettings, null))
		{
			// Reads the global setting rather than this instance's alignHorizontal field, so
			// Update can call it before storing the new value.
			JoystickHorizontalAlign align_ = k.virtualJoystick.alignHorizontal;
			if (align_ == JoystickHorizontalAlign.Left)
				layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
			else if (align_ == JoystickHorizontalAlign.Center)
				layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
			else if (align_ == JoystickHorizontalAlign.Right)
				layoutGroupSettings.childAlignment = TextAnchor.MiddleRight;
			SetHorizontalLayoutGroup(layoutGroupSettings);
		}
	}
	public override void Update()
	{
		base.Update();
		UpdateInput();
		if (k.virtualJoystick != null)
		{
			// Re-laying out only when the global value differs from the cached one keeps this to
			// one call per change.
			if (k.virtualJoystick.alignHorizontal != alignHorizontal)
			{
				UpdateAlignHorizontal();
				alignHorizontal = k.virtualJoystick.alignHorizontal;
			}
		}
		if (visibility != desiredVisibility)
			visibility = Mathf.Lerp(visibility, desiredVisibility, manager.GetAnimationDeltaTime() * visibilityLerpSpeed);
	}
	public virtual void SetVisible(bool _visible)
	{
		if (_visible)
		{
			// A concealed hierarchy is revealed before fading in; fading out only lowers the
			// target and does not conceal.
			if (isConcealed)
			{
				RevealHierarchy();
			}
			desiredVisibility = 1;
		}
		else
		{
			desiredVisibility = 0;
		}
	}
	public override bool InitializationRequirementsMet()
	{
		// Initialization is allowed only once per instance.
		return !initialized;
	}
	public override bool ReadyToInitialize()
	{
		bool readyToInitialize = InitializationAllowed();
		if (readyToInitialize)
		{
			readyToInitialize = InitializationRequirementsMet();
		}
		return readyToInitialize;
	}
	public override void Initialize()
	{
		base.Initialize();
		// The padding element is registered as an element only; the background and stick are also
		// registered as graphics below.
		AddHierarchyElement(joystickPadding);
		AddHierarchyElement(joystickBackground);
		AddHierarchyElement(joystickStick);
		AddHierarchyGraphic(joystickBackground);
		AddHierarchyGraphic(joystickStick);
	}
	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();
		// The 136 here matches the 96-px background plus 20 px of padding above and below.
		CreateRectTransformData(TextAnchor.LowerCenter, new Vector2(0, 136));
		layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		// This child alignment is replaced by UpdateAlignHorizontal at the end when the global
		// alignment is Left, Center or Right.
		layoutGroupSettings.childAlignment = alignment;
		layoutGroupSettings.childAlignmentMirror = true;
		SetHorizontalLayoutGroup(layoutGroupSettings);
		contentSizeFitter = (ContentSizeFitter)gameObject.AddComponent(typeof(ContentSizeFitter));
		contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
		contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
		// Children already assigned are reused, but their layout settings are always replaced
		// below.
		if (joystickPadding == null)
			joystickPadding = manager.CreateGUIHierarchyElement("joystickPadding", transform);
		joystickPadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		joystickPadding.layoutGroupSettings.padding = new RectOffset(20, 20, 20, 20);
		joystickPadding.layoutGroupSettings.paddingMirror = true;
		joystickPadding.SetHorizontalLayoutGroup(joystickPadding.layoutGroupSettings);
		joystickPadding.contentSizeFitter = (ContentSizeFitter)joystickPadding.gameObject.AddComponent(typeof(ContentSizeFitter));
		joystickPadding.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
		joystickPadding.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
		if (joystickBackground == null)
			joystickBackground = manager.CreateGUIHierarchyImage("joystickBackground", joystickPadding.transform, "Virtual Joystick Background");
		joystickBackground.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		joystickBackground.layoutElementSettings.preferredWidth = 96;
		joystickBackground.layoutElementSettings.preferredHeight = 96;
		joystickBackground.SetLayoutElement(joystickBackground.layoutElementSettings);
		if (joystickStick == null)
			joystickStick = manager.CreateGUIHierarchyImage("joystickStick", joystickBackground.transform, "Virtual Joystick Stick");
		joystickStick.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		joystickStick.layoutElementSettings.minWidth = 66;
		joystickStick.layoutElementSettings.minHeight = 66;
		joystickStick.SetLayoutElement(joystickStick.layoutElementSettings);
		joystickStick.contentSizeFitter = (ContentSizeFitter)joystickStick.gameObject.AddComponent(typeof(ContentSizeFitter));
		// MinSize keeps the stick at its 66-px minimum, smaller than the 96-px background it sits
		// in.
		joystickStick.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.MinSize;
		joystickStick.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.MinSize;
		UpdateAlignHorizontal();
	}
	public override void SetManager(GUIHierarchyManager _manager)
	{
		manager = _manager;
		SetManager();
	}
	public virtual void SetJoystickManager(GUIHierarchyJoystickManager _joystickManager)
	{
		joystickManager = _joystickManager;
	}
	public override void SetManager()
	{
		base.SetManager();
	}
	public virtual void SetLayoutDefault(GUIHierarchyLayoutDefault _layoutDefault)
	{
		layoutDefault = _layoutDefault;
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
	public virtual void OnBeginDrag(PointerEventData eventData)
	{
		if (layoutDefault != null)
			layoutDefault.RegisterPointerBeginDrag(this, eventData);
		dragEvent = true;
		dragBegun = true;
		// Later OnDrag calls measure every offset from this point, not from the previous event.
		dragSource = eventData.position;
	}
	public virtual void OnEndDrag(PointerEventData eventData)
	{
		if (layoutDefault != null)
			layoutDefault.RegisterPointerEndDrag(this, eventData);
		// Only dragEvent is cleared; dragBegun stays set so UpdateInput can send the release on
		// its next pass.
		dragEvent = false;
	}
	public virtual void OnDrag(PointerEventData eventData)
	{
		if (!RuntimeServices.EqualityOperator(eventData, null))
		{
			if (dragEvent)
			{
				if (joystickStick != null)
				{
					Vector2 pivot = joystickStick.rectTransform.pivot;
					// Both components are divided by the background width, so the scale is equal
					// on both axes. Example: width 96, sensitivity 1, pointer 48 px right of the
					// start gives pivot.x = 0.5 - 0.5 = 0, shifting the stick to the right.
					pivot.x = 0.5f + ((dragSource.x - eventData.position.x) / joystickBackground.rectTransform.rect.width * sensitivity);
					pivot.y = 0.5f + ((dragSource.y - eventData.position.y) / joystickBackground.rectTransform.rect.width * sensitivity);
					joystickStick.rectTransform.pivot = pivot;
					Vector3 dragToBackground = Vector3.zero;
					dragToBackground.x = Mathf.Abs(joystickStick.rectTransform.pivot.x - 0.5f);
					dragToBackground.y = Mathf.Abs(joystickStick.rectTransform.pivot.y - 0.5f);
					dragToBackground.z = Mathf.Sqrt(Mathf.Pow(dragToBackground.x, 2) + Mathf.Pow(dragToBackground.y, 2));
					// Radius is the stick's distance from centre in pivot units; the assignment
					// inside the test also keeps it in the field.
					if ((radius = dragToBackground.z) > pivotMaxOffset)
					{
						pivot = joystickStick.rectTransform.pivot;
						// Scales the offset back onto the circle. Continuing the example, radius
						// 0.5 gives factor 0.5, so pivot.x becomes 0.25.
						pivot.x = (pivot.x - 0.5f) * (pivotMaxOffset / radius) + 0.5f;
						pivot.y = (pivot.y - 0.5f) * (pivotMaxOffset / radius) + 0.5f;
						joystickStick.rectTransform.pivot = pivot;
					}
					// Negating turns the pivot offset into the drag direction: pivot.x 0.25 gives
					// (0.25 - 0.5) / 0.25 * -1 = 1, so axes = (1, 0).
					axes = (((joystickStick.rectTransform.pivot - new Vector2(0.5f, 0.5f)) / pivotMaxOffset) * -1);
					cameraToAttach = k.virtualJoystick.GetCameraToAttach();
					if (cameraToAttach != null)
					{
						GUIHierarchyJoystickMode mode = joystickMode;
						// Mixed passes the two components separately; Look and Move pass the whole
						// vector in one slot and zero in the other.
						if (mode == GUIHierarchyJoystickMode.Mixed)
							kService.events.DoJoystickMoveTurn(cameraToAttach.gameObject, axes.y, axes.x);
						else if (mode == GUIHierarchyJoystickMode.Look)
							kService.events.DoJoystickMoveTurn(cameraToAttach.gameObject, Vector2.zero, axes);
						else if (mode == GUIHierarchyJoystickMode.Move)
							kService.events.DoJoystickMoveTurn(cameraToAttach.gameObject, axes, Vector2.zero);
					}
				}
			}
		}
	}
	public virtual void OnPointerEnter(PointerEventData eventData)
	{
		if (joystickManager != null)
			joystickManager.RegisterPointerEnter(this, eventData);
	}
	public virtual void OnPointerExit(PointerEventData eventData)
	{
		// Exit is not reported during a drag, so leaving the stick area while dragging keeps the
		// joystick engaged; UpdateInput reports the release instead.
		if (!dragEvent)
		{
			if (joystickManager != null)
				joystickManager.RegisterPointerExit(this, eventData);
		}
	}
	public virtual void UpdateInput()
	{
		if (!dragEvent)
		{
			if (joystickStick != null)
			{
				Vector2 pivot = joystickStick.rectTransform.pivot;
				// Mathf.Lerp clamps its factor to 1, so with elasticity 50 any frame longer than
				// 0.02 s snaps the pivot straight to centre.
				pivot.x = Mathf.Lerp(pivot.x, 0.5f, Time.deltaTime * elasticity);
				pivot.y = Mathf.Lerp(pivot.y, 0.5f, Time.deltaTime * elasticity);
				joystickStick.rectTransform.pivot = pivot;
			}
			// Runs once after a drag ends, because dragBegun is cleared below.
			if (dragBegun)
			{
				// A null event stands for the release, since no pointer event accompanies it.
				joystickManager.RegisterPointerExit(this, null);
				if (cameraToAttach != null)
					kService.events.DoJoystickMoveTurn(cameraToAttach.gameObject, Vector2.zero, Vector2.zero);
				dragBegun = false;
			}
		}
	}
}
