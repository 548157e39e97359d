/*
 * Maps Unity TextAnchor values onto a left or right reading direction and tests which row or
 * column an anchor belongs to. ConvertGUIElementAlignment uses CheckGUIElementAlignment first to
 * find the horizontal side and then to keep the vertical row, and returns the new anchor. The
 * class keeps no state, so both methods can be called in any order.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GUIElementRenderData
{
	/// <summary>
	/// With isRTL true, a Left anchor becomes the Right anchor of the same row (MiddleLeft →
	/// MiddleRight). With isRTL false, a Right anchor becomes Left (UpperRight → UpperLeft). Center
	/// anchors, and anchors already on the target side, come back unchanged.
	/// </summary>
	public virtual UnityEngine.TextAnchor ConvertGUIElementAlignment(UnityEngine.TextAnchor alignment, bool isRTL)
	{
		if (isRTL)
		{
			if (CheckGUIElementAlignment(alignment, GUIElementAlignment.Left))
			{
				if (CheckGUIElementAlignment(alignment, GUIElementAlignment.Upper))
				{
					alignment = UnityEngine.TextAnchor.UpperRight;
				}
				else if (CheckGUIElementAlignment(alignment, GUIElementAlignment.Middle))
				{
					alignment = UnityEngine.TextAnchor.MiddleRight;
				}
				else if (CheckGUIElementAlignment(alignment, GUIElementAlignment.Lower))
				{
					alignment = UnityEngine.TextAnchor.LowerRight;
				}
			}
		}
		else if (CheckGUIElementAlignment(alignment, GUIElementAlignment.Right))
		{
			if (CheckGUIElementAlignment(alignment, GUIElementAlignment.Upper))
			{
				alignment = UnityEngine.TextAnchor.UpperLeft;
			}
			else if (CheckGUIElementAlignment(alignment, GUIElementAlignment.Middle))
			{
				alignment = UnityEngine.TextAnchor.MiddleLeft;
			}
			else if (CheckGUIElementAlignment(alignment, GUIElementAlignment.Lower))
			{
				alignment = UnityEngine.TextAnchor.LowerLeft;
			}
		}
		return alignment;
	}

	/// <summary>
	/// Wraps a single option in an array so the array overload does the test.
	/// </summary>
	public virtual bool CheckGUIElementAlignment(UnityEngine.TextAnchor alignment, GUIElementAlignment check)
	{
		return CheckGUIElementAlignment(alignment, (new GUIElementAlignment[] {check}));
	}

	/// <summary>
	/// Returns true if the anchor falls in any of the given rows or columns, so the options are
	/// ORed. For example, MiddleCenter checked against {Right, Center} gives true. An empty array
	/// gives false.
	/// </summary>
	public virtual bool CheckGUIElementAlignment(UnityEngine.TextAnchor alignment, GUIElementAlignment[] check)
	{
		bool result = true;
		bool result2 = false;
		GUIElementAlignment[] array = check;
		int i = 0;
		while (i < array.Length)
		{
			GUIElementAlignment option = array[i];
			if (option == GUIElementAlignment.Upper)
			{
				if (alignment == UnityEngine.TextAnchor.UpperLeft || alignment == UnityEngine.TextAnchor.UpperCenter || alignment == UnityEngine.TextAnchor.UpperRight)
				{
					result2 = true;
				}
			}
			else if (option == GUIElementAlignment.Middle)
			{
				if (alignment == UnityEngine.TextAnchor.MiddleLeft || alignment == UnityEngine.TextAnchor.MiddleCenter || alignment == UnityEngine.TextAnchor.MiddleRight)
				{
					result2 = true;
				}
			}
			else if (option == GUIElementAlignment.Lower)
			{
				if (alignment == UnityEngine.TextAnchor.LowerLeft || alignment == UnityEngine.TextAnchor.LowerCenter || alignment == UnityEngine.TextAnchor.LowerRight)
				{
					result2 = true;
				}
			}
			else if (option == GUIElementAlignment.Left)
			{
				if (alignment == UnityEngine.TextAnchor.UpperLeft || alignment == UnityEngine.TextAnchor.MiddleLeft || alignment == UnityEngine.TextAnchor.LowerLeft)
				{
					result2 = true;
				}
			}
			else if (option == GUIElementAlignment.Center)
			{
				if (alignment == UnityEngine.TextAnchor.UpperCenter || alignment == UnityEngine.TextAnchor.MiddleCenter || alignment == UnityEngine.TextAnchor.LowerCenter)
				{
					result2 = true;
				}
			}
			else if (option == GUIElementAlignment.Right)
			{
				if (alignment == UnityEngine.TextAnchor.UpperRight || alignment == UnityEngine.TextAnchor.MiddleRight || alignment == UnityEngine.TextAnchor.LowerRight)
				{
					result2 = true;
				}
			}
			// result is never changed from true, so the loop stops at the first matching option.
			if (result2 == result)
			{
				break;
			}
			i += 1;
		}
		return result2;
	}
}
