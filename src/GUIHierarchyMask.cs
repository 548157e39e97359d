/*
 * Makes a hierarchy element act as a Unity UI mask. On hierarchy initialization it finds or adds a
 * Mask and an Image on its own GameObject, then hides the mask graphic so the Image clips children
 * without being drawn. Most other overrides defer to the base element.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GUIHierarchyMask : GUIHierarchyElement
{
	public UnityEngine.UI.Image image;
	public UnityEngine.UI.Mask mask;

	public GUIHierarchyMask()
	{
	}

	public override void Awake()
	{
		base.Awake();
	}

	public override void Start()
	{
		base.Start();
	}

	public override void Update()
	{
		base.Update();
	}

	public override bool InitializationRequirementsMet()
	{
		// Requirements hold only until the element has been initialized once.
		return !(initialized);
	}

	public override bool ReadyToInitialize()
	{
		// Both checks must pass, and the requirement check runs only when initialization is
		// allowed.
		bool result = InitializationAllowed();
		if (result)
		{
			result = InitializationRequirementsMet();
		}

		return result;
	}

	public override void Initialize()
	{
		base.Initialize();
	}

	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();
		// An assigned or already attached Mask is reused before a new one is added, so the object
		// never ends up with a second Mask from this path.
		if (mask == null)
		{
			mask = gameObject.GetComponent(typeof(UnityEngine.UI.Mask)) as UnityEngine.UI.Mask;
			if (mask == null) mask = gameObject.AddComponent(typeof(UnityEngine.UI.Mask)) as UnityEngine.UI.Mask;
		}

		// This is applied on every call, even to a reused Mask.
		mask.showMaskGraphic = false;
		if (image == null)
		{
			image = gameObject.GetComponent(typeof(UnityEngine.UI.Image)) as UnityEngine.UI.Image;
			if (image == null) image = gameObject.AddComponent(typeof(UnityEngine.UI.Image)) as UnityEngine.UI.Image;
		}
	}

	public override void UpdateSprite()
	{
		base.UpdateSprite();
	}

	public override void SetManager(GUIHierarchyManager _manager)
	{
		// The manager is stored before the parameterless overload runs, so the base setup sees the
		// new manager.
		manager = _manager;
		SetManager();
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
	}

	public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
	{
		base.ForceUpdateAutoLayout(changeType);
	}

	public override void UpdateLayoutOrientation()
	{
		base.UpdateLayoutOrientation();
	}
}
