/*
 * A clickable hierarchy element that adds an icon, icon padding, an icon border and a label to the
 * image element it extends, and relays pointer events to other GameObjects. Each pointer interface
 * method updates hover state where relevant and then calls SendMessage on every object registered
 * through the matching Set...CallbackObject method. The message carries an object array of the
 * event data, this button and a null slot. Clicks and presses are also reported to the manager.
 * The Pass... methods accept that same array, so one button can receive another button's events.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using UnityEngine.EventSystems;

[Serializable]
public class GUIHierarchyButton : GUIHierarchyImage, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{

	public Button button;
	public GUIHierarchyImage icon;
	public GUIHierarchyElement iconPadding;
	public GUIHierarchyElement iconVisualBorder;
	public GUIHierarchyLabel label;

	/// <summary>
	/// When true, a left click plays the manager's buttonClick clip on the label, but only if both
	/// the clip and the label exist.
	/// </summary>
	public bool clickAnimation = false;

	/// <summary>
	/// Receivers for each pointer event start empty and only grow, one per Set...CallbackObject
	/// call. A GameObject registered twice is messaged twice per event.
	/// </summary>
	protected GameObject[] clickCallbackObjects;
	protected GameObject[] pointerEnterCallbackObjects;
	protected GameObject[] pointerExitCallbackObjects;
	protected GameObject[] pointerDownCallbackObjects;
	protected GameObject[] pointerUpCallbackObjects;

	public GUIHierarchyButton() : 
		base()
	{
		// Empty arrays let the event loops run with no receivers and no null check.
		clickCallbackObjects = (new GameObject[]{});
		pointerEnterCallbackObjects = (new GameObject[]{});
		pointerExitCallbackObjects = (new GameObject[]{});
		pointerDownCallbackObjects = (new GameObject[]{});
		pointerUpCallbackObjects = (new GameObject[]{});
	}

	public override void  Awake()
	{
		base.Awake();
	}

	public override void  Start()
	{
		base.Start();
	}

	public override void  Update()
	{
		base.Update();
		// Copies this button's active and hover state onto the icon every frame, so the icon
		// follows the button without pointer handling of its own.
		if (icon) {
			icon.SetActiveState(activeState);
			icon.SetHoverState(hoverState);
		}
	}

	public override bool  InitializationRequirementsMet()
	{
		// True only while initialized is false.
		return (!initialized);
	}

	public override bool  ReadyToInitialize()
	{
		// Permission is checked first, and the one-time requirement only if permission holds; both
		// must be true.
		var result = InitializationAllowed();
		if (result) {
			result = InitializationRequirementsMet();
		}
		return result;
	}

	public override void  Initialize()
	{
		base.Initialize();
		// Registers the child parts with the base hierarchy; only the icon and the label are also
		// added as graphics.
		AddHierarchyElement(icon);
		AddHierarchyElement(iconPadding);
		AddHierarchyElement(iconVisualBorder);
		AddHierarchyElement(label);
		AddHierarchyGraphic(icon);
		AddHierarchyGraphic(label);
	}

	public override void  InitializeHierarchy()
	{
		base.InitializeHierarchy();
	}

	public override void  UpdateSprite()
	{
		base.UpdateSprite();
	}

	public override void  SetManager()
	{
		base.SetManager();
	}

	public override void  SetupAutoLayout()
	{
		base.SetupAutoLayout();
		if (this.button != null) {
		}
	}

	public virtual void  BeforeUpdateAutoLayout()
	{
	}

	public override void  UpdateAutoLayout()
	{
		// The hook runs before the base layout pass, so a subclass can adjust values that pass
		// will use.
		BeforeUpdateAutoLayout();
		base.UpdateAutoLayout();
	}

	public override void  ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
	{
		base.ForceUpdateAutoLayout(changeType);
	}

	public override void  UpdateLayoutOrientation()
	{
		base.UpdateLayoutOrientation();
	}

	public virtual void  OnClick()
	{
	}

	public virtual void  OnPointerEnter()
	{
		this.SetHoverState(true);
	}

	public virtual void  OnPointerExit()
	{
		this.SetHoverState(false);
	}

	/// <summary>
	/// Concat builds a new array on every call, so the previous array is replaced rather than
	/// modified and registering costs time linear in the receiver count.
	/// </summary>
	public virtual void  SetClickCallbackObject(GameObject _callbackObject)
	{
		clickCallbackObjects = clickCallbackObjects.Concat(new []{_callbackObject}).ToArray();
	}

	public virtual void  SetPointerEnterCallbackObject(GameObject _callbackObject)
	{
		pointerEnterCallbackObjects = pointerEnterCallbackObjects.Concat(new []{_callbackObject}).ToArray();
	}

	public virtual void  SetPointerExitCallbackObject(GameObject _callbackObject)
	{
		pointerExitCallbackObjects = pointerExitCallbackObjects.Concat(new []{_callbackObject}).ToArray();
	}

	public virtual void  SetPointerDownCallbackObject(GameObject _callbackObject)
	{
		pointerDownCallbackObjects = pointerDownCallbackObjects.Concat(new []{_callbackObject}).ToArray();
	}

	public virtual void  SetPointerUpCallbackObject(GameObject _callbackObject)
	{
		pointerUpCallbackObjects = pointerUpCallbackObjects.Concat(new []{_callbackObject}).ToArray();
	}

	/// <summary>
	/// Empty in this class, so it has an effect only where a subclass overrides it.
	/// </summary>
	public virtual void  SetCallbackFunction(string functionName, object[] @params, GameObject target)
	{
	}

	
	public virtual object[] GetClickCallbackParameters(PointerEventData eventData)
	{
		// The third slot is null and an override can fill it. OnPointerClick calls this once per
		// receiver, so each receiver gets its own array.
		return new object[] {eventData, this, null};
	}

	public override float GetWidth()
	{
		// Width is the icon's preferred width plus the left and right padding of the border, the
		// icon padding and this element; the label adds nothing. For example, icon 32, border 2+2,
		// icon padding 4+4 and own 8+8 give 60. Missing parts are skipped, except this element's
		// own layout group.
		float width = 0;
		if ((icon != null)) {
			width+=icon.layoutElement.preferredWidth;
		}
		if (iconVisualBorder != null) {
			width+=iconVisualBorder.GetHorizontalLayoutGroup().padding.left;
			width+=iconVisualBorder.GetHorizontalLayoutGroup().padding.right;
		}
		if (iconPadding != null) {
			width+=iconPadding.GetHorizontalLayoutGroup().padding.left;
			width+=iconPadding.GetHorizontalLayoutGroup().padding.right;
		}
		width+=this.GetHorizontalLayoutGroup().padding.left;
		width+=this.GetHorizontalLayoutGroup().padding.right;
		return width;
	}

	public override float GetHeight()
	{
		// Same sum taken vertically, using the top and bottom padding read from each part's
		// horizontal layout group.
		float height = 0;
		if ((icon != null)) {
			height+=icon.layoutElement.preferredHeight;
		}
		if (iconVisualBorder != null) {
			height+=iconVisualBorder.GetHorizontalLayoutGroup().padding.top;
			height+=iconVisualBorder.GetHorizontalLayoutGroup().padding.bottom;
		}
		if (iconPadding != null) {
			height+=iconPadding.GetHorizontalLayoutGroup().padding.top;
			height+=iconPadding.GetHorizontalLayoutGroup().padding.bottom;
		}
		height+=this.GetHorizontalLayoutGroup().padding.top;
		height+=this.GetHorizontalLayoutGroup().padding.bottom;
		return height;
	}

	public virtual void  OnPointerClick(PointerEventData eventData)
	{
		if ((eventData != null))
		{
			// Buttons other than the left one are logged, then go on to the checks below.
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				UnityEngine.Debug.Log((((((gameObject.name + " OnClick - ") + eventData.button) + " eventData.pointerId:") + eventData.pointerId)));
			}
			// Unity gives the left mouse button pointerId -1 and touches ids from 0 up, so right
			// and middle clicks (-2, -3) skip the callbacks and the animation. They are still
			// reported to the manager.
			if ((eventData.pointerId >= (-1)))
			{
				for (var i = 0; (i < clickCallbackObjects.Length); i++)
				{
					clickCallbackObjects[i].SendMessage("OnButtonClick", (GetClickCallbackParameters(eventData)), SendMessageOptions.DontRequireReceiver);
				}
				if ((clickAnimation && (manager.assetDatabase.animationClips.buttonClick != null)) && (label != null)) {
					label.PlayAnimationClip(manager.assetDatabase.animationClips.buttonClick);
				}
			}
		}
		// Runs even when eventData is null, so the manager is told of every click call.
		if (manager != null)
		{
			manager.RegisterPointerClick(this, eventData);
		}
	}

	public virtual void  OnPointerDown(PointerEventData eventData)
	{
		// The manager is told of the press before any receiver is messaged.
		manager.RegisterPointerDown(this, eventData);
		for (var i = 0; (i < pointerDownCallbackObjects.Length); i++)
		{
			pointerDownCallbackObjects[i].SendMessage("PassOnPointerDown", (new object[]{eventData, this, null}), SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void  OnPointerUp(PointerEventData eventData)
	{
		// Releases go only to receivers; the manager is not called here.
		for (var i = 0; (i < pointerUpCallbackObjects.Length); i++)
		{
			pointerUpCallbackObjects[i].SendMessage("PassOnPointerUp", (new object[]{eventData, this, null}), SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void  OnPointerEnter(PointerEventData eventData)
	{
		if (((eventData != null) && (eventData.button != PointerEventData.InputButton.Left)))
		{
		}
		// Hover is set before receivers are messaged, whatever button the event carries.
		this.SetHoverState(true);
		for (var i = 0; (i < pointerEnterCallbackObjects.Length); i++)
		{
			pointerEnterCallbackObjects[i].SendMessage("PassOnPointerEnter", (new object[]{eventData, this, null}), SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void  OnPointerExit(PointerEventData eventData)
	{
		if (((eventData != null) && (eventData.button != PointerEventData.InputButton.Left)))
		{
		}
		this.SetHoverState(false);
		for (var i = 0; (i < pointerExitCallbackObjects.Length); i++)
		{
			pointerExitCallbackObjects[i].SendMessage("PassOnPointerExit", (new object[]{eventData, this, null}), SendMessageOptions.DontRequireReceiver);
		}
	}


	/// <summary>
	/// Takes the array sent by a button's OnPointerDown, with the event data at index 0 and the
	/// sending button at index 1. The comparison tells whether the event came from this same
	/// button. An array of another shape fails the casts.
	/// </summary>
	public virtual void  PassOnPointerDown(object[] @params)
	{
		var eventData = ((PointerEventData)(@params[0]));
		var guiHierarchyButton = ((GUIHierarchyButton)(@params[1]));
		if (guiHierarchyButton != this)
		{
		}
	}

	public virtual void  PassOnPointerUp(object[] @params)
	{
		var eventData = ((PointerEventData)(@params[0]));
		var guiHierarchyButton = ((GUIHierarchyButton)(@params[1]));
		if (guiHierarchyButton != this)
		{
		}
	}

	public virtual void  PassOnPointerEnter(object[] @params)
	{
		var eventData = ((PointerEventData)(@params[0]));
		var guiHierarchyButton = ((GUIHierarchyButton)(@params[1]));
		if (guiHierarchyButton != this)
		{
		}
	}

	public virtual void  PassOnPointerExit(object[] @params)
	{
		var eventData = ((PointerEventData)(@params[0]));
		var guiHierarchyButton = ((GUIHierarchyButton)(@params[1]));
		if (guiHierarchyButton != this)
		{
		}
	}

}
