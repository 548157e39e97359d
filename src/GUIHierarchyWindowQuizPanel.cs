using System;
using UnityEngine;

[System.Serializable]
public class GUIHierarchyWindowQuizPanel : GUIHierarchyWindow
{
	public GUIHierarchyElement explanationWrapper;
	public GUIHierarchyElement arrowIconPadding;
	public GUIHierarchyImage arrowIcon;
	public GUIHierarchyLabel labelExplanation;
	
	/// <summary>
	/// Set from SetPositionByAnchor; Update compares it with lastExplanationIsRTL and reorders the
	/// explanation only on a change.
	/// </summary>
	public bool explanationIsRTL = false;
	
	
	public WindowQuizPanel windowQuizPanel;
	
	/// <summary>
	/// Holds the orientation last applied; setting it to the opposite of explanationIsRTL forces
	/// the next Update to reapply the layout.
	/// </summary>
	private bool lastExplanationIsRTL = false;
	/// <summary>
	/// Text stored when DoSetExplanation runs before the label exists; InitializeHierarchy applies
	/// it later.
	/// </summary>
	private string pendingExplanation = string.Empty;
	private string explanation = string.Empty;
		
	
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
		
		// Applies the orientation only when it changed, so the sibling order, scale and padding
		// are not rewritten every frame.
		if(explanationIsRTL != lastExplanationIsRTL)
		{
			UpdateExplanationOrientation(explanationIsRTL);
			lastExplanationIsRTL = explanationIsRTL;
		}
		
	}
	
	/// <summary>
	/// Updates the explanation orientation.
	/// </summary>
	public virtual void UpdateExplanationOrientation(bool explanationIsRTL)
	{
		if(labelExplanation != null && arrowIconPadding != null && arrowIcon != null)
		{
			if(explanationIsRTL)
			{
				// In right-to-left order the label comes first and the arrow second, placing the
				// arrow after the text.
				labelExplanation.SetSiblingIndex(0);
				arrowIconPadding.SetSiblingIndex(1);
				
				float val = 1;
				
				Vector3 scale = arrowIcon.rectTransform.localScale;
				// The x scale flips the arrow by mirroring: 1 keeps the sprite as drawn, -1
				// mirrors it for left-to-right.
				scale.x = val;
				arrowIcon.rectTransform.localScale = scale;
				
				// The 5 units of padding sit on the side facing the label, left here because the
				// label precedes the arrow.
				arrowIconPadding.layoutGroupSettings.padding.left = 5;
				arrowIconPadding.layoutGroupSettings.padding.right = 0;
				// The layout group is reapplied so the changed padding takes effect.
				arrowIconPadding.SetHorizontalLayoutGroup(arrowIconPadding.layoutGroupSettings);
				
			}
			else
			{
				labelExplanation.SetSiblingIndex(1);
				arrowIconPadding.SetSiblingIndex(0);
				
				float val = -1;
				
				Vector3 scale = arrowIcon.rectTransform.localScale;
				scale.x = val;
				arrowIcon.rectTransform.localScale = scale;
				
				// Left-to-right puts the arrow first, so the 5 units of gap move to its right,
				// toward the label.
				arrowIconPadding.layoutGroupSettings.padding.left = 0;
				arrowIconPadding.layoutGroupSettings.padding.right = 5;
				arrowIconPadding.SetHorizontalLayoutGroup(arrowIconPadding.layoutGroupSettings);
				
			}
		}
	}
	
	/// <summary>
	/// Checks all initialization requirements for this Hierarchy Element.
	/// </summary>
	/// <returns><c>true</c>, if requirements are met, <c>false</c> otherwise.</returns>
	public override bool InitializationRequirementsMet()
	{
		if(initialized) return false;
		return true;
	}
	
	public override bool ReadyToInitialize()
	{
		var initializationAllowed = InitializationAllowed();
		if(initializationAllowed) initializationAllowed = InitializationRequirementsMet();
		return initializationAllowed;
	}
	
	/// <summary>
	/// Initialize this class using the parameters specified.
	/// </summary>
	public override void Initialize()
	{
		// Alignment and window type are set before base.Initialize so the base reads these values.
		horizontalAlign = HorizontalAlign.None;
		verticalAlign = VerticalAlign.None;
		windowType = WindowType.Panel;
		
		base.Initialize();
		
		
		
		AddHierarchyElement(explanationWrapper);
		AddHierarchyElement(arrowIconPadding);
		AddHierarchyElement(arrowIcon);
		AddHierarchyElement(labelExplanation);
		
		
	}
	
	/// <summary>
	/// Contains operations that need to happen when the GUI Element is displayed
	/// (After Animations have started).
	/// </summary>
	public override void Show()
	{		
		DoSetExplanation(explanation);
		// Inverting the stored orientation makes the next Update reapply the arrow side after the
		// panel shows.
		lastExplanationIsRTL = !explanationIsRTL;
		
		base.Show();
	}
	
	public override void InitializeCustomWindow()
	{
		base.InitializeCustomWindow();
		
		windowQuizPanel = customWindow as WindowQuizPanel;
		// The back-reference is set only when the custom window is a WindowQuizPanel; otherwise
		// windowQuizPanel stays null.
		if(windowQuizPanel) windowQuizPanel.SetGUIHierarchyWindowQuizPanel(this);
		
	}
	
	/// <summary>
	/// Clamps the position of the item rect transform.
	/// </summary>
	/// <param name="itemRectTransform">Item rect transform.</param>
	/// <param name="screenRectTransform">Screen rect transform.</param>
	/// <param name="repulsionOffset">If set to <c>true</c> repulsion offset.</param>
	public override void ClampPosition(RectTransform itemRectTransform, RectTransform screenRectTransform, bool repulsionOffset)
	{
	}
	
	/// <summary>
	/// Initializes the elements in the hierarchy.
	/// </summary>
	public override void InitializeHierarchy()
	{
		
		base.InitializeHierarchy();
		
		contentWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		contentWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 5, 0);
		contentWrapper.layoutGroupSettings.paddingMirror = true;
		contentWrapper.layoutGroupSettings.childForceExpandWidth = false;
		contentWrapper.layoutGroupSettings.childForceExpandHeight = false;
		
		contentWrapper.SetVerticalLayoutGroup(contentWrapper.layoutGroupSettings);
		
		// Each child is created only when not already assigned, but its layout settings are always
		// rebuilt.
		if(explanationWrapper == null) explanationWrapper = manager.CreateGUIHierarchyElement("explanationWrapper", contentWrapper.transform);
		explanationWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		explanationWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 5, 5);
		explanationWrapper.layoutGroupSettings.paddingMirror = true;
		explanationWrapper.layoutGroupSettings.childForceExpandHeight = false;
		explanationWrapper.SetHorizontalLayoutGroup(explanationWrapper.layoutGroupSettings);
		
		explanationWrapper.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		// The minimum height keeps the explanation row from collapsing when the text is short or
		// empty.
		explanationWrapper.layoutElementSettings.minHeight = 32.24f;
		explanationWrapper.SetLayoutElement(explanationWrapper.layoutElementSettings);
		
		if(arrowIconPadding == null) arrowIconPadding = manager.CreateGUIHierarchyElement("arrowIconPadding", explanationWrapper.transform);
		arrowIconPadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		arrowIconPadding.layoutGroupSettings.padding = new RectOffset(0, 5, 5, 0);
		arrowIconPadding.layoutGroupSettings.paddingMirror = true;
		
		arrowIconPadding.SetHorizontalLayoutGroup(arrowIconPadding.layoutGroupSettings);
		
		// The fitter sizes the padding element to its preferred size, so the arrow takes only 6 by
		// 10 units plus padding.
		arrowIconPadding.contentSizeFitter = arrowIconPadding.gameObject.AddComponent(typeof(UnityEngine.UI.ContentSizeFitter)) as UnityEngine.UI.ContentSizeFitter;
		arrowIconPadding.contentSizeFitter.verticalFit = UnityEngine.UI.ContentSizeFitter.FitMode.PreferredSize;
		arrowIconPadding.contentSizeFitter.horizontalFit = UnityEngine.UI.ContentSizeFitter.FitMode.PreferredSize;
		
		if(arrowIcon == null) arrowIcon = manager.CreateGUIHierarchyImage("arrowIcon", arrowIconPadding.transform, "GUI Panel Window Submenu Icon");
		
		arrowIcon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		arrowIcon.layoutElementSettings.minWidth = 6;
		arrowIcon.layoutElementSettings.minHeight = 10;
		arrowIcon.layoutElementSettings.preferredWidth = 6;
		arrowIcon.layoutElementSettings.preferredHeight = 10;
		arrowIcon.SetLayoutElement(arrowIcon.layoutElementSettings);
		
		if(labelExplanation == null) labelExplanation = manager.CreateGUIHierarchyLabel("labelExplanation", explanationWrapper.transform, "label");
		// The label is initialized here so its label object exists before any pending text is
		// written to it.
		labelExplanation.Initialize();
		// Pending text is applied once the label exists; vertical overflow lets long text extend
		// rather than be cut.
		if(pendingExplanation != string.Empty) 
		{
			labelExplanation.label.SetNewText(pendingExplanation);
			labelExplanation.fontData.verticalOverflow = VerticalWrapMode.Overflow;
			// Needs windowQuizPanel to be set, so InitializeCustomWindow must run first when text
			// is pending.
			labelExplanation.SetMaxWidth(windowQuizPanel.width);
		}
		
		// Forces Update to apply the orientation to the freshly built children.
		lastExplanationIsRTL = !explanationIsRTL;
	}
	
	/// <summary>
	/// Updates the Sprite of the Selectable and Image elements.
	/// </summary>
	public override void UpdateSprite()
	{
		base.UpdateSprite();
	}
	
	/// <summary>
	/// Sets the position by an anchor.
	/// </summary>
	/// <param name="itemRectTransform">Item rect transform.</param>
	/// <param name="anchorRectTransform">Anchor rect transform.</param>
	/// <param name="isRTL">If set to <c>true</c> isRTL.</param>
	public override void SetPositionByAnchor(RectTransform itemRectTransform, RectTransform anchorRectTransform, bool isRTL)
	{
		// Only records the direction; the layout changes on the next Update that sees the
		// difference.
		explanationIsRTL = isRTL;
		
		base.SetPositionByAnchor(itemRectTransform, anchorRectTransform, isRTL);
	}
	
	public virtual void SetExplanation(string _explanation) {
		// Only stores the text; it is shown when Show calls DoSetExplanation.
		explanation = _explanation;
	}
	
	public virtual void DoSetExplanation(string _explanation) {
		// Without a label yet, the text is kept as pending so InitializeHierarchy can apply it.
		if(labelExplanation != null && labelExplanation.label != null) {
			labelExplanation.label.SetNewText(_explanation);
			// The maximum width follows the panel width, so windowQuizPanel must be set here.
			labelExplanation.SetMaxWidth(windowQuizPanel.width);
		} else {
			pendingExplanation = _explanation;
		}
	}

	
	/// <summary>
	/// Sets the manager for this element.
	/// </summary>
	public override void SetManager (GUIHierarchyManager _manager)
	{
		manager = _manager;
		SetManager();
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
	/// Updates the automatic layout.
	/// </summary>
	public override void UpdateAutoLayout()
	{		
		base.UpdateAutoLayout();
	}
	
	/// <summary>
	/// Late update of the automatic layout.
	/// </summary>
	public override void LateUpdateAutoLayout()
	{		
		base.LateUpdateAutoLayout();
		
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
	/// Start the content change animation, only if autoUpdateButtonContentSize is active (for scrollbar usage).
	/// </summary>
	public override void StartContentChange()
	{
		base.StartContentChange();
	}
	
	/// <summary>
	/// Performs the current content change animation progress.
	/// </summary>
	public override void DoContentChange()
	{
		base.DoContentChange();
	}
	
	/// <summary>
	/// Stop the content change animation.
	/// </summary>
	public override void EndContentChange()
	{
		base.EndContentChange();
	}
	
}
