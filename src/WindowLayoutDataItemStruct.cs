/*
 * One node of a layout tree read from XML: a content node holds rows of child nodes, while label
 * and image nodes are leaves. Setup reads the node's attributes through the window's AddText using
 * an index path, and UseStyle turns its style attribute into an alignment and a fixed width.
 * Render lays each row out in a horizontal IMGUI group, gives every item a width and renders the
 * items. It returns the space used, which WindowLayout uses to size its window.
 */
using UnityEngine;
using System;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class WindowLayoutDataItemStruct
{
	[HideInInspector]
	public string id;
	public WindowLayoutDataType type = WindowLayoutDataType.Content;
	public ImageRenderData imageData;
	public string style;
	public TextAnchor guiStyleAlignment = TextAnchor.UpperLeft;
	public float fixedWidth;
	public TextRenderData titleData;
	public TextRenderData labelData;

	public WindowLayoutDataRowStruct[] rows = new WindowLayoutDataRowStruct[]{};
	
	/// <summary>
	/// Compared against the lowercased XML tag, so tag matching ignores case.
	/// </summary>
	protected string TAG_CONTENT = "content";
	protected string TAG_LABEL = "label";
	protected string TAG_IMAGE = "image";
	protected string TAG_ROW = "row";
	
	/// <summary>
	/// Keys passed to AddText together with the node's index path.
	/// </summary>
	protected string ATTR_TITLE = "cim";
	protected string ATTR_LABEL = "label";
	protected string ATTR_IMAGE_PATH = "nolang_image";
	protected string ATTR_IMAGE_SCALE = "nolang_imagescale";
	protected string ATTR_MULTILANG = "nolang_multilang";
	protected string ATTR_STYLE = "nolang_style";
	
	protected string STYLE_NAME_ALIGN = "align";
	protected string STYLE_ALIGN_RIGHT = "right";
	protected string STYLE_ALIGN_LEFT = "left";
	protected string STYLE_ALIGN_CENTER = "center";
	protected string STYLE_ALIGN_UPPER = "upper";
	protected string STYLE_ALIGN_LOWER = "lower";
	protected string STYLE_ALIGN_MIDDLE = "middle";
	
	protected string STYLE_NAME_WIDTH = "width";
	protected string STYLE_NAME_WIDTH_PERCENT = "%";
	protected string STYLE_NAME_WIDTH_PX = "px";
	
	/// <summary>
	/// Set on each Content render. It starts at the given rect's origin with zero height; its width
	/// becomes the widest item and its height the sum of the row heights.
	/// </summary>
	public Rect cumulativeRect;
	/// <summary>
	/// Widths given to the items of the row rendered last.
	/// </summary>
	public float[] itemWidths;
	
	public WindowLayoutDataItemStruct(XMLNode contentNode, int[] indexList, WindowBase windowBase)
	{
		Setup( contentNode, indexList, windowBase );
	}
	
	public virtual Rect Render(Rect rect, bool isRTL, Event currentEvent)
	{
		return Render (rect, isRTL, currentEvent, null);
	}
	
	public virtual Rect Render(Rect rect, bool isRTL, Event currentEvent, WindowBase window)
	{	
		GUILayoutOption[] layoutOptions = new GUILayoutOption[]{};
		GUIStyle customStyle = new GUIStyle("label");
		// Vertical padding is replaced by the label style's vertical margin and the margin is
		// zeroed, so the spacing stays inside the item.
		customStyle.padding = new RectOffset(customStyle.padding.left, customStyle.padding.right, customStyle.margin.top, customStyle.margin.bottom);
		customStyle.margin = new RectOffset(0, 0, 0, 0);
		customStyle.alignment = guiStyleAlignment;
		Rect renderedRect;
		if(type == WindowLayoutDataType.Content)
		{
			bool _isSizeValid = true;
			
			cumulativeRect = new Rect(rect.x, rect.y, rect.width, 0);
			
			for(int i=0;i<rows.Length;i++)
			{
				GUILayout.BeginHorizontal(layoutOptions);
				
				Rect origRect = new Rect(rect.x, rect.y, rect.width, rect.height);
				
				itemWidths = new float[rows[i].items.Length];
				int floatWidthItemNum = 0;
				// Fixed-width items take fixedWidth scaled by skin size, items with a loaded image
				// take the image width, and the rest share what is left equally. With a rect 600
				// wide, skin size 1, a fixedWidth 100 item, a 200-wide image and two plain items,
				// each plain item gets 150.
				float layoutWidthMaxsRemaining = rect.width;
				for(int j=0;j<rows[i].items.Length;j++)
				{
					if(rows[i].items[j].fixedWidth > 0)
					{
						itemWidths[j] = rows[i].items[j].fixedWidth * kGlobals.skinSize;
						layoutWidthMaxsRemaining-=itemWidths[j];

					}

					else if(rows[i].items[j].imageData != null && rows[i].items[j].imageData.image)
					{
						itemWidths[j] = rows[i].items[j].imageData.imageSize.x;
						layoutWidthMaxsRemaining -= itemWidths[j];
					}
					else
					{
						itemWidths[j] = -1;
						floatWidthItemNum += 1;
					}
				}
				// A division happens only for items marked -1, so a row with no floating items
				// never divides by zero.
				for(int j=0;j<itemWidths.Length;j++) 
					if(itemWidths[j] == -1) itemWidths[j] = layoutWidthMaxsRemaining / floatWidthItemNum;
				
				
				Rect itemRect = new Rect();
				float maxRowHeight = 0;
				
				if(isRTL)
				{
					// Right-to-left rendering walks the row backwards, so the last item comes
					// first in the group.
					for(int j=rows[i].items.Length-1; j>=0;j--)
					{
						// Only the width changes. Every item receives the same x and y, which
						// leaves placement to GUILayout's horizontal group.
						origRect.width = itemWidths[j];
						itemRect = rows[i].items[j].Render(origRect, isRTL, currentEvent, window);
						
						maxRowHeight = Mathf.Max(maxRowHeight, itemRect.height);
						
						if(!IsSizeValid(new Vector2(itemRect.width, itemRect.height))) _isSizeValid = false;
						else cumulativeRect.width = Mathf.Max(cumulativeRect.width, itemRect.width);
					}
				}
				else
				{
					for(int j=0; j<rows[i].items.Length;j++)
					{
						origRect.width = itemWidths[j];
						itemRect = rows[i].items[j].Render(origRect, isRTL, currentEvent, window);
						
						maxRowHeight = Mathf.Max(maxRowHeight, itemRect.height);
						
						if(!IsSizeValid(new Vector2(itemRect.width, itemRect.height))) _isSizeValid = false;
						else cumulativeRect.width = Mathf.Max(cumulativeRect.width, itemRect.width);
					}
				}
					
				
				GUILayout.EndHorizontal();
				cumulativeRect.height += maxRowHeight;
			}
			// A single item with an invalid size makes the whole entry report a zero rect.
			renderedRect = (_isSizeValid)? cumulativeRect : new Rect(0, 0, 0, 0);
		}
		else if(type == WindowLayoutDataType.Image)
		{
			// A fixed width becomes a GUILayout width option, scaled by skin size.
			if(fixedWidth > 0) layoutOptions = (GUILayoutOption[])RuntimeServices.AddArrays(
				typeof(GUILayoutOption),
				layoutOptions, 
				new GUILayoutOption[]{ GUILayout.Width(fixedWidth*kGlobals.skinSize)}
			);
			
			renderedRect = imageData.Render(
				customStyle, 
				layoutOptions, 
				isRTL
			);
			
		}
		else if(type == WindowLayoutDataType.Label)
		{
			int width = 0;
			// The label's width is its fixed width scaled by skin size, else the full rect width;
			// fixedWidth 80 at skin size 1.5 gives 120.
			if(fixedWidth > 0) width = (int)(fixedWidth * kGlobals.skinSize);
			else width = (int)rect.width;
			
			layoutOptions = (GUILayoutOption[])RuntimeServices.AddArrays(
				typeof(GUILayoutOption),
				layoutOptions, 
				new GUILayoutOption[]{ GUILayout.Width(width)}
			);
			
			renderedRect = labelData.Render(
				width,
				customStyle, 
				layoutOptions, 
				isRTL,
				window
			);
		}
		else
		{
			// Unrecognised types draw nothing and report an empty rect.
			renderedRect = new Rect (0, 0, 0, 0);
		}
		return renderedRect;
	}
	
	/// <summary>
	/// Treats both (0, 0) and (1, 1) as invalid sizes.
	/// </summary>
	protected virtual bool IsSizeValid(Vector2 textSize)
	{
		return (textSize != Vector2.zero && textSize != Vector2.one);
	}
	
	public virtual void Setup(XMLNode contentNode, int[] indexList, WindowBase windowBase)
	{
		// Style is read for every tag type before the tag decides what else is loaded.
		UseStyle(windowBase.AddText(ATTR_STYLE, indexList, false).text);
		if(contentNode.tagName.ToLower() == TAG_CONTENT)
		{
			type = WindowLayoutDataType.Content;
			titleData = windowBase.AddText(ATTR_TITLE, indexList, true, titleData);
			// The title text doubles as the id of a content entry.
			id = titleData.text;
			
			if(contentNode.children.Length > 0)
			{
				for(int i=0;i<contentNode.children.Length;i++)
				{
					if(contentNode.children[i].tagName.ToLower() == TAG_ROW)
					{
						if(i < rows.Length)
						{
							// A row's index path is the parent's path plus the child position, so
							// child 2 of {0, 1} reads texts at {0, 1, 2}.
							rows[i].Setup(contentNode.children[i], (int[])RuntimeServices.AddArrays(typeof(int), indexList, new int[]{i}), windowBase);
						}
						else
						{
							rows = (WindowLayoutDataRowStruct[])RuntimeServices.AddArrays(
								typeof(WindowLayoutDataRowStruct), 
								rows, 
								new WindowLayoutDataRowStruct[]{
									new WindowLayoutDataRowStruct(
										contentNode.children[i], 
										(int[])RuntimeServices.AddArrays(typeof(int), indexList, new int[]{i}),
										windowBase
									)
								}
							);					
						}
					}else{
						Debug.LogWarning(contentNode.children[i].tagName.ToLower() + " - ur not row?!");
					}
				}
			}
		}
		else if(contentNode.tagName.ToLower() == TAG_LABEL)
		{
			type = WindowLayoutDataType.Label;
			labelData = windowBase.AddText(ATTR_LABEL, indexList, true, labelData);
			// Gives ids such as "Label - first line second line".
			id = type + " - " + labelData.text.Replace("\n", " ");
		}
		else if(contentNode.tagName.ToLower() == TAG_IMAGE)
		{
			type = WindowLayoutDataType.Image;
			string _imagePath = windowBase.AddText(ATTR_IMAGE_PATH, indexList, false).text;
			string _imageScale = windowBase.AddText(ATTR_IMAGE_SCALE, indexList, false).text;
			float _imageScaleFloat = 0;
			float imageScaleFloat = 1;
			// The scale must parse and be positive; otherwise 1 is used. "0.5" gives 0.5, while
			// "", "abc" and "-2" all give 1.
			if(float.TryParse(_imageScale, out _imageScaleFloat) && _imageScaleFloat > 0)
			{
				imageScaleFloat = _imageScaleFloat;
			}
			// Only the exact text "1" enables language-specific images.
			bool _multiLang = (windowBase.AddText(ATTR_MULTILANG, indexList, false).text == "1");
			
			imageData = new ImageRenderData(
				_imagePath, 
				imageScaleFloat,
				_multiLang
			);
			id = type + " - " + _imagePath + ((_multiLang == true) ? " MultiLang" : string.Empty);
		}
	}
	
	/// <summary>
	/// Lowercases the style, splits it on ';' into entries and splits each entry on ':'. Entries
	/// without exactly one ':' are skipped. For align, the first of left, right or center found
	/// sets the column, then middle or lower sets the row, else upper. So "align: right middle"
	/// gives MiddleRight, and a value with no horizontal keyword leaves the alignment unchanged.
	/// For width, percentage values are ignored, and "120px" sets fixedWidth to 120, which Render
	/// later scales.
	/// </summary>
	public virtual void UseStyle(string _style)
	{
		style = _style.ToLower();
		string[] styleList = style.Split(";"[0]);
		
		foreach (string styleItem in styleList)
		{
			string[] styleProperty = styleItem.Split(":"[0]);
			if(styleProperty.Length == 2)
			{
				string propName = styleProperty[0].Trim();
				string propValue = styleProperty[1].Trim();
				if(propName == STYLE_NAME_ALIGN)
				{
					if(propValue.Contains(STYLE_ALIGN_LEFT))
					{
						guiStyleAlignment = TextAnchor.UpperLeft;
						if(propValue.Contains(STYLE_ALIGN_MIDDLE))
						{
							guiStyleAlignment = TextAnchor.MiddleLeft;
						}
						else if(propValue.Contains(STYLE_ALIGN_LOWER))
						{
							guiStyleAlignment = TextAnchor.LowerLeft;
						}
					}
					else if(propValue.Contains(STYLE_ALIGN_RIGHT))
					{
						guiStyleAlignment = TextAnchor.UpperRight;
						if(propValue.Contains(STYLE_ALIGN_MIDDLE))
						{
							guiStyleAlignment = TextAnchor.MiddleRight;
						}
						else if(propValue.Contains(STYLE_ALIGN_LOWER))
						{
							guiStyleAlignment = TextAnchor.LowerRight;
						}
					}
					else if(propValue.Contains(STYLE_ALIGN_CENTER))
					{
						guiStyleAlignment = TextAnchor.UpperCenter;
						if(propValue.Contains(STYLE_ALIGN_MIDDLE))
						{
							guiStyleAlignment = TextAnchor.MiddleCenter;
						}
						else if(propValue.Contains(STYLE_ALIGN_LOWER))
						{
							guiStyleAlignment = TextAnchor.LowerCenter;
						}
					}
				}
				else if(propName == STYLE_NAME_WIDTH)
				{
					if(propValue.Contains(STYLE_NAME_WIDTH_PERCENT))
					{
					}
					else
					{
						string valueString = propValue.Replace(STYLE_NAME_WIDTH_PX, string.Empty).Trim();
						float valueFloat = 0;
						if(float.TryParse(valueString, out valueFloat)) fixedWidth = valueFloat;
					}
				}
			}
		}
	}
}
