/*
 * Displays an info entry as a scrollable list of parsed HTML blocks (headings, paragraphs, images,
 * captions) and lets the user select paragraphs and copy them with Ctrl+C. SetInfo takes an
 * InfoStruct or raw HTML and clears the previous state. SetHtmlText then parses the text into
 * htmlBlocks, builds one InfoPageBlockState per block at the same index, word-wraps right-to-left,
 * Japanese, Chinese and Korean text, and starts image loads. Content draws the blocks on each GUI
 * pass and turns a mouse down and up at the same spot over a paragraph into a click that toggles
 * its selection; Update handles clicks set by ClickPageBlock. GetInfo, GetInfoTexts and
 * GetSelectedText read from unwrappedHtmlBlocks, so they return the parsed source text and not the
 * wrapped display text.
 */
using System;
using LitJson;
using Debug = UnityEngine.Debug;

[System.Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Service/GUI/InfoPage")]
public class
kInfoPage
:
kPage
{
	//
	// Variables
	//
	private HTMLBlock[]			htmlBlocks							= new HTMLBlock[0];
	/// <summary>
	/// Holds one state per entry of htmlBlocks at the same index, with click and selection flags
	/// and mouse positions. SetHtmlText and ClearInfo rebuild it together with both block arrays so
	/// the indexes stay aligned.
	/// </summary>
	private InfoPageBlockState[]		infoPageBlockStates						= new InfoPageBlockState[0];
	/// <summary>
	/// Source text for word wrapping and copying; for right-to-left, Japanese, Chinese and Korean
	/// it is a separate parse, otherwise the same array as htmlBlocks.
	/// </summary>
	private HTMLBlock[]			unwrappedHtmlBlocks						= new HTMLBlock[0];
	/// <summary>
	/// The info shown now. It is null when raw HTML was set; HasInfo is then false, and UpdateTexts
	/// falls back to the current control button's info.
	/// </summary>
	private InfoStruct			currentInfo							= null;

	/// <summary>
	/// Built lazily in Content from the "HTML p" style, and set back to null on a skin or language
	/// change so the next Content rebuilds it.
	/// </summary>
	public UnityEngine.GUIStyle		paragraphStyle;
	public UnityEngine.GUIStyle		paragraphSelectedStyle;
	/// <summary>
	/// The background of the selected paragraph style; OnSkinChanged reloads it from the new skin.
	/// </summary>
	public UnityEngine.Texture2D		selectedBackground;

	/// <summary>
	/// A latch so that holding Ctrl+C copies only once; see the key handling at the end of Content
	/// for when it is reset.
	/// </summary>
	public bool				textCopiedToClipboard						= false;

	/// <summary>
	/// Optional second view. Once set through SetGUIHierarchyInfoPage, SetInfo(InfoStruct) also
	/// passes the info to it.
	/// </summary>
	private GUIHierarchyInfoPage		guiHierarchyInfoPage						= null;
	//
	// Methods
	//
	public override void
	Awake
	( )
	{
		base.Awake( );
		
		id	= kConstants.PAGE_ID_INFO;
	}
	
	public override void
	Update
	( )
	{
		base.Update( );

		// Handles clicks flagged outside Content, for example by ClickPageBlock. A click flips the
		// selection, but a block whose text is empty always ends up unselected.
		for( int i = 0; i < infoPageBlockStates.Length; i++ )
		if( infoPageBlockStates[i].clicked ) {
			infoPageBlockStates[i].selected = !infoPageBlockStates[i].selected && !kUtils.StringEmpty( ( htmlBlocks[i] as HTMLText ).text );

			bool selectedParagraphHasBlock = ( htmlBlocks[i] as HTMLText ).text.IndexOf( "<b>" ) > -1;

			if( infoPageBlockStates[i].selected && selectedParagraphHasBlock ) {
			} else {
				bool deselectedParagraph = false;

				for( int j = 0; j < infoPageBlockStates.Length; j++ ) if( infoPageBlockStates[j].selected ) {
					selectedParagraphHasBlock = ( htmlBlocks[j] as HTMLText ).text.IndexOf( "<b>" ) > -1;
					if( selectedParagraphHasBlock ) deselectedParagraph = true;
				}

				if( !deselectedParagraph ) {
				}
			}

			// Clears the flag so each click is handled only once.
			infoPageBlockStates[i].clicked = false;
		}
	}
	
	public virtual void
	ClickPageBlock
	( int index )
	{
		// Clicks are ignored in VR headset mode, and so is an index at or past the number of block
		// states.
		if( kGlobals.vrHeadsetMode ) return;

		if( index < infoPageBlockStates.Length ) {
			infoPageBlockStates[index].clicked = true;
		}
	}
	
	public virtual bool
	IsPageBlockSelected
	( int index )
	{
		// An index at or beyond the number of blocks reports false.
		if( index < infoPageBlockStates.Length ) {
			if( infoPageBlockStates[index].selected ) return true;
		}
		
		return false;
	}
	
	public override void
	Initialize
	( )
	{
		// The shared info list is built only on this page's first initialization, before base
		// initialization runs.
		if( !initialized ) {
			kService.infos.Initialize( );
		}
		
		

		base.Initialize( );
		
		// title
		k.guiTextDataManager.infoPage.title = new GUITextData( );
		title = k.guiTextDataManager.infoPage.title;

		title.SetText( GetPageTitle( ) );

		// The page starts with the info of the current control button.
		if( k.controlButtons.GetCurrentButton( ) != null ) UpdateTexts( );
	}
	
	
	public virtual void
	SetInfo
	( InfoStruct info )
	{
		// A null info is ignored and leaves the current content in place.
		if( info != null ) {
			// ClearInfo nulls currentInfo, so it must run before the assignment. currentInfo must
			// be set before SetHtmlText, which passes it to the text data manager.
			ClearInfo( );

			currentInfo = info;

			SetHtmlText( info.label.GetText( ) );

			guiUpdated	= false;

			k.guiTextDataManager.infoPage.SetInfo( info );
			
			if( guiHierarchyInfoPage != null ) guiHierarchyInfoPage.SetInfo( info, true );
		}
	}
	
	public virtual void
	SetInfo
	( String htmlString )
	{
		// Shows raw HTML with no InfoStruct. SetHtmlText does nothing for empty text, so
		// SetInfo(String.Empty) leaves a blank page after ClearInfo.
		ClearInfo( );

		currentInfo	= null;
		SetHtmlText( htmlString );

		guiUpdated	= false;
	}


	public virtual void
	ClearInfo
	( )
	{
		// Empties all three arrays together so their indexes stay aligned.
		htmlBlocks	= new HTMLBlock[0];
		unwrappedHtmlBlocks	= new HTMLBlock[0];
		infoPageBlockStates	= new InfoPageBlockState[0];
		currentInfo	= null;

		ResetScrollPosition( );
	}
	
	
	public virtual bool
	HasInfo
	( )
	{
		// True only when an InfoStruct is set and its text produced at least one block. Raw HTML
		// set through SetInfo(String) never counts.
		if( currentInfo != null )
		{	
			if( htmlBlocks.Length > 0 ) return true;
		}

		return false;
	}
	

	public override void
	UpdateTexts
	( )
	{
		// Reloads all info texts for the current language, then fetches the shown info again by id
		// so the page picks up the new text. With no current info it uses the current control
		// button's info id. An id with no match gives a blank page.
		if( kService.infos.initialized )
		{
			kService.infos.UpdateTexts( );
			
			InfoStruct info = null;
			
			if( currentInfo != null ) info = kService.infos.GetInfo( currentInfo.id );
			else info = k.infos.GetInfo( k.controlButtons.GetCurrentButton( ).infoId );
			
			if( info != null ) SetInfo( info );
			else SetInfo( String.Empty );
		}
	}
	
	public override void
	Hide
	( )
	{
		base.Hide( );

		// Drops every click and selection, so the page reopens with nothing selected.
		foreach( InfoPageBlockState infoPageBlockState in infoPageBlockStates ) {
			infoPageBlockState.clicked = false;
			infoPageBlockState.selected = false;
		}
	}

	public override void
	HideImmediate
	( )
	{
		base.HideImmediate( );
		
		foreach( InfoPageBlockState infoPageBlockState in infoPageBlockStates ) {
			infoPageBlockState.clicked = false;
			infoPageBlockState.selected = false;
		}
	}
	
	
	public virtual void
	SetDefaultWidth
	( object[] @params )
	{
		// Message-style overload: the first parameter must be a boxed int, or the cast throws.
		int width = (int)@params[0];
		SetDefaultWidth( width );
	}

	public virtual void
	SetDefaultWidth
	( int _defaultWidth )
	{
		defaultWidth = _defaultWidth;

		// Only a positive currentPositionX is moved to the new width; zero or less is left alone.
		if( currentPositionX > 0 ) currentPositionX = defaultWidth;
	}
	
	public override UnityEngine.GUIStyle
	GetPageStyle
	( )
	{
		UnityEngine.GUISkin guiSkin = kService.skinManager.GetCurrentGUISkin( );

		// The skin style is copied so the fixed width changes only this copy. A defaultWidth below
		// zero keeps the skin's own width.
		UnityEngine.GUIStyle style = new UnityEngine.GUIStyle( guiSkin.GetStyle( GetPageStylePrefix( ) ) );
		
		if( defaultWidth > -1 ) style.fixedWidth = defaultWidth;

		return style;
	}
	
	
	public virtual void
	HideInfoPage
	( )
	{
		HideImmediate( );
	}
	
	
	private void
	SetHtmlText
	( String htmlString )
	{
		// Input that kUtils.StringEmpty rejects changes nothing.
		if( !kUtils.StringEmpty( htmlString ) ) {
			htmlBlocks			= kHTML.Parse( htmlString, k.data.IsRightToLeft( ) );

			// WordWrapBlocks overwrites the text in htmlBlocks, so a separate parse keeps the
			// source text intact for copying and for wrapping again after a skin change.
			if( k.data.IsRightToLeft( ) || kService.data.languageId == kConstants.LANGUAGE_JA || kService.data.languageId == kConstants.LANGUAGE_ZH || kService.data.languageId == kConstants.LANGUAGE_KO ) unwrappedHtmlBlocks = kHTML.Parse( htmlString, k.data.IsRightToLeft( ) );
			else unwrappedHtmlBlocks = htmlBlocks;

			// Builds the states one per block in block order, resizing the array once per block.
			infoPageBlockStates			= new InfoPageBlockState[0];
			foreach( HTMLBlock htmlBlock in htmlBlocks ) {
				System.Array.Resize( ref infoPageBlockStates, infoPageBlockStates.Length + 1 );
				infoPageBlockStates[infoPageBlockStates.Length - 1] = new InfoPageBlockState( htmlBlock );
			}

			// Wrapping needs the final block arrays. The text data manager then receives the
			// wrapped blocks, after the image loads have started.
			WordWrapBlocks( );

			LoadExternalImages( );

			ResetScrollPosition( );

			k.guiTextDataManager.infoPage.SetHtmlBlocks( currentInfo, htmlBlocks );
		}
	}
	
	
	private void
	WordWrapBlocks
	( )
	{
		// Rewrites the display text of headings, paragraphs and captions from their unwrapped
		// copies at the same index. It reads from unwrappedHtmlBlocks each time, so running it
		// again wraps the source text and not earlier output. Nothing happens without a skin, or
		// for languages that use no second parse.
		UnityEngine.GUISkin guiSkin = kService.skinManager.GetCurrentGUISkin( );
		
		bool isRTL = kService.data.IsRightToLeft( );
				
		if( guiSkin ) {
			int contentMaxWidth = GetContentMaxWidth( );
			
			for( int i = 0; i < htmlBlocks.Length; i++ ) {
				System.Type type = htmlBlocks[i].GetType( );
				
				if( type == typeof( HTMLHeading ) ) {
					HTMLHeading htmlHeading		= htmlBlocks[i] as HTMLHeading;
					HTMLHeading unwrappedHeading	= unwrappedHtmlBlocks[i] as HTMLHeading;

					// Right-to-left is checked first, so it takes priority over the language
					// checks. The style name joins "HTML h" with the level, so level 2 gives "HTML
					// h2", the same style Content draws the heading with.
					if( isRTL ) htmlHeading.text = kConverter.TextToRTL( unwrappedHeading.text, contentMaxWidth, guiSkin.GetStyle( "HTML h" + unwrappedHeading.level ) );
					else if( kService.data.languageId == kConstants.LANGUAGE_JA || kService.data.languageId == kConstants.LANGUAGE_ZH || kService.data.languageId == kConstants.LANGUAGE_KO ) htmlHeading.text = kConverter.WordWrap( unwrappedHeading.text, contentMaxWidth, guiSkin.GetStyle( "HTML h" + unwrappedHeading.level ) );

					htmlBlocks[i] = htmlHeading;
				} else if( type == typeof( HTMLText ) ) {
					HTMLText htmlText = htmlBlocks[i] as HTMLText;
					HTMLText unwrappedText = unwrappedHtmlBlocks[i] as HTMLText;

					if( isRTL ) htmlText.text = kConverter.TextToRTL( unwrappedText.text, contentMaxWidth, guiSkin.GetStyle( "HTML p" ) );
					else if( kService.data.languageId == kConstants.LANGUAGE_JA || kService.data.languageId == kConstants.LANGUAGE_ZH || kService.data.languageId == kConstants.LANGUAGE_KO ) htmlText.text = kConverter.WordWrap( unwrappedText.text, contentMaxWidth, guiSkin.GetStyle( "HTML p" ) );

					htmlBlocks[i] = htmlText;
				} else if( type == typeof( HTMLImageCaption ) ) {
					HTMLImageCaption htmlImageCaption		= htmlBlocks[i] as HTMLImageCaption;
					HTMLImageCaption unwrappedImageCaption	= unwrappedHtmlBlocks[i] as HTMLImageCaption;
					
					if( isRTL ) htmlImageCaption.text = kConverter.TextToRTL( unwrappedImageCaption.text, contentMaxWidth, guiSkin.GetStyle( "HTML p lex-kep" ) );
					else if( kService.data.languageId == kConstants.LANGUAGE_JA || kService.data.languageId == kConstants.LANGUAGE_ZH || kService.data.languageId == kConstants.LANGUAGE_KO ) htmlImageCaption.text = kConverter.WordWrap( unwrappedImageCaption.text, contentMaxWidth, guiSkin.GetStyle( "HTML p lex-kep" ) );
					
					htmlBlocks[i] = htmlImageCaption;
				}
			}
		}
	}
	
	
	private void
	LoadExternalImages
	( )
	{
		// In External mode, a loaded file is used at once and a missing one is requested;
		// OnExternalLoaded fills in the image when it arrives. In Internal mode, the image is
		// looked up by name in the shared internal files and then in the current language's files.
		// If neither has it, the block stays without a texture.
		for( int i = 0; i < htmlBlocks.Length; i++ )
		if( htmlBlocks[i].GetType( ) == typeof( HTMLImage ) ) {
			HTMLImage htmlImage = htmlBlocks[i] as HTMLImage;
			
			DataAccessMode dataAccessMode = kService.dataSource.accessMode;
			if( dataAccessMode == DataAccessMode.External ) {
				String filename = htmlImage.src;
				
				if( kService.external.IsLoaded( filename ) ) htmlImage.image = kExternal.files[filename].texture;
				else kService.external.LoadTexture( filename, filename );
			} else if( dataAccessMode == DataAccessMode.Internal ) {
				String name = kUtils.ExtractName( htmlImage.src );
				
				UnityEngine.Texture2D texture = kService.dataSource.internalFiles.GetImage( name );
				
				if( !texture ) {
					InternalFileLanguageStruct internalLanguageFiles = kService.dataSource.GetInternalLanguageFiles( kData.language.id );
					if( internalLanguageFiles != null ) texture = internalLanguageFiles.GetImage( name );
				}
				
				if( texture ) htmlImage.image = texture;
			}
		}
	}
	
	
	protected override void
	Content
	( bool isRTL, UnityEngine.Event @event )
	{
		base.Content( isRTL, @event );


		// Building a GUIStyle from a style name looks it up in the current GUI skin, so this
		// happens inside drawing.
		if( paragraphStyle == null ) paragraphStyle = new UnityEngine.GUIStyle( "HTML p" );

		if( paragraphSelectedStyle == null ) {
			paragraphSelectedStyle = new UnityEngine.GUIStyle( "HTML p" );
			paragraphSelectedStyle.normal.background = selectedBackground;
			paragraphSelectedStyle.normal.textColor = UnityEngine.Color.white;
		}


		if( htmlBlocks.Length > 0 ) {
			for( int i = 0; i < htmlBlocks.Length; i++ ) {
				System.Type type = htmlBlocks[i].GetType( );

				if( type == typeof( HTMLHeading ) ) {
					UnityEngine.GUILayout.Label( ( htmlBlocks[i] as HTMLHeading ).text, "HTML h" + ( htmlBlocks[i] as HTMLHeading ).level );
				} else if( type == typeof( HTMLText ) ) {
					bool isParagraphSelected = false;
					if( infoPageBlockStates[i] != null ) isParagraphSelected = infoPageBlockStates[i].selected;

					// Copies the style so the margin changes below affect only this paragraph.
					UnityEngine.GUIStyle style = new UnityEngine.GUIStyle( !isParagraphSelected ? paragraphStyle : paragraphSelectedStyle );

					// Pieces of a split paragraph drop the margins between them so they read as
					// one paragraph: a begin piece loses its bottom margin, a middle piece both,
					// and an end piece its top.
					if( (htmlBlocks[i] as HTMLText).type == HTMLTextType.ParagraphBegin ) {
						style.margin.bottom = 0;
					} else if( (htmlBlocks[i] as HTMLText).type == HTMLTextType.ParagraphMiddle ) {
						style.margin.bottom = 0;
						style.margin.top = 0;
					} else if( (htmlBlocks[i] as HTMLText).type == HTMLTextType.ParagraphEnd ) {
						style.margin.top = 0;
					}

					UnityEngine.GUILayout.Label( ( htmlBlocks[i] as HTMLText ).text, style );

					UnityEngine.Rect lastRect = UnityEngine.GUILayoutUtility.GetLastRect( );
					
					// Skips hit-testing during the layout pass, when GetLastRect returns a
					// placeholder rect.
					if( lastRect.width <= 1 || lastRect.height <= 1 ) continue;
					
					// A click needs the mouse down and up at exactly the same position inside the
					// paragraph. Any movement between them, or a release outside, gives no click.
					if( UnityEngine.Event.current.type == UnityEngine.EventType.MouseDown )
					if( lastRect.Contains( UnityEngine.Event.current.mousePosition ) )
					if( infoPageBlockStates[i] != null ) {
						infoPageBlockStates[i].mouseDownPosition	= UnityEngine.Event.current.mousePosition;
						infoPageBlockStates[i].mouseUpPosition		= UnityEngine.Vector2.zero;
					}
					
					if( UnityEngine.Event.current.type == UnityEngine.EventType.MouseUp )
					if( lastRect.Contains( UnityEngine.Event.current.mousePosition ) )
					if( infoPageBlockStates[i] != null ) {
						infoPageBlockStates[i].mouseUpPosition = UnityEngine.Event.current.mousePosition;
						
						if( infoPageBlockStates[i].mouseDownPosition == infoPageBlockStates[i].mouseUpPosition ) infoPageBlockStates[i].clicked = true;
					}

					// A mouse click is handled here during drawing, so the selection changes in
					// the same GUI pass.
					if( infoPageBlockStates[i].clicked ) {
						infoPageBlockStates[i].selected = !infoPageBlockStates[i].selected && !kUtils.StringEmpty( ( htmlBlocks[i] as HTMLText ).text );

						bool selectedParagraphHasBlock = ( htmlBlocks[i] as HTMLText ).text.IndexOf( "<b>" ) > -1;

						if( infoPageBlockStates[i].selected && selectedParagraphHasBlock ) {
						} else {
							bool deselectedParagraph = false;

							for( int j = 0; j < infoPageBlockStates.Length; j++ ) if( infoPageBlockStates[j].selected ) {
								selectedParagraphHasBlock = ( htmlBlocks[j] as HTMLText ).text.IndexOf( "<b>" ) > -1;
								if( selectedParagraphHasBlock ) deselectedParagraph = true;
							}

							if( !deselectedParagraph ) {
							}
						}

						infoPageBlockStates[i].clicked = false;
					}
				} else if( type == typeof( HTMLImage ) ) {
					UnityEngine.GUIStyle customStyle = UnityEngine.GUI.skin.GetStyle( "HTML img" );
					HTMLImage htmlImage = htmlBlocks[i] as HTMLImage;

					UnityEngine.GUILayout.BeginHorizontal( );
					UnityEngine.GUILayout.FlexibleSpace( );

					if( htmlImage.image ) {
						// A size attribute of zero or less falls back to the texture's own size.
						// Width is scaled by skinSize and capped at the scroll area's width, and
						// height keeps the aspect ratio: a 400x200 image with skinSize 1.5 in a
						// 500-wide area becomes 500 by 250.
						int w = htmlImage.width <= 0 ? htmlImage.image.width : htmlImage.width;
						int h = htmlImage.height <= 0 ? htmlImage.image.height : htmlImage.height;

						int width = (int)UnityEngine.Mathf.Min( w * kGlobals.skinSize, contentScrollRect.width );
						int height = (int)( width * ( (float)h / (float)w ) );

						// The shared "HTML img" style holds the texture only for this Box and is
						// cleared afterwards, so other uses of the style show no image.
						customStyle.normal.background = htmlImage.image;

						UnityEngine.GUILayout.Box( "", customStyle, UnityEngine.GUILayout.Width( width ), UnityEngine.GUILayout.Height( height ) );

						customStyle.normal.background = null;
					}

					UnityEngine.GUILayout.FlexibleSpace( );
					UnityEngine.GUILayout.EndHorizontal( );
				} else if( type == typeof( HTMLImageCaption ) ) {
					UnityEngine.GUILayout.Label( ( htmlBlocks[i] as HTMLImageCaption ).text, "HTML p lex-kep" );
				}
			}
		}

		// Copies the selected paragraphs with tags removed. The else belongs to the innermost if,
		// so the latch is reset only by a later Control key-down that is not C or that comes while
		// the text hint is shown.
		UnityEngine.Event evt = UnityEngine.Event.current;
		if( evt.type == UnityEngine.EventType.KeyDown )
		if( evt.control )
		if( evt.keyCode == UnityEngine.KeyCode.C && !k.textHint.enabled ) {
			if( !textCopiedToClipboard ) {
				textCopiedToClipboard = true;

				kUtils.CopyTextToClipboard( kConverter.RemoveTags( GetSelectedText( ) ) );
			}
		} else textCopiedToClipboard = false;
	}
	
	
	public virtual void
	OnExternalLoaded
	( object[] @params )
	{
		// The parameters are the file name at 0, the file type at 2 and the loaded file at 3. Only
		// textures matter, and every image block whose src equals the name gets the texture, so
		// repeated images all update.
		String filename = (String)@params[0];
		FileType fileType = (FileType)@params[2];
		ExternalFileStruct fileStruct = @params[3] as ExternalFileStruct;

		if( fileType == FileType.Texture ) {
			for( int i = 0; i < htmlBlocks.Length; i++ )
			if( htmlBlocks[i].GetType( ) == typeof(HTMLImage) )
			if( filename == ( htmlBlocks[i] as HTMLImage ).src ) ( htmlBlocks[i] as HTMLImage ).image = fileStruct.texture;
		}
	}
	
	
	public override void
	OnSkinChanged
	( object[] @params )
	{
		base.OnSkinChanged( @params );


		paragraphStyle = null;	// remove lingering style reference so we can delay loading the correct skin's style until the start of the next Content( )
		paragraphSelectedStyle = null;
		
		// The text is wrapped again because the wrapping widths come from the skin's styles.
		selectedBackground			= k.skinManager.LoadTextureFromSkin( "GUI Help Link" );
		
		
		
		WordWrapBlocks( );
	}
	
	
	public override void
	OnLanguageChanged
	( object[] @params )
	{
		base.OnLanguageChanged( @params );
		
		paragraphStyle = null;
		paragraphSelectedStyle = null;
	}
	
	
	public virtual String
	GetInfo
	( )
	{
		// Joins the unwrapped text into one string: headings and captions end with ". ",
		// paragraphs end with a space, and images add nothing. A heading "Intro" followed by a
		// paragraph "Hi" gives "Intro. Hi ".
		String info = String.Empty;
		
		for( int i = 0; i < unwrappedHtmlBlocks.Length; i++ ) {
			System.Type type = unwrappedHtmlBlocks[i].GetType( );
			
			if( type == typeof( HTMLHeading ) ) {
				HTMLHeading head = unwrappedHtmlBlocks[i] as HTMLHeading;
				
				info += head.text + ". ";
			} else if( type == typeof( HTMLText ) ) {
				HTMLText text = unwrappedHtmlBlocks[i] as HTMLText;
				
				info += text.text + " ";
			} else if( type == typeof( HTMLImageCaption ) ) {
				HTMLImageCaption imageCaption = unwrappedHtmlBlocks[i] as HTMLImageCaption;
				
				info += imageCaption.text + ". ";
			}
		}
		
		return info;
	}
	
	
	public virtual String[]
	GetInfoTexts
	( )
	{
		// Returns the unwrapped paragraph texts in order. The array is empty when HasInfo is
		// false, which includes raw HTML set without an InfoStruct.
		String[] infoTexts = new String[0];
		
		if( HasInfo( ) ) {
			for( int i = 0; i < unwrappedHtmlBlocks.Length; i++ ) {
				if( unwrappedHtmlBlocks[i].GetType( ) == typeof( HTMLText ) ) {
					HTMLText text = unwrappedHtmlBlocks[i] as HTMLText;
					System.Array.Resize( ref infoTexts, infoTexts.Length + 1 );
					infoTexts[infoTexts.Length - 1] = text.text;
				}
			}
		}
		
		return infoTexts;
	}

	public virtual String GetSelectedText()
	{
		// Selected paragraphs are separated by a blank line, and each piece gets a trailing space.
		// For "A" then "B" this builds "A " and then "A " plus two newlines plus "B ", and Trim
		// removes only the last space.
		String selectedInfo = String.Empty;

		for( int i = 0; i < unwrappedHtmlBlocks.Length; i++ ) {
			if( unwrappedHtmlBlocks[i].GetType( ) == typeof( HTMLText ) ) if( infoPageBlockStates[i] != null ) if( infoPageBlockStates[i].selected ) {
				selectedInfo = selectedInfo + ( !kUtils.StringEmpty( selectedInfo ) ? "\n\n" + ( unwrappedHtmlBlocks [i] as HTMLText ).text : ( unwrappedHtmlBlocks[i] as HTMLText ).text ) + " ";
			}
		}
		
		return selectedInfo.Trim( );
	}

	public virtual void
	SetGUIHierarchyInfoPage
	( GUIHierarchyInfoPage _guiHierarchyInfoPage )
	{
		guiHierarchyInfoPage = _guiHierarchyInfoPage;
	}

	public virtual int[] GetSelectedTextParagraphIds()
	{
		// Returns block indexes of the selected paragraphs in ascending order. These are the same
		// indexes that ClickPageBlock and IsPageBlockSelected take.
		int[] selectedParagraphIds = new int[0];

		for( int i = 0; i < unwrappedHtmlBlocks.Length; i++ ) {
			if( unwrappedHtmlBlocks[i].GetType( ) == typeof( HTMLText ) ) if( infoPageBlockStates[i] != null ) if( infoPageBlockStates[i].selected ) {
				System.Array.Resize( ref selectedParagraphIds, selectedParagraphIds.Length + 1 );
				selectedParagraphIds[selectedParagraphIds.Length - 1] = i;
			}
		}

		return selectedParagraphIds;
	}
}
