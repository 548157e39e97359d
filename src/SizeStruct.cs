/// <summary>
/// Serializable width and height pair of floats; the two-argument constructor stores its values as
/// given, with no clamping, so zero or negative sizes pass through unchanged.
/// </summary>
[System.Serializable]
public class SizeStruct
{
	//-------------------------------------------------------------------------
	//-- Data -----------------------------------------------------------------
	//-------------------------------------------------------------------------
	// PUBLIC
	//-------------------------------------------------------------------------
	public float width;
	public float height;

	//-------------------------------------------------------------------------
	// PRIVATE
	//-------------------------------------------------------------------------
	private	bool	isStructInited	= false;

	//-------------------------------------------------------------------------
	//-- Methods --------------------------------------------------------------
	//-------------------------------------------------------------------------
	// PUBLIC
	//-------------------------------------------------------------------------
	public SizeStruct(float _width, float _height) {
		if(!isStructInited)
			isStructInited = true;
	
		width 	= _width;
		height 	= _height;
	}

	/// <summary>
	/// Width and height are never assigned in this form, so they keep the float default of 0.
	/// </summary>
	public SizeStruct() {
		if(!isStructInited)
			isStructInited = true;

		new SizeStruct(0, 0);
	}

	//-------------------------------------------------------------------------
	// PRIVATE
	//-------------------------------------------------------------------------
}
