/*
 * WindowData is a window that reads a title and rows of one- or two-column text from the language
 * XML tree, draws them with IMGUI inside a padded block, resizes itself to fit, and sends the
 * unconverted text to text-to-speech when the content is clicked. Update notices index changes
 * and, while textsUpdated is false, reloads the title, the rows and their right-to-left forms,
 * then recomputes newWidth. Content runs ContentInit to measure widths, ContentData to draw, and
 * ContentWindowResize on repaint; all three share the current column widths, newWidth and data.
 * Each reload is passed on to a GUIHierarchyWindowData if one is set. WindowImageGroupStruct and
 * WindowImageStruct are plain serializable holders for image entries.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang.Runtime;

[System.Serializable]
public class WindowData : kWindow
{

	[System.NonSerialized]
	public static string version = "1.0.5";

	/// <summary>
	/// Horizontal space in pixels between the two columns; it is also counted in newWidth and in
	/// the title width cap.
	/// </summary>
	public int columnGap;
	/// <summary>
	/// Height of the spacer row drawn between consecutive data rows, not after the last one.
	/// </summary>
	public int rowGap;
	/// <summary>
	/// Index into kData.language.dataXML.children that selects the node to show; a change is picked
	/// up by Update.
	/// </summary>
	public int xmlChildIndex;
	/// <summary>
	/// Selects a child of that node when its children hold their own rows (see GetNode).
	/// </summary>
	public int contentIndex;
	/// <summary>
	/// When false, CalcColumnsWidth skips text measurement and both columns fall back to their
	/// maxWidth.
	/// </summary>
	public bool autosize;
	public ItemStruct texts;
	[HideInInspector] public GUIStyle windowStyle;
	public bool readOnContentIndexChange;

	/// <summary>
	/// False means the next Update reloads title and rows; UpdateTexts only clears it.
	/// </summary>
	protected bool textsUpdated;
	/// <summary>
	/// Rows that have text in at least one column, rebuilt from scratch by GetWindowData.
	/// </summary>
	protected WindowDataStruct[] data;
	protected int currentTitleWidth;
	protected int currentColumnWidth1;
	protected int currentColumnWidth2;
	/// <summary>
	/// Column maxWidth values captured in Awake, before any skin scaling, so OnSkinChanged always
	/// scales from the same base.
	/// </summary>
	protected int originalColumnWidth1;
	protected int originalColumnWidth2;
	/// <summary>
	/// Snapshot of the inputs used in the last width pass in ContentInit; any difference triggers a
	/// new pass.
	/// </summary>
	protected int lastMaxTitleWidth;
	protected int lastMaxColumnWidth1;
	protected int lastMaxColumnWidth2;
	protected int lastXmlChildIndex;
	protected int lastContentIndex;
	protected bool lastClosable;
	protected bool lastAutosize;
	protected WindowIconType lastIconType;
	/// <summary>
	/// Total content width, column1 + gap + column2, reset in Update and possibly widened in
	/// ContentInit to fit the title bar.
	/// </summary>
	protected int newWidth;
	protected bool contentClicked;
	protected GUIHierarchyWindowData guiHierarchyWindowData;

	public WindowData() {
		// Default variables when the Window first opens
		columnGap = 10;
		rowGap = 4;
		autosize = true;
		texts = new ItemStruct();
		// Starts empty so ContentData and ReadContent loop zero times before the first load.
		data = new WindowDataStruct[0];
		lastIconType = WindowIconType.None;
	}

	public override void Awake() {
		// Saved before base.Awake so the unscaled inspector values are kept for OnSkinChanged.
		originalColumnWidth1 = texts.column1.maxWidth;
		originalColumnWidth2 = texts.column2.maxWidth;
		lastMaxColumnWidth1 = texts.column1.maxWidth;
		lastMaxColumnWidth2 = texts.column2.maxWidth;
		base.Awake();
	}

	public virtual void UpdateTexts() {
		textsUpdated = false;
	}

	/// <summary>
	/// Only stores the index; Update sees it differ from lastContentIndex and calls
	/// ContentIndexChanged.
	/// </summary>
	public virtual void SetContentIndex( object[] @params ) {
		contentIndex = RuntimeServices.UnboxInt32( (@params[0]) );
	}

	/// <summary>
	/// Also clears textsUpdated at once; Update still detects the index change and runs
	/// ContentIndexChanged.
	/// </summary>
	public virtual void SetXmlChildIndex( object[] @params ) {
		xmlChildIndex = RuntimeServices.UnboxInt32( (@params[0]) );
		UpdateTexts();
	}

	/// <summary>
	/// Builds three label styles per call (column 1, column 2, full-width) from the skin label,
	/// then draws each row using the widths computed by ContentInit.
	/// </summary>
	protected virtual void ContentData( Rect rect , bool isRTL , Event @event ) {
		GUIStyle style1 = new GUIStyle( GUI.skin.GetStyle( "Label" ) );
		GUIStyle style2 = new GUIStyle( GUI.skin.GetStyle( "Label" ) );
		GUIStyle style3 = new GUIStyle( GUI.skin.GetStyle( "Label" ) );

		// Custom text color
		if ( texts.column1.customTextColor ) {
			style1.normal.textColor = texts.column1.textColor;
		}
		if ( texts.column2.customTextColor ) {
			style2.normal.textColor = texts.column2.textColor;
		}
		if ( texts.fullWidthColumn.customTextColor ) {
			style3.normal.textColor = texts.fullWidthColumn.textColor;
		}

		// Overwrite some styles
		style1.padding = new RectOffset( 0 , 0 , 0 , 0 );
		// Padding and margin are zeroed on all three styles so each label occupies exactly the
		// width passed to GUILayout.Width.
		style2.padding = new RectOffset( 0 , 0 , 0 , 0 );
		style3.padding = new RectOffset( 0 , 0 , 0 , 0 );
		style1.margin = new RectOffset( 0 , 0 , 0 , 0 );
		style2.margin = new RectOffset( 0 , 0 , 0 , 0 );
		style3.margin = new RectOffset( 0 , 0 , 0 , 0 );
		
		// Column 1 align
		WindowHorizontalAlign windowHorizontalAlign0 = texts.column1.align;
		// Alignment mirrors under right-to-left: a Left column becomes UpperRight and a Right
		// column becomes UpperLeft, while Center stays centered.
		if ( windowHorizontalAlign0 == WindowHorizontalAlign.Left ) {
			style1.alignment = !isRTL ? TextAnchor.UpperLeft : TextAnchor.UpperRight;
		} else if ( windowHorizontalAlign0 == WindowHorizontalAlign.Center ) {
			style1.alignment = TextAnchor.UpperCenter;
		} else if ( windowHorizontalAlign0 == WindowHorizontalAlign.Right ) {
			style1.alignment = !isRTL ? TextAnchor.UpperRight : TextAnchor.UpperLeft;
		}

		// Column 2 align
		WindowHorizontalAlign windowHorizontalAlign1 = texts.column2.align;
		if ( windowHorizontalAlign1 == WindowHorizontalAlign.Left ) {
			style2.alignment = !isRTL ? TextAnchor.UpperLeft : TextAnchor.UpperRight;
		} else if ( windowHorizontalAlign1 == WindowHorizontalAlign.Center ) {
			style2.alignment = TextAnchor.UpperCenter;
		} else if ( windowHorizontalAlign1 == WindowHorizontalAlign.Right ) {
			style2.alignment = !isRTL ? TextAnchor.UpperRight : TextAnchor.UpperLeft;
		}

		// FullWidth column align
		WindowHorizontalAlign windowHorizontalAlign2 = texts.fullWidthColumn.align;
		if ( windowHorizontalAlign2 == WindowHorizontalAlign.Left ) {
			style3.alignment = !isRTL ? TextAnchor.UpperLeft : TextAnchor.UpperRight;
		} else if ( windowHorizontalAlign2 == WindowHorizontalAlign.Center ) {
			style3.alignment = TextAnchor.UpperCenter;
		} else if ( windowHorizontalAlign2 == WindowHorizontalAlign.Right ) {
			style3.alignment = !isRTL ? TextAnchor.UpperRight : TextAnchor.UpperLeft;
		}

		// The three styles are shared by all rows and row colors are never reset, so a custom
		// color set by one row stays on following rows that set none.
		for ( int i = 0; i < data.Length ; i++ ) {
			WindowDataStruct windowDataStruct = data[i];
			if ( windowDataStruct.HasData() ) {
				// A one-column row is drawn with style3, so its color1 is copied there as well.
				if ( !RuntimeServices.EqualityOperator( windowDataStruct.color1 , null ) && windowDataStruct.hasCustomColor1 ) {
					style1.normal.textColor = windowDataStruct.color1;
					if ( windowDataStruct.OneColumn() ) {
						style3.normal.textColor = windowDataStruct.color1;
					}
				}
				if ( !RuntimeServices.EqualityOperator( windowDataStruct.color2 , null ) && windowDataStruct.hasCustomColor2 ) {
					style2.normal.textColor = windowDataStruct.color2;
				}

				GUILayout.BeginHorizontal( new GUILayoutOption[]{} );
				// One-column rows span the full newWidth; two-column rows use the two column
				// widths, with data2 drawn first when right-to-left.
				if ( windowDataStruct.OneColumn() ) {
				
					GUILayout.Label( windowDataStruct.data1 , style3 , new GUILayoutOption[]{ GUILayout.Width( (float) (newWidth) ) } );
				
				} else if ( windowDataStruct.TwoColumns() ) {
					if ( isRTL ) {

						GUILayout.Label( windowDataStruct.data2 , style2 , new GUILayoutOption[]{ GUILayout.Width( (float) (currentColumnWidth2) ) } );
						GUILayout.Space( (float) (columnGap) );
						GUILayout.Label( windowDataStruct.data1 , style1 , new GUILayoutOption[]{ GUILayout.Width( (float) (currentColumnWidth1) ) } );

					} else {

						GUILayout.Label( windowDataStruct.data1 , style1 , new GUILayoutOption[]{ GUILayout.Width( (float) (currentColumnWidth1) ) } );
						GUILayout.Space( (float) (columnGap) );
						GUILayout.Label( windowDataStruct.data2 , style2 , new GUILayoutOption[]{ GUILayout.Width( (float) (currentColumnWidth2) ) } );

					}
				}
				GUILayout.EndHorizontal();
				// The spacer is rowGap tall; with rowGap 4 and three rows, two 4-pixel spacers are
				// drawn.
				if ( i < data.Length - 1 ) {
					GUILayout.BeginHorizontal( new GUILayoutOption[]{ GUILayout.Height( (float) (rowGap) ) } );
					GUILayout.Space( (float) (3) );
					GUILayout.EndHorizontal();
				}
			}
		}
	}

	/// <summary>
	/// Joins the raw, unconverted text of all rows: a one-column row adds "text " and a two-column
	/// row adds "a. b. ", so rows ("Name","Ann") and ("Note") give "Name. Ann. Note ". Newlines
	/// become spaces and the result is sent under the tag "WindowData", the same tag StopAudio uses
	/// in ContentIndexChanged and OnDisable.
	/// </summary>
	public virtual void ReadContent() {
		string window_data = string.Empty;
		foreach ( WindowDataStruct windowDataStruct in data ) {
			if ( windowDataStruct.HasData() ) {
				if ( windowDataStruct.OneColumn() ) {
					window_data = RuntimeServices.op_Addition( window_data , RuntimeServices.op_Addition( windowDataStruct.rawData1 , " " ) );
				} else if ( windowDataStruct.TwoColumns() ) {
					window_data = RuntimeServices.op_Addition( window_data , RuntimeServices.op_Addition( RuntimeServices.op_Addition( RuntimeServices.op_Addition( windowDataStruct.rawData1 , ". " ) , windowDataStruct.rawData2 ) , ". " ) );
				}
			}
		}
		k.textToSpeech.GetSpeechByType( window_data.Replace( "\n" , " " ) , "WindowData" );
	}

	public override void Update() {
		base.Update();
		// Checked before the reload below, so an index change clears textsUpdated and the new
		// content loads in the same call.
		if ( lastXmlChildIndex != xmlChildIndex || lastContentIndex != contentIndex ) {
			ContentIndexChanged();
		}
		if ( !textsUpdated ) {
			// Order matters: ConvertToRTL rewraps the rows just loaded by GetWindowData, using the
			// column widths from the previous ContentInit pass.
			GetWindowTitle();
			GetWindowData();
			ConvertToRTL();
			textsUpdated = true;
		}
		// For example widths 120 and 150 with gap 10 give 280; ContentInit may widen this again on
		// each draw.
		newWidth = (int) (currentColumnWidth1) + (int) (currentColumnWidth2) + columnGap;
		if ( guiHierarchyWindowData ) {
			guiHierarchyWindowData.SetContentWidth( origWidth , originalColumnWidth1 , originalColumnWidth2 );
		}
	}

	/// <summary>
	/// Clamp with the value itself as maximum turns a negative gap into 0 and leaves a non-negative
	/// gap unchanged.
	/// </summary>
	protected virtual void ContentInit(UnityEngine.Rect rect, bool isRTL, UnityEngine.Event @event) {

		columnGap = Mathf.Clamp( columnGap , 0 , (int) (columnGap) );
		rowGap = Mathf.Clamp( rowGap , 0 , (int) (rowGap) );

		GUIStyle iconStyle = GetCurrentIconStyle( k.data.IsRightToLeft() );
		Vector2 iconStyleSize = iconStyle.CalcSize( new GUIContent( string.Empty ) );
		GUIStyle titleLabelStyle = GUI.skin.GetStyle("Window Title Label");
		GUIStyle closeButtonStyle = GUI.skin.GetStyle("Window Close Button");
		GUIStyle windowHeaderStyle = GUI.skin.GetStyle( "Window Header" );

		float closeButtonWidth = closeButtonStyle.fixedWidth;
		// The title bar needs icon margin and width, the measured title width, and the title
		// label's margins and padding; a closable window also needs the close button's fixed
		// width.
		float titleWidth = iconStyle.margin.right + iconStyleSize.x + currentTitleWidth + titleLabelStyle.margin.left + titleLabelStyle.margin.right + titleLabelStyle.padding.left + titleLabelStyle.padding.right;
		// If the content is narrower than the title bar, the extra width goes to column 2:
		// titleWidth 300 plus a 20-pixel close button gives 320, and with column 1 at 120 and gap
		// 10 column 2 becomes 190.
		if ( !(newWidth >= (!closable ? titleWidth : titleWidth + closeButtonWidth)) ) {
			newWidth = (int) (!closable ? titleWidth : titleWidth + closeButtonWidth);
			currentColumnWidth2 = (int) (newWidth - (currentColumnWidth1 + columnGap));
		}

		if ( lastMaxColumnWidth1 != texts.column1.maxWidth || lastMaxColumnWidth2 != texts.column2.maxWidth || lastMaxTitleWidth != newWidth || lastClosable != closable || lastIconType != iconType || lastAutosize != autosize ) {
			lastMaxTitleWidth = newWidth;
			lastMaxColumnWidth1 = texts.column1.maxWidth;
			lastMaxColumnWidth2 = texts.column2.maxWidth;
			lastAutosize = autosize;
			lastClosable = closable;
			lastIconType = iconType;
			// Only the first row's text is measured; CalcTitleWidth resets the column widths that
			// CalcColumnsWidth then fills from these sizes.
			Vector2 column1Size = GUI.skin.label.CalcSize( new GUIContent(data.Length > 0 ? data[0].data1 : string.Empty) );
			Vector2 column2Size = GUI.skin.label.CalcSize( new GUIContent(data.Length > 0 ? data[0].data2 : string.Empty) );
			CalcTitleWidth();
			CalcColumnsWidth(column1Size, column2Size);
		}
		// Fetched here so it is set before Content opens the vertical group and before
		// ContentWindowResize reads its padding.
		windowStyle = GUI.skin.GetStyle( "Window Data Content" );

	}

	protected virtual void ContentWindowResize(UnityEngine.Rect rect, bool isRTL, UnityEngine.Event @event) {
		// Unity gives a valid GetLastRect only during Repaint; the rect is the vertical content
		// group closed in Content.
		if ( @event.type == EventType.Repaint ) {
			Rect lastRect = GUILayoutUtility.GetLastRect();
			ResizeToContentSize(
				newWidth + (int) (windowStyle.padding.left) + (int) (windowStyle.padding.right),
				(int) lastRect.height
			);
		}
	}

	/// <summary>
	/// Steps run in a fixed order: measure, draw inside windowStyle, check clicks against the drawn
	/// block, then resize to it.
	/// </summary>
	protected override void Content( UnityEngine.Rect rect , bool isRTL , UnityEngine.Event @event ) {
		ContentInit( rect , isRTL , @event );
		GUILayout.BeginVertical( windowStyle , new GUILayoutOption[]{} );
		ContentData( rect , isRTL , @event );
		GUILayout.EndVertical();
		if ( !contentClicked ) {
			// Both checks run in the same call, so releasing "Fire1" over the content block sets
			// contentClicked and reads the content immediately; a release outside does nothing.
			if ( GUILayoutUtility.GetLastRect().Contains( Event.current.mousePosition ) && Input.GetButtonUp( "Fire1" ) ) {
				contentClicked = true;
			}
		}
		if ( contentClicked && Input.GetButtonUp( "Fire1" ) ) {
			bool mouseIn = GUILayoutUtility.GetLastRect().Contains( Event.current.mousePosition );
			if ( mouseIn ) {
				ReadContent();
			}
			contentClicked = false;
		}
		ContentWindowResize( rect , isRTL , @event );
	}

	/// <summary>
	/// Stops any speech for the old content, records the indices so this runs once per change, and
	/// defers the reload to Update.
	/// </summary>
	protected virtual void ContentIndexChanged() {
		k.textToSpeech.StopAudio( "WindowData" );
		lastXmlChildIndex = xmlChildIndex;
		lastContentIndex = contentIndex;
		UpdateTexts();
		if ( guiHierarchyWindowData ) {
			guiHierarchyWindowData.SetContentIndex(
				contentIndex
			);
		}
	}

	/// <summary>
	/// Starts from triple dots, then reads "cim" from the selected node and again from the node
	/// GetNode(true) returns; each try swallows exceptions, so a failed lookup keeps the earlier
	/// value. rawTitle keeps the text before right-to-left conversion.
	/// </summary>
	private void GetWindowTitle() {
		title = kConstants.STRING_TRIPLE_DOTS;
		XMLNode xMLNode = null;
		try {
			xMLNode = GetNode(false);
			title = RuntimeServices.op_Addition( string.Empty , xMLNode.attributes["cim"] );
			rawTitle = title;
			if ( k.data.IsRightToLeft() ) {
				title = kConverter.TextToRTL( title );
			}
		} catch ( Exception ) {
		}
		try {
			xMLNode = GetNode(true);
			title = RuntimeServices.op_Addition( string.Empty , xMLNode.attributes["cim"] );
			rawTitle = title;
			if ( k.data.IsRightToLeft() ) {
				title = kConverter.TextToRTL( title );
			}
		} catch ( Exception ) {
		}
	}

	/// <summary>
	/// Without children the result is the node at xmlChildIndex. With children, if any child has
	/// children of its own, the node's children are treated as pages and children[contentIndex] is
	/// returned when in range; otherwise the node itself. For example a node with three children
	/// that each hold rows and contentIndex 1 yields the second child.
	/// </summary>
	private XMLNode GetNode(bool includeChildren) {
		int i;

		XMLNode xmlNode = kData.language.dataXML.children[xmlChildIndex];
		XMLNode result;
		if ( !includeChildren ) {
			result = xmlNode;
		} else {
			if ( ((XMLNode[])(xmlNode.children)).Length > 0 ) {
				i = 0;
				for ( ; i < ((XMLNode[])(xmlNode.children)).Length ; i++ ) {
					if ( ((XMLNode[])(xmlNode.children[i].children)).Length > 0 ) {
						if ( ((XMLNode[])(xmlNode.children)).Length > contentIndex ) {
							xmlNode = xmlNode.children[contentIndex];
						}
						break;
					}
				}
			}
			result = xmlNode;
		}
		return result;
	}

	/// <summary>
	/// Rebuilds data from each child of GetNode(true). Later attribute groups overwrite earlier
	/// ones: "adatok1" over "adat1", "adatok2" over "adat2", and "nolang_color1" or "nolang_color2"
	/// over the shared "nolang_color". Each group has its own try, so an exception keeps whatever
	/// that group already assigned and moves on.
	/// </summary>
	private void GetWindowData() {

		int i;

		data = new WindowDataStruct[0];
		try {
			XMLNode xMLNode = GetNode(true);
			i = 0;
			for ( ; i < xMLNode.children.Length ; i++ ) {
				WindowDataStruct windowDataStruct = new WindowDataStruct();

				try {
					windowDataStruct.data1 = RuntimeServices.op_Addition( string.Empty , xMLNode.children[i].attributes["adat1"] );
					windowDataStruct.rawData1 = RuntimeServices.op_Addition( string.Empty , xMLNode.children[i].attributes["adat1"] );
					windowDataStruct.rtl1 = kConverter.StringToBoolean( RuntimeServices.op_Addition( string.Empty , xMLNode.children[i].attributes["nolang_rtl1"] ) );
				} catch ( Exception ) {
				}
				try {
					windowDataStruct.data1 = RuntimeServices.op_Addition( string.Empty , xMLNode.children[i].attributes["adatok1"] );
					windowDataStruct.rawData1 = RuntimeServices.op_Addition( string.Empty , xMLNode.children[i].attributes["adatok1"] );
					windowDataStruct.rtl1 = kConverter.StringToBoolean( RuntimeServices.op_Addition( string.Empty , xMLNode.children[i].attributes["nolang_rtl1"] ) );
				} catch ( Exception ) {
				}
				try {
					windowDataStruct.data2 = RuntimeServices.op_Addition( string.Empty , xMLNode.children[i].attributes["adat2"] );
					windowDataStruct.rawData2 = RuntimeServices.op_Addition( string.Empty , xMLNode.children[i].attributes["adat2"] );
					windowDataStruct.rtl2 = kConverter.StringToBoolean( RuntimeServices.op_Addition( string.Empty , xMLNode.children[i].attributes["nolang_rtl2"] ) );
				} catch ( Exception ) {
				}
				try {
					windowDataStruct.data2 = RuntimeServices.op_Addition( string.Empty , xMLNode.children[i].attributes["adatok2"] );
					windowDataStruct.rawData2 = RuntimeServices.op_Addition( string.Empty , xMLNode.children[i].attributes["adatok2"] );
					windowDataStruct.rtl2 = kConverter.StringToBoolean( RuntimeServices.op_Addition( string.Empty , xMLNode.children[i].attributes["nolang_rtl2"] ) );
				} catch ( Exception ) {
				}
				try {
					windowDataStruct.color1 = kConverter.HexToColor( RuntimeServices.op_Addition( string.Empty , xMLNode.children[i].attributes["nolang_color"] ) );
					windowDataStruct.hasCustomColor1 = true;
					windowDataStruct.color2 = kConverter.HexToColor( RuntimeServices.op_Addition( string.Empty , xMLNode.children[i].attributes["nolang_color"] ) );
					windowDataStruct.hasCustomColor2 = true;
				} catch ( Exception ) {
				}
				try {
					windowDataStruct.color1 = kConverter.HexToColor( RuntimeServices.op_Addition( string.Empty , xMLNode.children[i].attributes["nolang_color1"] ) );
					windowDataStruct.hasCustomColor1 = true;
				} catch ( Exception ) {
				}
				try {
					windowDataStruct.color2 = kConverter.HexToColor( RuntimeServices.op_Addition( string.Empty , xMLNode.children[i].attributes["nolang_color2"] ) );
					windowDataStruct.hasCustomColor2 = true;
				} catch ( Exception ) {
				}
				// Rows with no text in either column are dropped; each kept row grows the array by
				// one copy.
				if ( !kUtils.StringEmpty( windowDataStruct.data1 ) || !kUtils.StringEmpty( windowDataStruct.data2 ) ) {
					data = (WindowDataStruct[]) RuntimeServices.AddArrays( typeof( WindowDataStruct ) , data , new WindowDataStruct[]{ windowDataStruct } );
				}
			}
		} catch ( Exception ) {
		}
		// Called even if loading failed, so the hierarchy window always receives the current,
		// possibly empty, rows.
		SetupGUIHierarchyWindowData();
	}

	/// <summary>
	/// Title width is the measured title, capped at column1 max + gap + column2 max: with maxes 120
	/// and 150 and gap 10 the cap is 280, so a 350-pixel title gets 280 and a 200-pixel title keeps
	/// 200. An empty title or no skin leaves 0, which falls back to the cap.
	/// </summary>
	public virtual void CalcTitleWidth() {
		GUISkin guiSkin = kService.skinManager.GetCurrentGUISkin();
		GUIStyle titleLabelStyle = GUI.skin.GetStyle("Window Title Label");
		if ( guiSkin ) {
			currentTitleWidth = 0;
			currentColumnWidth1 = 0;
			currentColumnWidth2 = 0;
			GUIStyle label = guiSkin.label;
			// The skin label's wordWrap is switched off during measurement and restored
			// afterwards.
			bool wordWrap = label.wordWrap;
			label.wordWrap = false;
			Vector2 titleSize = titleLabelStyle.CalcSize( new GUIContent( title ) );
			if ( !(titleSize.x <= (float)texts.column1.maxWidth + (float)columnGap + (float)texts.column2.maxWidth) ) {
				currentTitleWidth = (int) ((float)texts.column1.maxWidth + (float)columnGap + (float)texts.column2.maxWidth);
			} else if ( !(titleSize.x <= currentTitleWidth) ) {
				currentTitleWidth = (int) (titleSize.x);
			}
			label.wordWrap = wordWrap;
		}
		if ( currentTitleWidth == 0 ) {
			currentTitleWidth = (int) ((float)texts.column1.maxWidth + (float)columnGap + (float)texts.column2.maxWidth);
		}
	}

	/// <summary>
	/// With autosize, each two-column row applies the same first-row sizes, so each column becomes
	/// its measured width capped at maxWidth: 80 against a max of 120 gives 80, 200 gives 120. A
	/// width still 0 afterwards falls back to maxWidth.
	/// </summary>
	public virtual void CalcColumnsWidth(UnityEngine.Vector2 size1, UnityEngine.Vector2 size2) {
		int i;

		if ( autosize ) {
			i = 0;
			for ( ; i < data.Length ; i++ ) {
				WindowDataStruct windowDataStruct = data[i];
				bool hasData = windowDataStruct.HasData();
				bool twoColumns = windowDataStruct.TwoColumns();
				if ( hasData && twoColumns ) {
					if ( !(size1.x <= (float) (texts.column1.maxWidth)) ) {
						currentColumnWidth1 = (int) (texts.column1.maxWidth);
					} else if ( !(size1.x <= (float) (currentColumnWidth1)) ) {
						currentColumnWidth1 = (int) (size1.x);
					}
					if ( !(size2.x <= (float) (texts.column2.maxWidth)) ) {
						currentColumnWidth2 = (int) (texts.column2.maxWidth);
					} else if ( !(size2.x <= (float) (currentColumnWidth2)) ) {
						currentColumnWidth2 = (int) (size2.x);
					}
				}
			}
		}
		if ( currentColumnWidth1 == 0 ) {
			currentColumnWidth1 = (int) (texts.column1.maxWidth);
		}
		if ( currentColumnWidth2 == 0 ) {
			currentColumnWidth2 = (int) (texts.column2.maxWidth);
		}
	}

	/// <summary>
	/// Runs only with a skin and a right-to-left language. Rows flagged rtl1 or rtl2 are rebuilt
	/// from their raw text, so repeated calls do not convert twice; one-column rows wrap at the
	/// full content width, two-column rows at their own column width.
	/// </summary>
	private void ConvertToRTL() {
		GUISkin guiSkin = k.skinManager.GetCurrentGUISkin();
		if ( guiSkin && kService.data.IsRightToLeft() ) {
			for ( int i = 0; i < data.Length ; i++ ) {
				WindowDataStruct windowDataStruct = data[i];
				if ( windowDataStruct.HasData() ) {
					if ( windowDataStruct.OneColumn() ) {
						if ( windowDataStruct.rtl1 ) {
							if ( kService.data.IsRightToLeft() ) {
								windowDataStruct.data1 = kConverter.TextToRTL( windowDataStruct.rawData1 , (float) (currentColumnWidth1 + currentColumnWidth2 + columnGap) , guiSkin.label );
							} else {
								windowDataStruct.data1 = kConverter.WordWrap( windowDataStruct.rawData1 , (float) (currentColumnWidth1 + currentColumnWidth2 + columnGap) , guiSkin.label );
							}
						}
					} else {
						if ( windowDataStruct.rtl1 ) {
							if ( kService.data.IsRightToLeft() ) {
								windowDataStruct.data1 = kConverter.TextToRTL( windowDataStruct.rawData1 , (float) (currentColumnWidth1) , guiSkin.label );
							} else {
								windowDataStruct.data1 = kConverter.WordWrap( windowDataStruct.rawData1 , (float) (currentColumnWidth1) , guiSkin.label );
							}
						}
						if ( windowDataStruct.rtl2 ) {
							if ( kService.data.IsRightToLeft() ) {
								windowDataStruct.data2 = kConverter.TextToRTL( windowDataStruct.rawData2 , (float) (currentColumnWidth2) , guiSkin.label );
							} else {
								windowDataStruct.data2 = kConverter.WordWrap( windowDataStruct.rawData2 , (float) (currentColumnWidth2) , guiSkin.label );
							}
						}
					}
				}
			}
		}
	}

	public override void OnDisable() {
		if ( k.textToSpeech ) {
			k.textToSpeech.StopAudio( "WindowData" );
		}
		// Resets widths and their snapshot to the current maxWidth so a reopened window starts
		// from the maximum widths.
		currentColumnWidth1 = (int) (texts.column1.maxWidth);
		currentColumnWidth2 = (int) (texts.column2.maxWidth);
		lastMaxColumnWidth1 = (int) (texts.column1.maxWidth);
		lastMaxColumnWidth2 = (int) (texts.column2.maxWidth);
		base.OnDisable();
	}

	public override void OnLanguageChanged( object[] @params ) {
		// Before initialization nothing is loaded yet; afterwards the reload is deferred to
		// Update.
		if ( initialized ) {
			UpdateTexts();
		}
	}

	public virtual void OnSkinChanged( object[] @params ) {
		// Scales from the Awake values, not the current ones, so repeated skin changes do not
		// compound: 120 at skinSize 1.5 gives 180. ContentInit sees the changed maxWidth and
		// recomputes.
		texts.column1.maxWidth = (int) (originalColumnWidth1 * kGlobals.skinSize);
		texts.column2.maxWidth = (int) (originalColumnWidth2 * kGlobals.skinSize);
	}

	public virtual void SetGUIHierarchyWindowData( GUIHierarchyWindowData _guiHierarchyWindow ) {
		// Stores the GUIHierarchyWindowData component found on the given object's GameObject.
		guiHierarchyWindowData = (GUIHierarchyWindowData) (_guiHierarchyWindow.gameObject.GetComponent( typeof( GUIHierarchyWindowData ) ));
	}

	public virtual void SetupGUIHierarchyWindowData() {
		// Passes the current index, both titles and the row array; nothing is sent until a
		// hierarchy window has been set.
		if ( guiHierarchyWindowData ) {
			guiHierarchyWindowData.AddContentData(
				contentIndex,
				title,
				rawTitle,
				data
			);
		}
	}

	public override Type GetGUIHierarchyWindowType() {
		return typeof( GUIHierarchyWindowData );
	}


}

/// <summary>
/// Holds a list of image entries; AddImage grows the array by copying it with the new entry
/// appended.
/// </summary>
[System.Serializable]
public class WindowImageGroupStruct {

	public WindowImageStruct[] imageData;

	public WindowImageGroupStruct() {
		imageData = new WindowImageStruct[0];
	}

	public virtual void AddImage( WindowImageStruct image ) {
		imageData = (WindowImageStruct[]) RuntimeServices.AddArrays( typeof( WindowImageStruct ) , imageData , new WindowImageStruct[]{ image } );
	}

}

[System.Serializable]
public class WindowImageStruct {

	public string title;
	public string rawTitle;
	public string filePath;
	public Texture image;
	public int internalImageIndex;
	public bool multiLanguage;
	private string label;
	public WindowImageLoadingState loadingState;

	private bool initialized;

	/// <summary>
	/// Sets internalImageIndex to -1 and loadingState to None, then stores the given texts and
	/// path.
	/// </summary>
	public WindowImageStruct( string _title , string _rawTitle , string _filePath ) {
		if ( !initialized ) {
			internalImageIndex = -1;
			loadingState = WindowImageLoadingState.None;
			initialized = true;
		}
		title = _title;
		rawTitle = _rawTitle;
		filePath = _filePath;
		internalImageIndex = -1;
	}

	/// <summary>
	/// Same as the other constructor but uses the title as rawTitle too.
	/// </summary>
	public WindowImageStruct( string _title , string _filePath ) {
		if ( !initialized ) {
			internalImageIndex = -1;
			loadingState = WindowImageLoadingState.None;
			initialized = true;
		}
		title = _title;
		rawTitle = _title;
		filePath = _filePath;
		internalImageIndex = -1;
	}

	/// <summary>
	/// label is private, so these two methods are its only way in and out.
	/// </summary>
	public virtual void SetLabel(string _label) {
		label = _label;
	}

	public virtual string GetLabel()
	{
		return label;
	}

}
