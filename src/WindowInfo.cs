/*
 * Shows a window of stacked info items (header, text or image) loaded from XML. A window holds
 * several content pages, and contentIndex selects the page to draw. LoadTextsFromXML builds
 * WindowInfoContentData entries from the XML node picked by xmlChildIndex and passes them to the
 * hierarchy window. Each GUI pass, DrawContent renders the selected page in itemOrder and adds up
 * the drawn heights in cumulativeRect. Update then reloads the page's images, resizes the window
 * to that height and pushes any change of contentIndex. GetAllText gathers the same texts into one
 * string for text-to-speech.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable()]
public class WindowInfo : WindowBase
{
	[System.NonSerialized()]
	public static string version = "1.0.4";
	public bool balanceItemSizes;
	/// <summary>
	/// Extra height, in pixels before scaling by kGlobals.skinSize, added to each item's layout
	/// height.
	/// </summary>
	public int textPadding;
	public WindowInfoContentData[] data;
	public int contentIndex;
	/// <summary>
	/// Index pushed on the last Update. It lets a change to contentIndex made outside
	/// SetContentIndex still reach the hierarchy window.
	/// </summary>
	protected int lastContentIndex;
	protected GUIStyle titleStyle;
	protected GUIStyle textStyle;
	protected GUIStyle separatorStyle;
	protected ImageLoader imageLoader;
	/// <summary>
	/// Area covered by the items drawn in the last pass, with height 0 at the start of each pass.
	/// It becomes all zeros when any item reports a size that IsSizeValid rejects, and Update then
	/// skips the resize.
	/// </summary>
	protected Rect cumulativeRect;
	protected GUIHierarchyWindowInfo guiHierarchyWindowInfo;
	
	
	public WindowInfo()
	{
		textPadding = 10;
		data = new WindowInfoContentData[0];
	}

	public override void Awake()
	{
		base.Awake();
		
		Transform current = this.transform;
		
		// Takes the first ImageLoader found on this object or on any parent. Without one,
		// UpdateImages does nothing.
		while(current && imageLoader == null)
		{
			imageLoader = (ImageLoader)current.gameObject.GetComponent(typeof(ImageLoader));
			current = current.parent;
		}

		// A number converter is added only when the object has none. The new one gets two extra
		// attribute names and is updated right away.
		XMLNumberConverter numberConverter = (XMLNumberConverter) this.gameObject.GetComponent(typeof(XMLNumberConverter));
		if (numberConverter == null) {
			numberConverter = (XMLNumberConverter) this.gameObject.AddComponent(typeof(XMLNumberConverter));
			numberConverter.articulatedAttributeNames = new List<string>(numberConverter.articulatedAttributeNames){"nolang_varosi"}.ToArray();
			numberConverter.articulatedAttributeNames = new List<string>(numberConverter.articulatedAttributeNames){"nolang_agglo"}.ToArray();
			numberConverter.Update();
		}
	}
	
	public override void Start()
	{
	}
	
	
	public override void Update()
	{
		base.Update();
		
		UpdateImages();
		
		// Resize width is the larger of the minimum header width and the current width, minus the
		// content offset. Height is the bottom edge of the drawn items.
		if(IsSizeValid(new Vector2(cumulativeRect.width, cumulativeRect.height)))
			ResizeToContentSize((int)Mathf.Max(minimumHeaderWidth - GetContentSizeOffset().x, width - GetContentSizeOffset().x), (int)(cumulativeRect.y + cumulativeRect.height));

		if(contentIndex != lastContentIndex)
		{
			SetContentIndex(contentIndex);
			lastContentIndex = contentIndex;	
		}
	}
	
	
	/// <summary>
	/// The three styles are built lazily on the first draw after ResetStyle clears them, so
	/// changing skin or language rebuilds them from the current skin.
	/// </summary>
	protected virtual void DrawContent(Rect rect, bool isRTL, Event e, WindowInfoContentData contentData)
	{
		int horizontalMode = 0;
		int i;
		
		if(titleStyle == null)
		{
			titleStyle = new GUIStyle("label");
			titleStyle.normal.background = kService.skinManager.GetCurrentGUISkin().GetStyle("Text Game Button Selected").normal.background;
			titleStyle.alignment = TextAnchor.MiddleCenter;
			titleStyle.margin = new RectOffset(0, 0, 0, 0);
			titleStyle.padding = new RectOffset(titleStyle.padding.left, titleStyle.padding.right, 0, 0);
			titleStyle.border = new RectOffset(0, 0, 0, 0);
		}

		if(textStyle == null)
		{
			textStyle = new GUIStyle("label");
			textStyle.alignment = TextAnchor.MiddleCenter;
			textStyle.margin = new RectOffset(0, 0, 0, 0);
			textStyle.padding = new RectOffset(textStyle.padding.left, textStyle.padding.right, 0, 0);
			textStyle.border = new RectOffset(0, 0, 0, 0);
		}

		if(separatorStyle == null)
			separatorStyle = GUI.skin.GetStyle("Text Game Button Separator");
		
		// The window title follows the title of the page being drawn, refreshed on every pass.
		if(contentData.title != null)
		{
			this.title = contentData.title.GetText((int)horizontalMode, null);
			this.rawTitle = contentData.title.GetRawText();
		}
		
		Rect headerRect = new Rect();
		bool sizeValid = true;
		
		// Items are stacked from the top of rect, so the height grows item by item.
		cumulativeRect = new Rect(rect.x, rect.y, rect.width, 0);
		
		// Item i is drawn from items[itemOrder[i]], so itemOrder must be a permutation of the item
		// indexes.
		for(i=0; i<contentData.items.Length; i++)
		{
			int itemIndex = contentData.itemOrder[i];
			GUILayoutOption[] headerOptions = new GUILayoutOption[0];
			GUILayoutOption[] textOptions = new GUILayoutOption[0];
			GUILayoutOption[] imageOptions = new GUILayoutOption[0];
			
			// Each part is given a fixed layout height: its measured size plus the padding scaled
			// by the skin size.
			if(contentData.items[itemIndex].headerData != null)
				headerOptions = new List<GUILayoutOption>(headerOptions){GUILayout.Height(contentData.items[itemIndex].headerData.textSize.y + textPadding * kGlobals.skinSize)}.ToArray();
			if(contentData.items[itemIndex].textData != null)
				textOptions = new List<GUILayoutOption>(textOptions){GUILayout.Height(contentData.items[itemIndex].textData.textSize.y + textPadding * kGlobals.skinSize)}.ToArray();
			if(contentData.items[itemIndex].imageData != null)
				imageOptions = new List<GUILayoutOption>(imageOptions){GUILayout.Height(contentData.items[itemIndex].imageData.imageSize.y + textPadding * kGlobals.skinSize)}.ToArray();
			
			// A header is drawn only when its text is neither null nor empty. It is framed by
			// separator lines above and below.
			if(contentData.items[itemIndex].headerData != null && contentData.items[itemIndex].headerData.text != string.Empty && contentData.items[itemIndex].headerData.text != null)
			{
				GUILayout.BeginHorizontal();
				{
					headerRect = contentData.items[itemIndex].headerData.Render((int)rect.width, titleStyle, headerOptions, isRTL, this);
				}
				GUILayout.EndHorizontal();
				
				GUI.Box(new Rect(0, headerRect.y, rect.width, separatorStyle.fixedHeight), string.Empty, separatorStyle);
				GUI.Box(new Rect(0, headerRect.y+headerRect.height, rect.width, separatorStyle.fixedHeight), string.Empty, separatorStyle);
				
				// For a closable item, a "Full" or "Compact" icon is drawn (left side in
				// right-to-left mode, otherwise right), and the whole header area becomes a button
				// that toggles closed.
				if(contentData.items[itemIndex].closable)
				{
					string styleName = "Text Game Window Button " + (contentData.items[itemIndex].closed ? "Full" : "Compact");
					GUIStyle style = GUI.skin.GetStyle(styleName);
					float posX;
					if(isRTL)
						posX = style.margin.left;
					else
						posX = rect.width-style.fixedWidth-style.margin.right;
					Rect buttonRect = new Rect(posX, 
												headerRect.y+headerRect.height*0.5f-style.fixedHeight*0.5f,
												style.fixedWidth, style.fixedHeight);
					GUI.Label(buttonRect, string.Empty, style);
					
					if(GUI.Button(headerRect, string.Empty, textStyle))
						contentData.items[itemIndex].closed = !contentData.items[itemIndex].closed;
				}
				
				// A size that IsSizeValid rejects marks the whole pass invalid instead of being
				// added to the height.
				if(!IsSizeValid(new Vector2(headerRect.width, headerRect.height)))
					sizeValid = false;
				else
					cumulativeRect.height += headerRect.height;
			}
			else if(i>0)
				GUI.Box(new Rect(0, headerRect.y+headerRect.height, rect.width, separatorStyle.fixedHeight), string.Empty, separatorStyle);
				
			
			GUILayout.BeginHorizontal();
			{
				// The body shows when the item is not closable, or is closable and open.
				bool closedTest = contentData.items[itemIndex].closable ? !contentData.items[itemIndex].closed : true;
				// Text wins over an image. The image is drawn only when the text is missing or
				// empty and the body is shown.
				if(contentData.items[itemIndex].textData != null && contentData.items[itemIndex].textData.text != string.Empty && contentData.items[itemIndex].textData.text != null && closedTest != false)
				{
					headerRect = contentData.items[itemIndex].textData.Render((int)rect.width, textStyle, textOptions, isRTL, this);
					
					if(!IsSizeValid(new Vector2(headerRect.width, headerRect.height)))
						sizeValid = false;
					else
						cumulativeRect.height += headerRect.height;
				}
				else if(contentData.items[itemIndex].imageData != null && contentData.items[itemIndex].imageData.image != null)
				{
					if(closedTest)
					{
						headerRect = contentData.items[itemIndex].imageData.Render(textStyle, imageOptions, isRTL, new Vector2(0, textPadding), (int)rect.width);
						
						if(!IsSizeValid(new Vector2(headerRect.width, headerRect.height)))
							sizeValid = false;
						else
							cumulativeRect.height += headerRect.height;
					}
				}
			}
			GUILayout.EndHorizontal();
		}
		
		// One invalid part voids the whole measurement, so Update won't resize to a partial
		// height.
		if(!sizeValid)
			cumulativeRect = new Rect(0, 0, 0, 0);
	}

	
	
	/// <summary>
	/// Each child of the selected XML node becomes one content page. Existing pages are re-run
	/// through Setup in place and extra children add new pages, so the array never shrinks. Each
	/// page gets the index path {xmlChildIndex, i}.
	/// </summary>
	protected override void LoadTextsFromXML()
	{
		int i;
		
		if(rootNode != null && xmlChildIndex < rootNode.children.Length)
		{	
			dataNode = rootNode.children[xmlChildIndex];
		
			if(dataNode != null)
			{
				for(i=0; i<dataNode.children.Length; i++)
				{
					if(i < data.Length)
						data[i].Setup(dataNode.children[i], new int[]{xmlChildIndex, i}, this);
					else
					{
						WindowInfoContentData newContentData = new WindowInfoContentData(dataNode.children[i], new int[]{xmlChildIndex, i}, this);
						data = new List<WindowInfoContentData>(data){newContentData}.ToArray();
					}
				}
				
				if(guiHierarchyWindowInfo)
					guiHierarchyWindowInfo.SetData(data);
			}
			else
				DebugLog("LoadTextsFromXML - no data Node @" + xmlChildIndex);
		}
		else
			DebugLog("LoadTextsFromXML - no XML");
	}
	
	
	
	protected override void Content(Rect rect, bool isRTL, Event e)
	{
		Content(rect, isRTL, e, false);
	}
	
	/// <summary>
	/// Returns the height measured by the draw. If contentIndex is past the end of data, nothing is
	/// drawn and the previous measurement is returned.
	/// </summary>
	public virtual Rect Content(Rect rect, bool isRTL, Event e, bool doOverride)
	{
		if(data.Length > contentIndex)
			DrawContent(rect, isRTL, e, data[contentIndex]);
		
		return cumulativeRect;
	}
	
	
	
	protected override void DebugLog(string debugLog)
	{
		Debug.Log("WindowInfo: " + debugLog);
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
	}
	
	/// <summary>
	/// Clearing the styles makes DrawContent rebuild them from the new skin on its next pass.
	/// </summary>
	public override void OnSkinChanged(params object[] args)
	{
		ResetStyle();
	}
	
	public override void OnLanguageChanged(params object[] args)
	{
		base.OnLanguageChanged(args);
		ResetStyle();
	}
	
	public virtual void ResetStyle()
	{
		titleStyle = null;
		textStyle = null;
		separatorStyle = null;
	}

	
	
	/// <summary>
	/// Fetches images for the shown page only, every frame, through the ImageLoader found in Awake.
	/// </summary>
	public virtual void UpdateImages()
	{
		if(imageLoader && contentIndex < data.Length)
		{
			int i;
		
			for(i=0; i<data[contentIndex].items.Length; i++)
				UpdateContentImage(data[contentIndex].items[i]);
		}
	}
	
	
	/// <summary>
	/// Items with an empty image path keep their current image.
	/// </summary>
	public virtual void UpdateContentImage(WindowInfoItemData contentNode)
	{
		if(contentNode.imageData != null && contentNode.imageData.path != string.Empty)
			contentNode.imageData.image = imageLoader.GetImage(contentNode.imageData.path, contentNode.imageData.multiLanguage);
	}
	
	
	/// <summary>
	/// Takes the index from the first argument through Convert.ToInt32, so both 2 and "2" select
	/// page 2.
	/// </summary>
	public virtual void SetContentIndex(params object[] args)
	{
		int index = System.Convert.ToInt32(args[0]);
		SetContentIndex(index);
	}
	
	public virtual void SetContentIndex(int index)
	{
		contentIndex = index;
		if(guiHierarchyWindowInfo)
			guiHierarchyWindowInfo.SetContentIndex(contentIndex);
	}
	
	public override void SetClosable(params object[] args)
	{
		closable = System.Convert.ToBoolean(args[0]);
	}
	
	/// <summary>
	/// Compares the exact, case-sensitive names "Left", "Right", "Center" and "None". Any other
	/// value leaves the alignment unchanged.
	/// </summary>
	public virtual void SetHorizontalAlign(params object[] args)
	{
		string alignSupplied = args[0] as string;
		if(alignSupplied == null && args[0] != null)
			alignSupplied = args[0].ToString();

		if(alignSupplied == "Left")
			horizontalAlign = HorizontalAlign.Left;
		else if(alignSupplied == "Right")
			horizontalAlign = HorizontalAlign.Right;
		else if(alignSupplied == "Center")
			horizontalAlign = HorizontalAlign.Center;
		else if(alignSupplied == "None")
			horizontalAlign = HorizontalAlign.None;
	}
	
	
	
	
	/// <summary>
	/// Out-of-range indexes past the end of the arrays are ignored.
	/// </summary>
	public virtual void SetItemClosable(int _contentIndex, int _itemIndex, bool _closable, bool _closed)
	{
		if(_contentIndex < data.Length && _itemIndex < data[_contentIndex].items.Length)
		{
			data[_contentIndex].items[_itemIndex].closable = _closable;
			data[_contentIndex].items[_itemIndex].closed = _closed;
		}
	}
	
	public virtual void SetItemOrder(int _contentIndex, int[] _itemOrder)
	{
		if(_contentIndex < data.Length)
			data[_contentIndex].itemOrder = _itemOrder;
	}
	
	
	/// <summary>
	/// Appends the node to the XML tree and to the current page's items, then puts the new item at
	/// position itemIndex in the draw order. itemIndex must be between 0 and the old item count.
	/// </summary>
	public virtual void AddItem(XMLNode node, int itemIndex)
	{
		int i;
		
		int oldLength = data[contentIndex].items.Length;
		rootNode.children[xmlChildIndex].children[contentIndex].children = new List<XMLNode>(rootNode.children[xmlChildIndex].children[contentIndex].children){node}.ToArray();
		
		WindowInfoItemData newData = new WindowInfoItemData(node, new int[]{xmlChildIndex, contentIndex, oldLength}, this);
		
		// Example: with old order {0,1,2} and itemIndex 1, the slots become {-1,3,-1,-1}, and
		// filling the free slots in turn gives {0,3,1,2}.
		int[] newOrder = new int[oldLength+1];
		for(i=0; i<newOrder.Length; i++)
			newOrder[i] = -1;
		newOrder[itemIndex] = oldLength;
		
		int jx = 0;
		for(i=0; i<newOrder.Length; i++)
			if(newOrder[i] == -1)
			{
				newOrder[i] = data[contentIndex].itemOrder[jx];
				jx++;
			}
		
		// The item gets the index path {xmlChildIndex, contentIndex, oldLength}, which matches its
		// position at the end of the items array.
		data[contentIndex].items = new List<WindowInfoItemData>(data[contentIndex].items){newData}.ToArray();
		data[contentIndex].itemOrder = newOrder;
	}
	
	
	
	public override void GetSpeech()
	{
		GetSpeech(null);
	}
	
	/// <summary>
	/// A null textData reads the whole page. Otherwise only the parts tied to that text are read.
	/// </summary>
	public override void GetSpeech(TextRenderData textData)
	{
		string speech = GetAllText(textData);

		kService.textToSpeech.GetSpeechByType(speech, GetTextToSpeechType());
	}
	
	
	
	public virtual string GetAllText()
	{
		return GetAllText(null);
	}
	
	/// <summary>
	/// Walks the page in draw order and joins each chosen text with ". ", then replaces newlines
	/// with spaces. Example: a header "A" and a body "B" give "A. B. ".
	/// </summary>
	public virtual string GetAllText(TextRenderData textData)
	{
		string text = string.Empty;
		int order;
		int i;
		
		if(contentIndex > -1 && contentIndex < data.Length)
		{
			for(i=0; i<data[contentIndex].items.Length; i++)
			{
				order = data[contentIndex].itemOrder[i];
				
				if(data[contentIndex].items[order] != null)
				{
					bool testTitle = false;
					bool testText = false;

					// When textData is an item's header, both header and body are read if the item
					// is not closable, or is closable and closed. When textData is the item's
					// body, only the body is read.
					if(textData != null)
					{
						if(data[contentIndex].items[order].headerData == textData)
							if(data[contentIndex].items[order].closable)
							{
								if(data[contentIndex].items[order].closed)
								{
									testTitle = true;
									testText = true;
								}
							}
							else
							{
								testTitle = true;
								testText = true;
							}
						if(data[contentIndex].items[order].textData == textData)
							testText = true;
					}
					else
					{
						testTitle = true;
						testText = true;
					}

					if(testTitle && data[contentIndex].items[order].headerData != null && data[contentIndex].items[order].headerData.text != string.Empty)
					{
						text += data[contentIndex].items[order].headerData.text;
						text += ". ";
					}
					
					if(testText && data[contentIndex].items[order].textData != null && data[contentIndex].items[order].textData.text != string.Empty)
					{
						text += data[contentIndex].items[order].textData.text;
						text += ". ";
					}
				}
			}
		}
		
		text = text.Replace("\n", " ");
		
		return text;
	}
	
	
	/// <summary>
	/// Looks for the info-specific hierarchy component on the same object as the given window, and
	/// passes it the data only when at least one page has loaded.
	/// </summary>
	public override void SetGUIHierarchyWindow(GUIHierarchyWindow _guiHierarchyWindow)
	{
		base.SetGUIHierarchyWindow(_guiHierarchyWindow);
		
		guiHierarchyWindowInfo = (GUIHierarchyWindowInfo)_guiHierarchyWindow.gameObject.GetComponent(typeof(GUIHierarchyWindowInfo));
		if(guiHierarchyWindowInfo && data.Length > 0)
			guiHierarchyWindowInfo.SetData(data);
	}
	
	public override GUIHierarchyWindow GetGUIHierarchyWindow()
	{
		return guiHierarchyWindowInfo;
	}
	
	public override System.Type GetGUIHierarchyWindowType()
	{
		return typeof(GUIHierarchyWindowInfo);
	}
}
