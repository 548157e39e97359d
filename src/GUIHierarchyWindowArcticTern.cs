/*
 * A window showing two centered labels, one for a month string and one for a date string. The
 * strings are kept in monthString and currentDate. The setters store a new value and push it to
 * the matching label if that label already exists. Hierarchy setup creates any missing label under
 * contentWrapper and applies the stored string, so a value set before or after setup is shown.
 * After base initialization both labels are registered as hierarchy elements.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

[Serializable]
public class GUIHierarchyWindowArcticTern : GUIHierarchyWindow
{	
	public GUIHierarchyLabel labelText;
	
	public GUIHierarchyLabel labelDate;
	
	public string monthString;
	
	public string currentDate;
	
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
		// True only until initialized is set, so the window initializes once.
		return !initialized;
	}
	
	public override bool ReadyToInitialize()
	{
		bool result;
		result = InitializationAllowed();
		if (result)
		{
			result = InitializationRequirementsMet();
		}
		return result;
	}
	
	public override void Initialize()
	{
		base.Initialize();
		AddHierarchyElement(labelText);
		AddHierarchyElement(labelDate);
	}
	
	public override void InitializeCustomWindow()
	{
		base.InitializeCustomWindow();
	}
	
	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();
		// A label already assigned is reused; only its alignment and text are reapplied.
		if (labelText == null)
		{
			labelText = manager.CreateGUIHierarchyLabel("labelText", contentWrapper.transform, "label");
		}
		labelText.fontData.alignment = TextAnchor.MiddleCenter;
		labelText.label.SetText(monthString, string.Empty);
		if (labelDate == null)
		{
			labelDate = manager.CreateGUIHierarchyLabel("labelDate", contentWrapper.transform, "label");
		}
		labelDate.fontData.alignment = TextAnchor.MiddleCenter;
		labelDate.label.SetText(currentDate, string.Empty);
	}
	
	public override void UpdateSprite()
	{
		base.UpdateSprite();
	}
	
	public virtual void SetMonthString(string _monthString)
	{
		monthString = _monthString;
		// Before the label exists the string is only stored; hierarchy setup applies it later.
		if (labelText != null)
		{
			labelText.label.SetText(monthString, string.Empty);
		}
	}
	
	public virtual void SetCurrentDate(string _currentDate)
	{
		currentDate = _currentDate;
		if (labelDate != null)
		{
			labelDate.label.SetText(currentDate, string.Empty);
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
}
