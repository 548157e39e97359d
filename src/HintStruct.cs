/*
 * Holds the data for one hint text: the source text in raw, unwrapped and wrapped form, the width
 * limits, screen position, language mode, the Component it belongs to and an uptime value, plus a
 * separate set of 2D and 3D offsets for text and background. The copy constructor and ResetData
 * let one instance be duplicated or reused, and the parent queries pass the parent to
 * k.textManager to classify it as 2D or 3D text.
 */
using UnityEngine;

//-------------------------------------------------------------------------
// PW STUFFS
//-------------------------------------------------------------------------
[System.Serializable]
public class HintPixelCorrectionStruct
{
	/// <summary>
	/// Each pair starts at (0, 0) and is serialized, so its values come from the inspector or from
	/// code.
	/// </summary>
	public Vector2 text2D			= new Vector2(0, 0);
	public Vector2 bgText2D			= new Vector2(0, 0);
	public Vector2 text3D			= new Vector2(0, 0);
	public Vector2 bgText3D			= new Vector2(0, 0);
}

[System.Serializable]
public class HintStruct
{
	//-------------------------------------------------------------------------
	//-- Data -----------------------------------------------------------------
	//-------------------------------------------------------------------------
	// PUBLIC
	//-------------------------------------------------------------------------
	public float 				maxWidth;
	public Component			parent;
	public TextLanguageMode		languageMode;
	public Vector2				position;
	public string				rawText;
	public string 				textNowrap;
	public string				textWrapped;
	public float 				wrappedMaxWidth;
	public float				uptime;

	//-------------------------------------------------------------------------
	// PRIVATE
	//-------------------------------------------------------------------------
	private	bool	isStructInited	= false;

	//-------------------------------------------------------------------------
	//-- Methods --------------------------------------------------------------
	//-------------------------------------------------------------------------
	// PUBLIC
	//-------------------------------------------------------------------------
	public HintStruct() {
		if(!isStructInited) {
			languageMode = TextLanguageMode.Primary;
			position = Vector2.zero;
			rawText = string.Empty;
			textNowrap = string.Empty;
			textWrapped = string.Empty;

			isStructInited = true;
		}
	}

	/// <summary>
	/// First applies the same defaults as the parameterless constructor, then overwrites every
	/// field from the source; a null source therefore yields a default hint instead of throwing.
	/// Strings and parent are reference copies, so the copy points at the same Component.
	/// </summary>
	public HintStruct(HintStruct hintStruct) {
		if(!isStructInited) {
			languageMode = TextLanguageMode.Primary;
			position = Vector2.zero;
			rawText = string.Empty;
			textNowrap = string.Empty;
			textWrapped = string.Empty;

			isStructInited = true;
		}

		if(hintStruct != null) {
			maxWidth 			= hintStruct.maxWidth;
			parent				= hintStruct.parent;
			languageMode		= hintStruct.languageMode;
			position 			= hintStruct.position;
			rawText 			= hintStruct.rawText;
			textNowrap 			= hintStruct.textNowrap;
			textWrapped 		= hintStruct.textWrapped;
			wrappedMaxWidth		= hintStruct.wrappedMaxWidth;
			uptime				= hintStruct.uptime;
		}
	}

	/// <summary>
	/// Clears position, texts, widths other than wrappedMaxWidth, parent and uptime, but leaves
	/// languageMode and wrappedMaxWidth as they are, so a reset hint keeps its language choice.
	/// </summary>
	public virtual void ResetData() {
		maxWidth = 0;
		parent = null;
		position = Vector2.zero;
		rawText = string.Empty;
		textWrapped = string.Empty;
		textNowrap = string.Empty;
		uptime = 0;
	}

	//-------------------------------------------------------------------------
	//-- Properties -----------------------------------------------------------
	//-------------------------------------------------------------------------
	// PUBLIC
	//-------------------------------------------------------------------------
    virtual public bool IsParentText2D() { return k.textManager.IsText2D(parent); }
    virtual public bool IsParentText3D() { return k.textManager.IsText3D(parent); }
    /// <summary>
    /// Uses Unity's overloaded equality, so a parent whose object has been destroyed also counts as
    /// missing.
    /// </summary>
    virtual public bool HasParent() { return parent != null; }
}
