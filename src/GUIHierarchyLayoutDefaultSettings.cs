/*
 * Holds small serializable settings and state records used by the default layout. Most are plain
 * flag or field bags; two add logic. GUIHierarchyElementDebugRectData copies a set of debug lines
 * and can fade their alpha together, and GUIHierarchyLayoutDefaultFullScreenSettings reports
 * changes to its userSettings flag.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;

[Serializable]
public class GUIHierarchyLayoutDefaultAppearanceSettings
{
	public bool zoomBar;
	public bool contrastBar;
	public bool popupMenuButton;
}
[Serializable]
public class GUIHierarchyLayoutDefaultIconPositionSettings
{
	public string iconId;
	public int iconOrder;
	public GUIHierarchyLayoutDefaultIconPosition position;
}
[Serializable]
public class GUIHierarchyLayoutDefaultShowItemData
{
	public bool controlBar;
	public bool toolBar;
	public bool settingsPage;
	public bool relatedPage;
	public bool infoPage;
	public bool helpPage;
	public bool popupMenu;
	public bool sideBarLeft;
	public bool sideBarRight;
}
[Serializable]
public class GUIHierarchyElementDebugRectData
{
	public GUIHierarchyElement hierarchyElement;
	public GUIHierarchyElementDebugLineData[] debugLines;
	public float timeToLive;
	public float startTime;
	public float alpha;
	public Color color;
	public GUIHierarchyElementDebugRectData(GUIHierarchyElement _hierarchyElement, GUIHierarchyElementDebugLineData[] _debugLines, float _timeToLive)
	{
		// Starts empty and grows by one element per input line in the loop below.
		debugLines = new GUIHierarchyElementDebugLineData[0];
		hierarchyElement = _hierarchyElement;
		timeToLive = _timeToLive;
		alpha = 1;
		// startTime is recorded only for a positive time to live; otherwise it keeps its default
		// of 0.
		if (!(timeToLive <= 0))
			startTime = Time.time;
		int debugLine;
		debugLine = 0;
		for (; debugLine < _debugLines.Length; debugLine++)
		{
			// Overwritten on each pass, so the rect ends with the last line's color, or the
			// default color when no lines are given.
			color = _debugLines[debugLine].color;
			debugLines = (GUIHierarchyElementDebugLineData[])RuntimeServices.AddArrays(typeof(GUIHierarchyElementDebugLineData), debugLines, new GUIHierarchyElementDebugLineData[] { _debugLines[debugLine] });
		}
	}
	public virtual void UpdateLines()
	{
		int debugLine;
		debugLine = 0;
		for (; debugLine < debugLines.Length; debugLine++)
			debugLines[debugLine].color.a = alpha;
	}
}
[Serializable]
public class GUIHierarchyLayoutDefaultFullScreenSettings
{
	public bool disableOnInitialization;
	public bool screenshotSettings;
	public bool drawToolSettings;
	public bool stereoViewSettings;
	public bool animationPlayerSettings;
	public bool preferUserSettingsAlways;
	public bool preferUserSettings;
	public bool userSettings;
	/// <summary>
	/// Starts false, so a first call with userSettings true reports a change.
	/// </summary>
	private bool lastUserSettings;
	private bool change;
	public GUIHierarchyLayoutDefaultFullScreenSettings()
	{
		disableOnInitialization = true;
	}
	public virtual bool UserSettingsChanged()
	{
		// Reports a change on only the first call after userSettings flips. Example: false→true
		// returns true once, then false until it flips back.
		change = lastUserSettings != userSettings;
		lastUserSettings = userSettings;
		return change;
	}
}
[Serializable]
public class GUIHierarchyLayoutDefaultEditorStruct
{
	public bool pingNewWindow;
	public GUIHierarchyLayoutDefaultEditorStruct()
	{
	}
}
