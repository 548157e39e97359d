/*
 * Holds per-style text settings for Unity immediate-mode GUI, drawn from a GUISkin and from a
 * table of fonts keyed by FontStyle. In the editor the component runs in edit mode, and inspector
 * flags trigger one-shot syncs. These syncs import skinLTR's custom styles as items, reassign item
 * fonts from the font table, and copy text colors back from the skin. In play mode Awake builds a
 * hashtable from item id to item, which GetFontData reads, so lookups succeed only after Awake has
 * run while playing. Items turn into a GUIStyle through GetGUIStyle, and GetFontFromStyle does the
 * reverse mapping.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;
using U = UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Text settings for one named style; id is the key matched against GUIStyle names and used by the
/// lookup table.
/// </summary>
[System.Serializable]
public class GUIFontDatabaseItem{
	public string id;
	public Font font;
	public int fontSize;
	public Color color;
	public FontStyle fontStyle;
	public HorizontalWrapMode horizontalOverflow;
	public VerticalWrapMode verticalOverflow;
	public bool supportRichText;
	public TextAnchor alignment;
	public float lineSpacing;
	public bool resizeTextForBestFit;
	public GUIStyle guiStyle;
	private bool defaultsApplied;

	/// <summary>
	/// A freshly constructed object always has defaultsApplied false, so every new item starts at
	/// size 14, white, with line spacing 1, and other fields keep their type defaults.
	/// </summary>
	public GUIFontDatabaseItem(){
		if(!(defaultsApplied)) {
			this.fontSize = 14;
			this.color = Color.white;
			this.lineSpacing = 1f;
			this.defaultsApplied = true;
		}
	}

	/// <summary>
	/// Copies every field from fontData, sharing the same Font and GUIStyle references; on null it
	/// logs and leaves the item at the defaults set just above.
	/// </summary>
	public GUIFontDatabaseItem( GUIFontDatabaseItem fontData ){
		if(!(defaultsApplied)) {
			this.fontSize = 14;
			this.color = Color.white;
			this.lineSpacing = 1f;
			this.defaultsApplied = true;
		}
		if(fontData!=null ){
			this.id = fontData.id;
			this.font = fontData.font;
			this.fontSize = fontData.fontSize;
			this.color = fontData.color;
			this.fontStyle = fontData.fontStyle;
			this.horizontalOverflow = fontData.horizontalOverflow;
			this.verticalOverflow = fontData.verticalOverflow;
			this.supportRichText = fontData.supportRichText;
			this.alignment = fontData.alignment;
			this.lineSpacing = fontData.lineSpacing;
			this.resizeTextForBestFit = fontData.resizeTextForBestFit;
			this.guiStyle = fontData.guiStyle;
		}else {
			Debug.Log("<color=red>fontData == NULL</color>");
        }
    }

	/// <summary>
	/// Creates a fresh GUIStyle and fills it from this item's fields through GetGUIStyle.
	/// </summary>
	public virtual void SetGUIStyle( GUIStyle _guiStyle ){
		this.guiStyle = new GUIStyle();
		this.guiStyle = GetGUIStyle();
	}
    
	/// <summary>
	/// Writes the item's settings into the existing guiStyle, so guiStyle must be non-null before
	/// the call; lineSpacing and resizeTextForBestFit have no GUIStyle counterpart here and are not
	/// applied.
	/// </summary>
	public virtual GUIStyle GetGUIStyle(){
		this.guiStyle.font = this.font;
		this.guiStyle.fontSize = this.fontSize;
		this.guiStyle.normal.textColor = this.color;
		this.guiStyle.fontStyle = this.fontStyle;

		// Only Wrap turns word wrap on; only Truncate maps to clipping, and any other vertical
		// mode lets text overflow.
		this.guiStyle.wordWrap = ( this.horizontalOverflow == HorizontalWrapMode.Wrap );
		this.guiStyle.clipping = this.verticalOverflow == VerticalWrapMode.Truncate ? TextClipping.Clip : TextClipping.Overflow;
		this.guiStyle.richText = this.supportRichText;
		this.guiStyle.alignment = this.alignment;
		return this.guiStyle;
	}
}

/// <summary>
/// One entry of the font table, giving the Font to use for a given FontStyle.
/// </summary>
[System.Serializable]
public class GUIFontDatabaseFont{
	[HideInInspector]
	public string name;
	public FontStyle fontStyle;
	public Font font;

    public GUIFontDatabaseFont(){
    }

	/// <summary>
	/// Builds the inspector label: Bold with a font named Body gives "Bold - Body", and with no
	/// font just "Bold - ".
	/// </summary>
	public virtual void UpdateFontName(){
		this.name = this.fontStyle.ToString();
		this.name += " - ";
		if( (U.Object)this.font!=(U.Object)null )
			this.name += this.font.name;
	}
}

[System.Serializable]
[ExecuteInEditMode]
public class GUIFontDatabase : MonoBehaviour{
	public GUIFontDatabaseFont[] fonts;
	public GUIFontDatabaseItem[] items;
	/// <summary>
	/// Inspector flags read by Update in edit mode; each acts as a button that runs its sync once
	/// and then clears itself.
	/// </summary>
	public bool updateItemData;
	public bool updateItemDataFont;
	public bool updateColors;
	public GUISkin skinLTR;
	public GUISkin skinRTL;
	/// <summary>
	/// Maps id to item, filled by InitIdTable; stays null outside play mode.
	/// </summary>
	protected Hashtable idTable;
	/// <summary>
	/// Fallback returned by GetSkinId when skinLTR's name holds no bracketed id.
	/// </summary>
	protected string skinId;
	protected GUIHierarchyManager manager;

	public GUIFontDatabase(){ 
		this.fonts = new GUIFontDatabaseFont[ 0 ];
		this.items = new GUIFontDatabaseItem[ 0 ];
		this.skinId = "Default";
	}

	/// <summary>
	/// In play mode builds the lookup table; in the editor refreshes the font table labels instead.
	/// </summary>
	public virtual void Awake(){
		if( Application.isPlaying ){
			this.InitIdTable();
        }
        else{
			this.UpdateFontName();
        }
    }

	public virtual void Start(){
		if( Application.isPlaying ){
        }
    }

	public virtual void UpdateFontName(){
		for( int i = 0; i < this.fonts.Length; i ++ )
			this.fonts[ i ].UpdateFontName();
	}

	public virtual Font GetFont( FontStyle fontStyle ){
		for( int i = 0; i < this.fonts.Length; i ++ )
			if( this.fonts[ i ].fontStyle == fontStyle )
				return this.fonts[ i ].font;
		return null;
	}

	public virtual void SetManager( GUIHierarchyManager _manager ){
		this.manager = _manager;
	}

	/// <summary>
	/// Runs only in the editor; when several flags are set in the same frame, the three syncs run
	/// in the order shown.
	/// </summary>
	public virtual void Update(){
		if( Application.isPlaying ) return;
		if( this.updateItemData ){
			this.UpdateItemData();
			this.updateItemData = false;
		}

		if( this.updateItemDataFont ){
			this.UpdateItemDataFont();
			this.updateItemDataFont = false;
		}

		if( this.updateColors ){
			this.UpdateColors();
			this.updateColors = false;
		}
	}

	/// <summary>
	/// For each item, scans the whole font table and takes a font whose name equals the item's
	/// current font name or whose FontStyle equals the item's; later matches overwrite earlier
	/// ones, so the last matching entry wins. Example: an item styled Bold using font A, with the
	/// table [Normal→A, Bold→B], is set to A at j=0 and then to B at j=1.
	/// </summary>
	public virtual void UpdateItemDataFont(){
		for( int i = 0; i < this.items.Length; i ++ ){
			for( int j = 0; j < this.fonts.Length; j ++ ){
				if( this.items[ i ].font != null && this.fonts[ j ].font.name == this.items[ i ].font.name )
					this.items[ i ].font = this.fonts[ j ].font;
				if( this.fonts[ j ].fontStyle == this.items[ i ].fontStyle )
					this.items[ i ].font = this.fonts[ j ].font;
			}
		}
	}

	/// <summary>
	/// Adds an item for each custom style of skinLTR whose name matches no existing item id; items
	/// already present keep their settings, and AddFontFromStyle skips styles without a font.
	/// </summary>
	public virtual void UpdateItemData(){
		for( int i = 0; i < this.skinLTR.customStyles.Length; i ++ ){
			bool found = false;
			for( int j = 0; j < this.items.Length; j ++ ){
				if( this.items[ j ].id == this.skinLTR.customStyles[ i ].name ){
					found = true;
					break;
				}
			}
			if(!(found)) this.AddFontFromStyle(this.skinLTR.customStyles[ i ]);
        }
    }
	
	/// <summary>
	/// Linear search with string equality; returns false for an empty array.
	/// </summary>
	public virtual bool IsStringInArray( string @string, string[] array ){
		for( int i = 0; i < array.Length; i ++ )
			if( @string == array[ i ] )
				return true;
		return false;
	}

	/// <summary>
	/// Rebuilds the table from items; with duplicate ids the later item replaces the earlier one.
	/// </summary>
	public virtual void InitIdTable(){
		this.idTable = new Hashtable();
		for( int i = 0; i < this.items.Length; i ++ )
			this.idTable[ this.items[ i ].id ] = this.items[ i ];
	}

	/// <summary>
	/// Logs why a lookup failed (no table, null id, unknown id) and returns null; if the cached
	/// value is not an item, it rescans items, re-caches the first one with that id and returns it.
	/// </summary>
	public virtual GUIFontDatabaseItem GetFontData( string id ){
		if( this.idTable == null )
			Debug.Log( "idTable == null" );
		else if( id == null )
			Debug.Log( "id == null" );
		else if(!(this.idTable.Contains( id )))
			Debug.Log( "!idTable.Contains(" + id + ")" );
		else {
            GUIFontDatabaseItem temp = this.idTable[id] as GUIFontDatabaseItem;
			if( temp != null )
				return temp;
			for( int i = 0; i < this.items.Length; i ++ )
				if( this.items[ i ].id == id ){
					this.idTable[ this.items[ i ].id ] = this.items[ i ];
					return this.items[ i ];
				}
		}
        Debug.Log("<color=red>GetFontData(" + id + ") -> NULL</color>");
		return null;
	}

	/// <summary>
	/// Extracts the text between the first "(" and the first ") " of skinLTR's name. Example: "Main
	/// (Dark) Skin" gives an open index of 5 and a close index of 10, so Substring(6, 4) returns
	/// "Dark". Without both tokens, or with no skin, skinId is returned.
	/// </summary>
	public virtual string GetSkinId(){
		if( this.skinLTR ){
			string name = this.skinLTR.name;
			string openToken = "(";
			string closeToken = ") ";
			int closeIndex = name.IndexOf( closeToken );
			int openIndex = name.IndexOf( openToken );
			if( openIndex > -1 && closeIndex > -1 ){
				return name.Substring( openIndex + 1, closeIndex - openIndex - 1 );
			}
		}
		return this.skinId;
	}

	/// <summary>
	/// Converts a GUIStyle into a new item, the reverse of GetGUIStyle; the font comes from the
	/// font table by FontStyle rather than from the style, and is null if no entry matches.
	/// </summary>
	public virtual GUIFontDatabaseItem GetFontFromStyle( GUIStyle style ){
		GUIFontDatabaseItem data = new GUIFontDatabaseItem();
		data.id = style.name;
		data.font = this.GetFont( style.fontStyle );
		data.fontSize = style.fontSize;
		data.color = style.normal.textColor;
		data.fontStyle = style.fontStyle;
		data.lineSpacing = 1f;
		data.horizontalOverflow = ( style.wordWrap ? HorizontalWrapMode.Wrap : HorizontalWrapMode.Overflow );
		data.verticalOverflow = ( style.clipping == TextClipping.Clip ? VerticalWrapMode.Truncate : VerticalWrapMode.Overflow );
		data.supportRichText = style.richText;
		data.alignment = style.alignment;
		data.resizeTextForBestFit = false;
		// Builds the item's own guiStyle from the fields just set.
		data.SetGUIStyle(style);
		return data;
	}

	/// <summary>
	/// Appends through RuntimeServices.AddArrays, which yields a new array one element longer, so
	/// items is replaced on every add; styles with no font are not added.
	/// </summary>
	public virtual void AddFontFromStyle( GUIStyle style ){
		if( (U.Object)style.font)
			this.items = (GUIFontDatabaseItem[])RuntimeServices.AddArrays( typeof(GUIFontDatabaseItem), this.items, new GUIFontDatabaseItem[] { this.GetFontFromStyle( style ) } );
	}

	/// <summary>
	/// Gathers skinLTR's twenty built-in styles plus its custom styles, then copies each one's
	/// normal text color to the first item whose id equals the style name; items with no matching
	/// style keep their color.
	/// </summary>
	public virtual void UpdateColors(){
		if( this.skinLTR != null ){
			GUIStyle[] skinStyles = new GUIStyle[0];
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { this.skinLTR.box } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { this.skinLTR.button } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { this.skinLTR.horizontalScrollbar } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { this.skinLTR.horizontalScrollbarLeftButton } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { this.skinLTR.horizontalScrollbarRightButton } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { this.skinLTR.horizontalScrollbarThumb } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { this.skinLTR.horizontalSlider } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { this.skinLTR.horizontalSliderThumb } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { this.skinLTR.label } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { this.skinLTR.scrollView } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { this.skinLTR.textArea } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { this.skinLTR.textField } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { this.skinLTR.toggle } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { this.skinLTR.verticalScrollbar } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { this.skinLTR.verticalScrollbarDownButton } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { this.skinLTR.verticalScrollbarThumb } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { this.skinLTR.verticalScrollbarUpButton } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { this.skinLTR.verticalSlider } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { this.skinLTR.verticalSliderThumb } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { this.skinLTR.window } );
			for( int i = 0; i < this.skinLTR.customStyles.Length; i ++ )
				skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { this.skinLTR.customStyles[ i ] } );
			for( int j = 0; j < skinStyles.Length; j ++ )
				this.UpdateColors( skinStyles[ j ] );
		}
	}

	public virtual void UpdateColors( GUIStyle style ){
		for( int i = 0; i < this.items.Length; i ++ )
			if( this.items[ i ].id == style.name ){
				Debug.Log( "style.name - " + style.name );
				this.items[ i ].color = style.normal.textColor;
				break;
			}
	}
	
	/// <summary>
	/// Replaces all items with new ones built from the skin's twenty built-in styles and then its
	/// custom styles; styles without a font are skipped, and same-named styles produce duplicate
	/// items, of which InitIdTable keeps the last. A null skin leaves items untouched.
	/// </summary>
	public virtual void GetFontFromSkin( GUISkin skin ){
		if( skin ){
			this.items = new GUIFontDatabaseItem[ 0 ];
			GUIStyle[] skinStyles = new GUIStyle[0];
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { skin.box } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { skin.button } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { skin.horizontalScrollbar } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { skin.horizontalScrollbarLeftButton } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { skin.horizontalScrollbarRightButton } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { skin.horizontalScrollbarThumb } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { skin.horizontalSlider } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { skin.horizontalSliderThumb } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { skin.label } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { skin.scrollView } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { skin.textArea } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { skin.textField } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { skin.toggle } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { skin.verticalScrollbar } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { skin.verticalScrollbarDownButton } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { skin.verticalScrollbarThumb } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { skin.verticalScrollbarUpButton } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { skin.verticalSlider } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { skin.verticalSliderThumb } );
			skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { skin.window } );

			for( int i = 0; i < skin.customStyles.Length; i ++ )
				skinStyles = (GUIStyle[])RuntimeServices.AddArrays( typeof(GUIStyle), skinStyles, new GUIStyle[] { skin.customStyles[ i ] } );

			for( int j = 0; j < skinStyles.Length; j ++ )
				this.AddFontFromStyle( skinStyles[j] );
		}
    }
}
