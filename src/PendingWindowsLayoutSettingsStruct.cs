/*
 * Holds one pending layout change for a window: each constructor sets one value (content index,
 * horizontal or vertical alignment) and raises its flag. A consumer reads the flags to know which
 * value to apply; the others keep their defaults.
 */
using UnityEngine;

[System.Serializable()]
public class PendingWindowsLayoutSettingsStruct
{
	public bool setContentIndex;
	public int contentIndex;
	
	
	public bool setHorizontalAlign;
	public HorizontalAlign horizontalAlign = HorizontalAlign.Left;
	
	public bool setVerticalAlign;
	public VerticalAlign verticalAlign = VerticalAlign.Top;
	
	public PendingWindowsLayoutSettingsStruct(int _contentIndex)
	{
		this.setContentIndex = true;
		this.contentIndex = _contentIndex;
	}
	
	public PendingWindowsLayoutSettingsStruct(HorizontalAlign _horizontalAlign)
	{
		this.setHorizontalAlign = true;
		this.horizontalAlign = _horizontalAlign;
	}
	
	public PendingWindowsLayoutSettingsStruct(VerticalAlign _verticalAlign)
	{
		this.setVerticalAlign = true;
		this.verticalAlign = _verticalAlign;
	}
}
