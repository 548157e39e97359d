using System;
using UnityEngine;

[System.Serializable]
public class GUIHierarchyWindowQuizButton : GUIHierarchyButton, UnityEngine.EventSystems.IPointerEnterHandler, UnityEngine.EventSystems.IPointerExitHandler, UnityEngine.EventSystems.IPointerClickHandler
{
	public GUIHierarchyElement buttonWrapper;
	public GUIHierarchyElement buttonContentWrapper;
	
	public GUIHierarchyLabel iconLabel;
	
	public GUIHierarchyImage separator;
	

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
	
	/// <summary>
	/// Checks all initialization requirements for this Hierarchy Element.
	/// </summary>
	/// <returns><c>true</c>, if requirements are met, <c>false</c> otherwise.</returns>
	public override bool InitializationRequirementsMet()
	{
		// Once initialized, the requirements read as unmet, so a second initialization is refused.
		if(initialized) return false;
		return true;
	}
	
	public override bool ReadyToInitialize()
	{
		var initializationAllowed = InitializationAllowed();
		// The requirement check runs only when the base allows initialization, so both must hold.
		if(initializationAllowed) initializationAllowed = InitializationRequirementsMet();
		return initializationAllowed;
	}
	
	/// <summary>
	/// Initialize this class using the parameters specified.
	/// </summary>
	public override void Initialize()
	{
		
		base.Initialize();
		
		
		
		// buttonContentWrapper is not registered here; only the wrapper, icon label and separator
		// join the hierarchy.
		AddHierarchyElement(buttonWrapper);
		AddHierarchyElement(iconLabel);
		AddHierarchyElement(separator);
		
		// The icon label and separator are registered both as elements and as graphics.
		AddHierarchyGraphic(iconLabel);
		AddHierarchyGraphic(separator);
		
		
	}
	
	/// <summary>
	/// Initializes the elements in the hierarchy.
	/// </summary>
	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();
	}
	
	/// <summary>
	/// Updates the Sprite of the Selectable and Image elements.
	/// </summary>
	public override void UpdateSprite()
	{
		base.UpdateSprite();
	}
	
	/// <summary>
	/// Sets the manager for this element.
	/// </summary>
	public override void SetManager ()
	{
		base.SetManager();
	}

	/// <summary>
	/// Sets up the automatic layout.
	/// </summary>
	public override void SetupAutoLayout()
	{
		base.SetupAutoLayout();
	}
	
	/// <summary>
	/// Performs operations before updating the automatic layout.
	/// </summary>
	public override void BeforeUpdateAutoLayout()
	{
	}
	
	
	
	/// <summary>
	/// Updates the automatic layout.
	/// </summary>
	public override void UpdateAutoLayout()
	{		
		// BeforeUpdateAutoLayout runs before the base layout pass so a subclass can prepare state
		// first; here it does nothing.
		BeforeUpdateAutoLayout();
		
		base.UpdateAutoLayout();
		
		
	}
	
	
	/// <summary>
	/// Forces the layout to update.
	/// </summary>
	public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
	{
		base.ForceUpdateAutoLayout(changeType);
	}
	
	
	/// <summary>
	/// Updates the layout RTL / LTR orientation based on the current languageMirrorType.
	/// </summary>
	public override void UpdateLayoutOrientation()
	{
		base.UpdateLayoutOrientation();
	}
	
	/// <summary>
	/// Overridden as empty, so a click on this button triggers no action of its own here.
	/// </summary>
	public override void OnClick()
	{
	}
	
	public override void OnPointerClick (UnityEngine.EventSystems.PointerEventData eventData) {
		base.OnPointerClick(eventData);
	}
	
	public override void OnPointerEnter (UnityEngine.EventSystems.PointerEventData eventData) {
		base.OnPointerEnter(eventData);
	}
	
	public override void OnPointerExit (UnityEngine.EventSystems.PointerEventData eventData) {
		base.OnPointerExit(eventData);
	}
	
	
}
