/*
 * Builds the settings page as a scrollable list of groups, creating one group for each entry in
 * kSettingsPage.groups inside a wrapper that grows with its content. Initialize registers the
 * wrapper and groups, refreshes the layout, and informs layoutDefault. Each frame, Update asks
 * k.settingsPage to apply pending settings. When a group's active state differs from its visible
 * flag, Update calls UpdateEndSeparators, which syncs every group and its separator and refreshes
 * the scroll content. A click outside this page, the control bar, the tool bar and the popup menu
 * wrapper closes the page while it is not concealed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Boo.Lang.Runtime;

[System.Serializable]
public class GUIHierarchySettingsPage : GUIHierarchyPage, IDragHandler {
    public GUIHierarchyElement groupsWrapper;
    public GUIHierarchySettingsPageGroup[] groups;
    
    public GUIHierarchySettingsPage() : base()
    {
        // Starts empty so InitializeHierarchy can append groups and the loops work with zero
        // groups.
        groups = new GUIHierarchySettingsPageGroup[0];
    }
    
    public override void Awake()
    {
        base.Awake();
        
        // Set after base.Awake, so this id is the one in effect when Awake finishes.
        pageId = kConstants.TB_ID_SETTINGS;
    }
    
    public override void Start()
	{
		base.Start();
	}
	
    public override void Update()
	{
		base.Update();
		if(typeof(k) != null && k.settingsPage)
        {
            k.settingsPage.UpdatePendingSettings();
        }
        
        // One UpdateEndSeparators call syncs every group, so later iterations in the same frame
        // find no mismatch and do not repeat it.
        for(int i = 0; i < groups.Length; i++)
        {
            // When a group object no longer matches its flag, UpdateEndSeparators syncs the groups,
            // separators and layout.
            if(groups[i].settingsGroupStruct.visible != groups[i].gameObject.activeSelf)
            {
                UpdateEndSeparators();
            }
        }
    }
    
    public override void UpdateHeaderSize()
    {
        base.UpdateHeaderSize();
    }
	
    public override void UpdateContentFading()
	{
		base.UpdateContentFading();
	}
    
    public override void UpdateVisibility()
    {
        base.UpdateVisibility();
    }
    
    public override void Show()
    {
        base.Show();
    }
    
    public override void Hide()
    {
        base.Hide();
    }
    
    public override void UpdateSprite()
    {
        base.UpdateSprite();
    }
	
    public override bool InitializationRequirementsMet()
	{
		bool result = (initialized == false);
		
		if(result)
		{
			result = (manager != null);
		}
        
        if (result)
        {
            // Also waits until k.settingsPage.IsInitialized() returns true; this is checked only
            // after the manager test passes.
            result = k.settingsPage.IsInitialized();
        }
        
        return result;
	}
	
	public override bool ReadyToInitialize()
	{
		bool result = InitializationAllowed();
		
		if(result)
		{
			result = InitializationRequirementsMet();
		}
		
		return result;
	}
	
	public override void Initialize()
	{
		base.Initialize();
		
		// The title text comes from k.guiTextDataManager, separate from the groups' own labels.
		title.label = k.guiTextDataManager.settingsPage.title;
		
        AddHierarchyElement(groupsWrapper);
        for(int i = 0; i < groups.Length; i++)
        {
            AddHierarchyElement(groups[i]);
        }
        
        // This override runs UpdateEndSeparators first, so groups and separators match their flags
        // before the base layout pass.
        UpdateAutoLayout();
        
        layoutDefault.UpdateSettingsPageState();
	}
    
	/// <summary>
	/// Linear search across all groups by game object name; the first match in group and button
	/// order wins, and null is returned when nothing matches.
	/// </summary>
	public virtual GUIHierarchySettingsPageButton GetSettingsPageButton(string _name)
    {
        for(int i = 0; i < groups.Length; i++)
        {
            for(int i2 = 0; i2 < groups[i].buttons.Length; i2++)
            {
                if(groups[i].buttons[i2].name == _name)
                {
                    return groups[i].buttons[i2];
                }
            }
        }
        
        return null;
    }
    
	public override void GetElementImageSettings()
	{
		base.GetElementImageSettings();
	}
	
	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();
		
		if (icon)
		{
			icon.id = "GUI Tool Button Icon Settings";
			// Image data is applied only when the manager has an image data manager; otherwise
			// only the id is set.
			if(manager.imageDataManager)	icon.SetImageData (manager.GetImageData (icon.id));
		}
        
        if (!groupsWrapper)
        {
            groupsWrapper = manager.CreateGUIHierarchyElement("groupsWrapper", scrollPanel.scrollContentRect.contentWrapper.transform);
        }
        layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        layoutGroupSettings.childForceExpandWidth = true;
        groupsWrapper.SetVerticalLayoutGroup(layoutGroupSettings);
        groupsWrapper.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
        // Preferred-size vertical fit lets the wrapper grow with its groups, so the scroll content
        // reflects the full list.
        contentSizeFitter = (ContentSizeFitter)groupsWrapper.gameObject.AddComponent(typeof(ContentSizeFitter));
        contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
		
        for(int i = 0; i < kSettingsPage.groups.Length; i++)
        {
            // Each group is named by index and id, e.g. "group0_" followed by the first entry's
            // id, so names stay distinct even if two ids match.
            groups = (GUIHierarchySettingsPageGroup[])RuntimeServices.AddArrays(typeof(GUIHierarchySettingsPageGroup), groups, new GUIHierarchySettingsPageGroup[]{ CreateGroup(kSettingsPage.groups[i], "group" + i + "_" + kSettingsPage.groups[i].id, groupsWrapper.rectTransform) });
        }
        
		AddGraphicException(scrollPanel);
        AddGraphicException(scrollPanel.scrollBar, true);
	}
	
	/// <summary>
	/// Creates a UI object, adds the group component, and fills in its title label and settings
	/// struct before SetManager and Initialize, so initialization already has them.
	/// </summary>
	public virtual GUIHierarchySettingsPageGroup CreateGroup(SettingsGroupStruct settingsGroupStruct, string name, Transform parent)
    {
        RectTransform groupRectTransform = manager.CreateUIElement(name, parent, null);
        GUIHierarchySettingsPageGroup guiHierarchySettingsPageGroup = (GUIHierarchySettingsPageGroup)groupRectTransform.gameObject.AddComponent(typeof(GUIHierarchySettingsPageGroup));
        guiHierarchySettingsPageGroup.title = manager.CreateGUIHierarchyLabel("title", groupRectTransform, "Settings Group Title");
        guiHierarchySettingsPageGroup.title.label = settingsGroupStruct.label;
        guiHierarchySettingsPageGroup.settingsGroupStruct = settingsGroupStruct;
        
        guiHierarchySettingsPageGroup.SetManager(manager);
        guiHierarchySettingsPageGroup.Initialize();
        
        // The new group's graphics are added to the scroll panel only when one exists.
        if (scrollPanel != null)
            AddGraphicsFromHierarchyElementList(scrollPanel, guiHierarchySettingsPageGroup);
        
        return guiHierarchySettingsPageGroup;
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
        UpdateEndSeparators();
        base.UpdateAutoLayout();
    }
    
    //Syncs each group's game object with its visibility and hides the end separator of the last visible group. If any group was turned on or off, the content layout is updated.
    public virtual void UpdateEndSeparators()
    {
        // uncertain is never changed, so the comparison in the hidden branch tests whether the
        // group's object is active.
        bool uncertain = true;
        int i = 0;
        // Becomes true once a visible group with a separator has been passed lower in the list.
        // Only groups above it show their separator.
        bool verSettings = false;
        
        bool layoutUpdateNeeded = false;
        
        //go through all groups, starting from the last one
        for (i = groups.Length - 1; i >= 0; i--)
        {
            //if the group's visibility is on...
            if (groups[i].settingsGroupStruct.visible)
            {
                //if the group's game object is turned off...
                if (groups[i].gameObject.activeSelf == false)
                {
                    //turn the group's game object on
                    groups[i].gameObject.SetActive(true);
                    
                    //a change was made, update auto layout after completion
                    layoutUpdateNeeded = true;
                }
            }
            //otherwise, the group's visibility is off
            else
            {
                //if the group's game object is turned on
                if                 (groups[i].gameObject.activeSelf == uncertain)
                {
                    groups[i].gameObject.SetActive(false);
                    //a change was made, update auto layout after completion
                    layoutUpdateNeeded = true;
                }
            }
            
            //if it has an end separator
            if (groups[i].endSeparatorPadding != null)
            {
                //a visible group follows below, so the end separator is shown
                if (verSettings)
                {
                    groups[i].endSeparatorPadding.gameObject.SetActive(true);
                }
                //otherwise no visible group follows, so the end separator is hidden
                else
                {
                    groups[i].endSeparatorPadding.gameObject.SetActive(false);
                    // A hidden group never sets the flag, so the separator is dropped only under
                    // the last visible group.
                    if (groups[i].settingsGroupStruct.visible == true) verSettings = true;
                }
            }
            else
            {
                // A group without a separator padding is logged and cannot set the flag, so the
                // next visible group above still hides its separator.
                UnityEngine.Debug.Log("groups[i].endSeparatorPadding == null");
            }
        }
        
        // The scroll content is re-laid out only after a group was turned on or off, and only when
        // the whole chain to the content wrapper exists.
        if (layoutUpdateNeeded && scrollPanel != null && scrollPanel.scrollContentRect != null && scrollPanel.scrollContentRect.contentWrapper != null)
        {
            scrollPanel.scrollContentRect.contentWrapper.UpdateAutoLayout();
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
    
    //--------------------------------------------------------------------------------
	public override void UpdateAnimationStates()
	{
		base.UpdateAnimationStates();
	}
	
    public override void StartContentChange()
    {
        base.StartContentChange();
    }
    
    public override void DoContentChange()
    {
        base.DoContentChange();
    }
    
    public override void EndContentChange()
    {
        base.EndContentChange();
    }
	
    public override void SetTitle(string _title)
    {
        base.SetTitle(_title);
    }
    
    public override void SetTitle(string _title, string _rawTitle)
	{
		base.SetTitle(_title, _rawTitle);
	}
	
    //=======================================================================
    
    public override void OnReady()
	{
		base.OnReady();
	}
    
	public override void OnLanguageChanged(object[] @params)
	{
		base.OnLanguageChanged(@params);
	}

    //--Callbacks---------------------------------------------------
    public override void OnDrag(object[] @params)
    {
        base.OnDrag(@params);
    }
	
	public override void OnBeginDrag(object[] @params)
    {
        base.OnBeginDrag(@params);
    }
	
	public override void OnEndDrag(object[] @params)
    {
        base.OnEndDrag(@params);
    }
    
	public override void OnDrag()
	{
		base.OnDrag();
	}
	
    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
    }
	
    /// <summary>
    /// Clicks are ignored while the page is concealed. Otherwise the page closes only when the
    /// clicked element is outside the page and outside the control bar, tool bar and popup menu
    /// wrapper of layoutDefault.
    /// </summary>
    public override void OnHierarchyElementClick(GUIHierarchyElement hierarchyElement, PointerEventData eventData)
    {
        if (IsConcealed() == false)
        {
            bool isOutside = true;
            if (IsChildOf(hierarchyElement, this, true) == true)
            {
                isOutside = false;
            }
            if (IsChildOf(hierarchyElement, layoutDefault.controlBar, true) == true)
            {
                isOutside = false;
            }
            if (IsChildOf(hierarchyElement, layoutDefault.toolBar, true) == true)
            {
                isOutside = false;
            }
            if (IsChildOf(hierarchyElement, layoutDefault.popupMenuWrapper, true) == true)
            {
                isOutside = false;
            }
            if (isOutside == true)
            {
                CloseButtonClick();
            }
        }
    }
}
