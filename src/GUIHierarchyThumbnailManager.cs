/*
 * Creates one thumbnail per control button and places each under `layoutDefault.controlBar`.
 * Initialization waits until `k.controlButtons` exists and reports itself initialized.
 * `Initialize` then starts from an empty array and adds a thumbnail for each entry of
 * `kControlButtons.buttons`. Each new thumbnail gets this manager's `manager`, virtual screen and
 * layout, so `SetManager`, `SetLayoutDefault` and `SetVirtualScreen` must be called first.
 */
using System;
using UnityEngine;

using Boo.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class GUIHierarchyThumbnailManager : GUIHierarchyElement {

	public GUIHierarchyThumbnail[] thumbnails;
	protected GUIHierarchyLayoutDefault layoutDefault;
	protected GUIHierarchyVirtualScreen virtualScreen;
	
	public GUIHierarchyThumbnailManager() {
		thumbnails = new GUIHierarchyThumbnail[0];
	}
	
	public override void Awake() {
		base.Awake();
	}
	
	public override void Start() {
		base.Start();
	}
	
	public override void Update() {
		base.Update();
	}
	
	public override bool InitializationRequirementsMet() {
		bool allow = (!initialized);
		
		// The null check runs first, so `IsInitialized` is never called on a missing object.
		if (allow) allow = k.controlButtons != null;
		if (allow) allow = k.controlButtons.IsInitialized();
		
		return allow;
	}
	
	public override bool ReadyToInitialize() {
		bool allow = this.InitializationAllowed();
		
		if (allow) {
			allow = this.InitializationRequirementsMet();
		}
		
		return allow;
	}
	
	public override void Initialize() {
		base.Initialize();
		
		// Rebuilding from an empty array means a second run does not keep the old entries.
		thumbnails = new GUIHierarchyThumbnail[0];
		
		int i = 0;
		for (i = 0; i < kControlButtons.buttons.Length; i++) AddThumbnail(kControlButtons.buttons[i]);
	}
	
	public override void InitializeHierarchy() {
		base.InitializeHierarchy();
	}
	
	public virtual void AddThumbnail(ControlButtonStruct controlButtonStruct) {
		// In `kGlobals.vrHeadsetMode`, no thumbnail is created and the sibling order is left
		// alone.
		if (!kGlobals.vrHeadsetMode) {
			thumbnails = (GUIHierarchyThumbnail[])RuntimeServices.AddArrays(typeof(GUIHierarchyThumbnail), thumbnails, new GUIHierarchyThumbnail[] { CreateThumbnail (controlButtonStruct) });
			
			// After each append, `contentLeft` and `contentRight` take sibling indices `Length`
			// and `Length`+1; after the third thumbnail, for example, they get 3 and 4.
			layoutDefault.controlBar.contentLeft.SetSiblingIndex(thumbnails.Length+0);
			layoutDefault.controlBar.contentRight.SetSiblingIndex(thumbnails.Length+1);
		}
	}

	public virtual GUIHierarchyThumbnail CreateThumbnail(ControlButtonStruct controlButtonStruct) {
		// Without a manager, no element is created and null is returned.
		if (manager) {
			// The new UI object is named "thumbnail_" plus the button id, sits under the control
			// bar, and gets a `GUIHierarchyThumbnail` component added to it.
			GUIHierarchyThumbnail thumbnail = (GUIHierarchyThumbnail) manager.CreateUIElement("thumbnail_" + controlButtonStruct.id, layoutDefault.controlBar.transform, null).gameObject.AddComponent(typeof(GUIHierarchyThumbnail));
			
			thumbnail.SetManager(this.manager);
			thumbnail.SetThumbnailManager(this);
			thumbnail.SetVirtualScreen(this.virtualScreen);
			thumbnail.SetLayoutDefault(this.layoutDefault);
			
			// The button data is assigned after all the references are set; the thumbnail's
			// `Update` then uses it to find its sprite and its control button.
			thumbnail.controlButtonStruct = controlButtonStruct;

			return thumbnail;
		} else return null;
	}
	
	public override void SetManager(GUIHierarchyManager _manager) {
		this.manager = _manager;
		this.SetManager();
	}
	
	public override void SetManager() {
		base.SetManager();
	}

	public virtual void SetLayoutDefault(GUIHierarchyLayoutDefault _layoutDefault) {
		this.layoutDefault = _layoutDefault;
	}
	
	public virtual void SetVirtualScreen(GUIHierarchyVirtualScreen _virtualScreen) {
		this.virtualScreen = _virtualScreen;
	}
	
	public override void SetupAutoLayout() {
		base.SetupAutoLayout();
	}
	
	public override void UpdateAutoLayout() {
		base.UpdateAutoLayout();
	}
	
	public override void LateUpdateAutoLayout() {
		base.LateUpdateAutoLayout();
	}
	
	public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType) {
		base.ForceUpdateAutoLayout(changeType);
	}
	
	public override void UpdateLayoutOrientation() {
		base.UpdateLayoutOrientation();
	}
	
	public virtual void RegisterPointerEnter(GUIHierarchyElement hierarchyElement, UnityEngine.EventSystems.PointerEventData eventData) {
		// The manager reports itself to the layout, not the element passed in.
		layoutDefault.RegisterPointerEnter(this, eventData);
	}
	
	public virtual void RegisterPointerExit(GUIHierarchyElement hierarchyElement, UnityEngine.EventSystems.PointerEventData eventData) {
		layoutDefault.RegisterPointerExit(this, eventData);
	}
	
}
