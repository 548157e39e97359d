/*
 * A control bar icon that copies its active state and visibility from a ControlIconStruct each
 * frame and raises an icon click event. Visibility changes make the control bar refresh its scroll
 * rect.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using Boo.Lang;
using GUIHierarchy;

[System.Serializable]
public class GUIHierarchyControlIcon : GUIHierarchyIcon
{
	public ControlIconStruct controlIconStruct;
	protected GUIHierarchyControlBar controlBar;
	
	/**************************
	INITS
	***************************/
	public GUIHierarchyControlIcon() : base()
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
		if (this.controlIconStruct != null) {
			// Everything here is skipped while no struct is assigned, and the state is only
			// written when it differs.
			if (this.controlIconStruct.state != this.GetActiveState()) this.SetActiveState(this.controlIconStruct.state);
			if (this.visible != this.controlIconStruct.visible) {
				this.visible = this.controlIconStruct.visible;
				this.gameObject.SetActive(this.visible);
				this.controlBar.UpdateControlButtonsScrollRect(true);
			}
		}
	}
	
	public override void UpdateSprite()
	{
		base.UpdateSprite();
	}
	
	public override void SetManager()
	{
		base.SetManager();
	}
	
	public virtual void SetControlBar(GUIHierarchyControlBar _controlBar)
	{
		this.controlBar = _controlBar;	
	}
	
	/**************************
	SELF AUTO LAYOUT PUBLIC
	***************************/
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
	
	/**************************
	CALLBACKS PUBLIC
	***************************/
	public override void OnClick()
	{
		
	}
	
	public override void OnPointerClick(PointerEventData eventData)
	{
		base.OnPointerClick(eventData);
		// Base click handling runs first; the event is raised only when a struct is present and
		// its id is not empty.
		if (this.controlIconStruct != null && this.controlIconStruct.id != string.Empty) kService.events.DoControlIconClick(this.controlIconStruct);
	}
}
