/*
 * Holds one info item: header text, body text and an optional image, all read from one XML node
 * through the owning window's AddText with this item's index path. The constructor starts all
 * three parts empty, and Setup fills in whichever ones the node provides.
 */
using UnityEngine;

[System.Serializable()]
public class WindowInfoItemData
{
	public TextRenderData headerData;
	public TextRenderData textData;
	public ImageRenderData imageData;
	
	public bool closable;
	public bool closed;
	
	protected TextRenderData tempTextData;
	
	protected string[] ATTR_HEADER;
	protected string[] ATTR_TEXT;
	protected string ATTR_IMAGE;
	protected string ATTR_IMAGE_SCALE;
	protected string ATTR_MULTILANG;
	
	public WindowInfoItemData(XMLNode contentNode, int[] indexList, WindowBase windowBase)
	{
		headerData = new TextRenderData();
		textData = new TextRenderData();
		imageData = new ImageRenderData();
		
		ATTR_HEADER = new string[]{"header", "adatok1"};
		ATTR_TEXT = new string[]{"text", "adatok2"};
		ATTR_IMAGE = "nolang_image";
		ATTR_IMAGE_SCALE = "nolang_imagescale";
		ATTR_MULTILANG = "nolang_multilang";
		
		Setup(contentNode, indexList, windowBase);
	}
	
	public virtual void Setup(XMLNode contentNode, int[] indexList, WindowBase windowBase)
	{
		// Header and body each use the first attribute name found on the node from their list. If
		// none is present, that part keeps its current data.
		string headerText = GetAppropriateAttribute(ATTR_HEADER, contentNode);
		if(headerText != string.Empty)
		{
			tempTextData = windowBase.AddText(headerText, indexList);
			if(tempTextData != null)
				headerData.Setup(tempTextData.text, tempTextData.multiLanguage);
		}

		string text = GetAppropriateAttribute(ATTR_TEXT, contentNode);
		if(text != string.Empty)
		{
			tempTextData = windowBase.AddText(text, indexList);
			if(tempTextData != null)
				textData.Setup(tempTextData.text, tempTextData.multiLanguage);
		}
		
		// Image settings are read only when the image attribute exists. A new ImageRenderData then
		// replaces the current image data.
		if(contentNode.HasAttribute(ATTR_IMAGE))
		{
			string path = windowBase.AddText(ATTR_IMAGE, indexList, false).text;
			string imageScaleText = windowBase.AddText(ATTR_IMAGE_SCALE, indexList, false).text;
			float imageScaleFloat;
			float imageScale = 1f;
			// The scale stays 1 unless the text parses to a positive number. For example, "0.5"
			// gives 0.5, while "0" or "abc" give 1.
			if(float.TryParse(imageScaleText, out imageScaleFloat))
				if(imageScaleFloat > 0)
					imageScale = imageScaleFloat;
			// Only the exact text "1" turns on per-language images.
			bool multiLanguage = (windowBase.AddText(ATTR_MULTILANG, indexList, false).text == "1");
			
			imageData = new ImageRenderData(path, imageScale, multiLanguage);
		}
	}
	
	public virtual string GetAppropriateAttribute(string[] attributes, XMLNode contentNode)
	{
		foreach(string attributeId in attributes)
			if(contentNode.HasAttribute(attributeId))
				return attributeId;
		return string.Empty;
	}
}
