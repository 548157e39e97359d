/*
 * Owns the virtual joysticks and keeps their visibility in step with k.virtualJoystick.enabled
 * outside VR headset mode. With desktopPlatform true, which both the constructor and Awake set,
 * InitializeHierarchy builds one centred mixed joystick; otherwise it builds a left move joystick
 * and a right look joystick. Every joystick it creates points back to this manager, which forwards
 * pointer enter and exit to the layout default. SetManager, SetVirtualScreen and SetLayoutDefault
 * must run before InitializeHierarchy, because CreateJoystick uses all three.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

[Serializable]
public class GUIHierarchyJoystickManager : GUIHierarchyElement
{
	/// <summary>
	/// Last visibility pushed to the joysticks; Update compares it with the global enabled flag to
	/// detect changes.
	/// </summary>
	public bool visible;
	public GUIHierarchyJoystick joystickMixed;
	public GUIHierarchyJoystick joystickMove;
	public GUIHierarchyJoystick joystickLook;
	protected GUIHierarchyLayoutDefault layoutDefault;
	protected GUIHierarchyVirtualScreen virtualScreen;
	protected bool desktopPlatform;
	public GUIHierarchyJoystickManager()
	{
		desktopPlatform = true;
	}
	public override void Awake()
	{
		base.Awake();
		desktopPlatform = true;
	}
	public override void Start()
	{
		base.Start();
	}
	public override void Update()
	{
		base.Update();
		if (!kGlobals.vrHeadsetMode)
		{
			if (k.virtualJoystick != null)
			{
				// SetVisible runs only when the enabled flag differs from the stored value, so the
				// joysticks are not told again every frame.
				if (k.virtualJoystick.enabled != visible)
					SetVisible(k.virtualJoystick.enabled);
			}
		}
	}
	public virtual void SetVisible(bool _visible)
	{
		visible = _visible;
		if (joystickMixed != null)
			joystickMixed.SetVisible(_visible);
		if (joystickMove != null)
			joystickMove.SetVisible(_visible);
		if (joystickLook != null)
			joystickLook.SetVisible(_visible);
	}
	public override bool InitializationRequirementsMet()
	{
		// Initialization is allowed only once.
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
	}
	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();
		if (desktopPlatform)
			joystickMixed = CreateJoystick(GUIHierarchyJoystickMode.Mixed, TextAnchor.MiddleCenter);
		else
		{
			joystickMove = CreateJoystick(GUIHierarchyJoystickMode.Move, TextAnchor.MiddleLeft);
			joystickLook = CreateJoystick(GUIHierarchyJoystickMode.Look, TextAnchor.MiddleRight);
		}
	}
	public virtual GUIHierarchyJoystick CreateJoystick(GUIHierarchyJoystickMode joystickMode, TextAnchor alignment)
	{
		// Uses Unity's object-to-bool test; without a manager no joystick is created and null is
		// returned.
		if (manager)
		{
			// The element name carries the mode, for example "joystick_Mixed".
			RectTransform joystickTransform = manager.CreateUIElement("joystick_" + joystickMode.ToString(), virtualScreen.transform, (GameObject)null);
			GUIHierarchyJoystick joystick = (GUIHierarchyJoystick)joystickTransform.gameObject.AddComponent(typeof(GUIHierarchyJoystick));
			joystick.SetManager(manager);
			joystick.SetJoystickManager(this);
			joystick.SetVirtualScreen(virtualScreen);
			joystick.SetLayoutDefault(layoutDefault);
			joystick.joystickMode = joystickMode;
			joystick.alignment = alignment;
			// New joysticks start fully transparent and concealed, so a later SetVisible(true)
			// reveals them and fades them in.
			joystick.visibility = 0;
			joystick.ConcealHierarchy();
			// Adds the joystick's GameObject to the event receivers.
			k.events.AddToReceivers(joystick.gameObject, MessageSendingMethod.Send, false);
			return joystick;
		}
		else
		{
			return null;
		}
	}
	public override void SetManager(GUIHierarchyManager _manager)
	{
		manager = _manager;
		SetManager();
	}
	public override void SetManager()
	{
		base.SetManager();
	}
	public virtual void SetLayoutDefault(GUIHierarchyLayoutDefault _layoutDefault)
	{
		layoutDefault = _layoutDefault;
	}
	public virtual void SetVirtualScreen(GUIHierarchyVirtualScreen _virtualScreen)
	{
		virtualScreen = _virtualScreen;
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
	public virtual void RegisterPointerEnter(GUIHierarchyElement hierarchyElement, PointerEventData eventData)
	{
		if (visible)
			layoutDefault.RegisterPointerEnter(this, eventData);
	}
	public virtual void RegisterPointerExit(GUIHierarchyElement hierarchyElement, PointerEventData eventData)
	{
		// Exit is forwarded whether or not the joysticks are visible.
		layoutDefault.RegisterPointerExit(this, eventData);
	}
}
