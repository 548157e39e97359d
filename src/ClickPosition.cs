/*
 * Serializable 2D click point stored as two public floats that Unity can save and show in the
 * inspector. Being a class, it is passed by reference, so every holder of one instance sees
 * changes to x and y.
 */
using UnityEngine;

[System.Serializable]
public class ClickPosition
{
	//-------------------------------------------------------------------------
	//-- Data -----------------------------------------------------------------
	//-------------------------------------------------------------------------
	// PUBLIC
	//-------------------------------------------------------------------------
	public float x;
	public float y;

	//-------------------------------------------------------------------------
	// PRIVATE
	//-------------------------------------------------------------------------
	private	bool	isStructInited	= false;

	//-------------------------------------------------------------------------
	//-- Methods --------------------------------------------------------------
	//-------------------------------------------------------------------------
	// PUBLIC
	//-------------------------------------------------------------------------
	public ClickPosition(float _x, float _y) {
		if(!isStructInited)
			isStructInited = true;

		x = _x;
		y = _y;
	}

	/// <summary>
	/// Copies only the two components of the Vector2, so later changes to that vector leave this
	/// object untouched; e.g. (3.5, 7) gives x 3.5 and y 7.
	/// </summary>
	public ClickPosition(Vector2 position) {
		if(!isStructInited)
			isStructInited = true;

		x = position.x;
		y = position.y;
	}

	public ClickPosition() {
		if(!isStructInited)
			isStructInited = true;

		new ClickPosition(0, 0);
	}

	//-------------------------------------------------------------------------
	// PRIVATE
	//-------------------------------------------------------------------------
}
