/*
 * Serializable set of four integer margins, left, right, top and bottom, with a cached total for
 * each axis. The totals are hidden in the inspector and filled only by the four-argument
 * constructor.
 */
using UnityEngine;

[System.Serializable]
public class RectSideOffset
{
	//-------------------------------------------------------------------------
	//-- Data -----------------------------------------------------------------
	//-------------------------------------------------------------------------
	// PUBLIC
	//-------------------------------------------------------------------------
	[HideInInspector]
	public int	horizontal	= 0;
	[HideInInspector]
	public int	vertical	= 0;
	public int	left;
	public int	right;
	public int	top;
	public int	bottom;

	//-------------------------------------------------------------------------
	// PRIVATE
	//-------------------------------------------------------------------------
	private	bool	isStructInited 	= false;

	//-------------------------------------------------------------------------
	//-- Methods --------------------------------------------------------------
	//-------------------------------------------------------------------------
	// PUBLIC
	//-------------------------------------------------------------------------
	public RectSideOffset(int _left, int _right, int _top, int _bottom) {
		if(!isStructInited)
			isStructInited = true;

		left 	= _left;
		right 	= _right;
		top 	= _top;
		bottom 	= _bottom;

		// Totals are computed once here: left 5 and right 7 give horizontal 12. Editing the side
		// fields later leaves horizontal and vertical unchanged until a new instance is built.
		horizontal = left + right;
		vertical = top + bottom;
	}

	public RectSideOffset() {
		if(!isStructInited)
			isStructInited = true;

		new RectSideOffset(0, 0, 0, 0);
	}

	//-------------------------------------------------------------------------
	// PRIVATE
	//-------------------------------------------------------------------------
}
