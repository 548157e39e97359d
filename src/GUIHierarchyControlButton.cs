/*
 * A control bar button that mirrors a ControlButtonStruct each frame (active state, visibility and
 * expanded flag). It lays out its icon and label with padding adjusted for the icon's visual
 * border, and raises a control button click event when pressed. It also manages a hover thumbnail
 * through a timer: pointer enter schedules a show time, UpdateThumbnail shows it once that time
 * has passed, and a left mouse press, a click or pointer exit cancels or hides it. Visibility
 * changes are reported to the control bar so its scroll rect can refresh.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using GUIHierarchy;

[System.Serializable]
public class GUIHierarchyControlButton : GUIHierarchyButton, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
	public ControlButtonStruct controlButtonStruct;
	public GUIHierarchyThumbnail thumbnail;
	public bool visible;
	public GUIHierarchyButton expandButton;
	
	protected GUIHierarchyControlBar controlBar;
		
	/// <summary>
	/// Minimum layout width: 110 by default, and -1 for stretched buttons, set in
	/// InitializeHierarchy.
	/// </summary>
	protected float MIN_WIDTH;
	/// <summary>
	/// 0 means no thumbnail is pending; otherwise it holds the Time.time after which
	/// UpdateThumbnail shows it.
	/// </summary>
	protected float thumbnailShowTime;
	
	/**************************
	INITS
	***************************/
	public GUIHierarchyControlButton() : base()
	{
		this.visible = true;
		this.MIN_WIDTH = 110;	
	}
	
	public override void Awake()
	{
		base.Awake();
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();
		if (this.controlButtonStruct.type==ControlButtonType.ButtonStretched) this.MIN_WIDTH = -1;
	}
	
	public override void Update()
	{
		base.Update();
		if (this.controlButtonStruct!=null) this.SetActiveState(this.controlButtonStruct.state);
		// Acts only on a change: it toggles the object and tells the control bar to refresh its
		// scroll rect for the new set of visible buttons.
		if (this.visible != this.controlButtonStruct.visible) {
			this.visible = this.controlButtonStruct.visible;
			this.gameObject.SetActive(this.visible);
			this.controlBar.UpdateControlButtonsScrollRect(true);
		}
		// Expandable buttons keep their expand button's active state equal to the struct's
		// expanded flag.
		if (this.controlButtonStruct.expandable && this.expandButton.GetActiveState()!=this.controlButtonStruct.expanded) this.expandButton.SetActiveState(this.controlButtonStruct.expanded);
		this.UpdateThumbnail();
	}
	
	/**************************
	OTHERS PUBLIC
	***************************/
	public virtual void ShowThumbnail()
	{
		if (this.thumbnail != null) {
			this.thumbnail.SetPosition(this.rectTransform);
			this.thumbnail.Show();
			// Clearing the timer makes each scheduled delay show the thumbnail only once.
			this.thumbnailShowTime = 0;
		}
	}
	
	public virtual void HideThumbnail()
	{
		if (this.thumbnail != null) {
			this.thumbnail.Hide();
			// If the pointer is still over the button, restarts the delay so the thumbnail can
			// reappear; otherwise cancels it.
			if (this.hoverState) this.StartThumbnailShowTimer();
			else this.thumbnailShowTime = 0;
		}
	}
	
	public virtual void UpdateThumbnail()
	{
		if (this.thumbnail != null) {
			// Pressing the left mouse button cancels a pending thumbnail.
			if (this.manager != null && this.manager.LeftMouseButtonDown()) this.thumbnailShowTime = 0;
			// Fires once Time.time has passed the scheduled time; a zero time means nothing is
			// pending.
			if (this.thumbnailShowTime > 0 && !(this.thumbnailShowTime >= Time.time)) {
				this.ShowThumbnail();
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
	
	public override void BeforeUpdateAutoLayout()
	{
		if (this.label && this.icon) {
			this.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			// Image buttons whose label text is empty or "..." get no horizontal padding, while
			// others get 10 on each side; all get 5 at the top and bottom.
			if (this.controlButtonStruct.type==ControlButtonType.Image && (this.controlButtonStruct.label.GetText()==string.Empty || this.controlButtonStruct.label.GetText()=="...")) this.layoutGroupSettings.padding = new RectOffset(0, 0, 5, 5);
			else this.layoutGroupSettings.padding = new RectOffset(10, 10, 5, 5);
			this.layoutGroupSettings.paddingMirror = true;
			this.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
			RectOffset visualBorder = new RectOffset(0,0,0,0);
			if (this.icon.GetImageData()!=null) {
				var spriteStruct = (GUIHierarchyImageSpriteStruct)this.icon.GetImageData().GetSpriteStruct(this.activeState, this.hoverState);
				if (spriteStruct != null) {
					visualBorder = this.icon.GetImageData().GetVisualBorder();
					// Shifts the padding by the icon's visual border. LTR example: padding 10/10
					// with border 3 left and 2 right gives left 7 and right 12. RTL adds the left
					// border and subtracts the right.
					if (this.manager.isRTL) {
						this.layoutGroupSettings.padding.right = this.layoutGroupSettings.padding.right - visualBorder.right;
						this.layoutGroupSettings.padding.left = this.layoutGroupSettings.padding.left + visualBorder.left;
					}
					else {
						this.layoutGroupSettings.padding.left = this.layoutGroupSettings.padding.left - visualBorder.left;
						this.layoutGroupSettings.padding.right = this.layoutGroupSettings.padding.right + visualBorder.right;	
					}
				}
			}
			this.SetHorizontalLayoutGroup(this.layoutGroupSettings);
			
			this.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings() {minWidth = this.MIN_WIDTH};
			this.SetLayoutElement(this.layoutElementSettings);
			
			this.icon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings() {};
			if (this.icon.imageData != null) {
				this.icon.layoutElementSettings.preferredWidth = (float)this.icon.imageData.GetWidth();
				this.icon.layoutElementSettings.preferredHeight = (float)this.icon.imageData.GetHeight();
			} else {
				UnityEngine.Debug.Log("icon.imageData == NULL");
			}
			this.icon.SetLayoutElement(this.icon.layoutElementSettings);
			
			GUIHierarchyElementLayoutElementSettings elementLayoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			float preferredLayoutElements = this.layoutGroupSettings.padding.left + this.layoutGroupSettings.padding.right;
			float deduceBorder = visualBorder.left + visualBorder.right;
			// The label's minimum is what remains of the button minimum after the icon, its border
			// and the padding. Example: 110 - 32 icon - 5 border - 19 padding gives 54.
			elementLayoutElementSettings.minWidth = (float)(this.layoutElementSettings.minWidth - icon.layoutElementSettings.preferredWidth - deduceBorder - preferredLayoutElements);
			this.label.SetLayoutElement(elementLayoutElementSettings);
		}
		else if (this.controlButtonStruct.type==ControlButtonType.Separator) {
			// Separators only get a fixed preferred width of 30.
			this.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings() {preferredWidth = 30};
			this.SetLayoutElement(this.layoutElementSettings);
		}
	}
	
	public override void UpdateAutoLayout()
	{
		// Settings are rebuilt first so the base pass lays out with the current state and sprite.
		this.BeforeUpdateAutoLayout();
		
		base.UpdateAutoLayout();
		
		// Image buttons whose label text equals kConstants.STRING_TRIPLE_DOTS or is empty become
		// icon-only: the label is hidden, the minimum width is 0 and the icon has no padding.
		if (this.controlButtonStruct.type==ControlButtonType.Image) if (this.label.label.GetText()==kConstants.STRING_TRIPLE_DOTS || this.label.label.GetText()==string.Empty) {
			if (this.label.gameObject.activeSelf) this.label.gameObject.SetActive(false);
			this.layoutElementSettings.minWidth = 0;
			this.SetLayoutElement(this.layoutElementSettings);
			if (RuntimeServices.EqualityOperator(this.iconPadding.layoutGroupSettings, null)) this.iconPadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			this.iconPadding.layoutGroupSettings.padding = new RectOffset(0, 0, 0, 0);
			this.iconPadding.SetHorizontalLayoutGroup(this.iconPadding.layoutGroupSettings);
		}
		else {
			if (!this.label.gameObject.activeSelf) this.label.gameObject.SetActive(true);
			// All other buttons get the label back, the MIN_WIDTH minimum, and mirrored icon
			// padding of 4 and 12.
			this.layoutElementSettings.minWidth = this.MIN_WIDTH;
			this.SetLayoutElement(this.layoutElementSettings);
			if (RuntimeServices.EqualityOperator(this.iconPadding.layoutGroupSettings, null)) this.iconPadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			this.iconPadding.layoutGroupSettings.padding = new RectOffset(4, 12, 0, 0);
			this.iconPadding.layoutGroupSettings.paddingMirror = true;
			this.iconPadding.SetHorizontalLayoutGroup(this.iconPadding.layoutGroupSettings);
		}
	}
	
	public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
	{
		base.ForceUpdateAutoLayout(changeType);
	}
	
	public override void UpdateLayoutOrientation()
	{
		base.UpdateLayoutOrientation();
	}
	
	public virtual void UpdateText()
	{
		
	}
	
	/**************************
	CALLBACKS PUBLIC
	***************************/
	public override void OnClick()
	{
		base.OnClick();
		
		// Raises the click event with this button's struct and
		// k.controlButtons.GetCurrentButton().
		kService.events.DoControlButtonClick(this.controlButtonStruct, k.controlButtons.GetCurrentButton());
	}
	
	public virtual void OnButtonClick(object[] @params)
	{
		// Expects params[0] to be the pointer event and forwards it to OnPointerClick.
		PointerEventData eventData = (PointerEventData)RuntimeServices.Coerce(@params[0], typeof(PointerEventData));
		GUIHierarchyButton button = (GUIHierarchyButton)RuntimeServices.Coerce(@params[1], typeof(GUIHierarchyButton));
		this.OnPointerClick(eventData);
	}
	
	public override void OnPointerClick(PointerEventData eventData)
	{
		if (!RuntimeServices.EqualityOperator(eventData, null)) {
			if (eventData.button != PointerEventData.InputButton.Left) UnityEngine.Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gameObject.name, " OnClick - "), eventData.button), " eventData.pointerId:"), eventData.pointerId));
			// In Unity, pointerId is -1 for the left mouse button, -2 and -3 for right and middle,
			// and 0 or more for touches, so right and middle clicks are only logged.
			if (eventData.pointerId >= -1) {
				// Separators neither click nor raise the event, but they still hide the thumbnail.
				if (this.controlButtonStruct.type!=ControlButtonType.Separator) {
					base.OnPointerClick(eventData);
					
					kService.events.DoControlButtonClick(this.controlButtonStruct, k.controlButtons.GetCurrentButton());
				}
				this.HideThumbnail();
			}
		}

	}
	
	public virtual void StartThumbnailShowTimer()
	{
		// A button whose struct state is on never schedules a thumbnail.
		if (this.thumbnail != null && !this.controlButtonStruct.state) this.thumbnailShowTime = Time.time + kService.controlBar.thumbnailDelay;
	}
	
	public override void OnPointerEnter(PointerEventData eventData)
	{
		base.OnPointerEnter(eventData);
		if (this.thumbnail != null) this.StartThumbnailShowTimer();
	}

	public override void OnPointerExit(PointerEventData eventData)
	{
		base.OnPointerExit(eventData);
		if (this.thumbnail != null) this.HideThumbnail();
	}
}
