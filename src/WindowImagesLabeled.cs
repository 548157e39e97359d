/*
 * Extends the image window with a row of labelled buttons under the picture, one per image in the
 * current group. Labels are read from each image node's "button" attribute when the group data
 * loads, and are converted for right-to-left text if the language needs it. Each frame, Update
 * copies the labels of the previous and next images into the hierarchy window's left and right
 * buttons. Content draws the image, then the buttons. A button click starts the same fade that the
 * inherited code uses to change images, and the window is then resized to the measured content.
 */
using UnityEngine;

[System.Serializable()]
[RequireComponent(typeof(ImageLoader))]
public class WindowImagesLabeled : WindowImages
{
	/// <summary>
	/// Horizontal pixel gap placed before each button; it is subtracted from the per-button width
	/// in ContentLabelButtons.
	/// </summary>
	public int buttonGap;


	private string ATTR_LABEL;
	
	
	public WindowImagesLabeled()
	{
		buttonGap = 3;
		ATTR_LABEL = "button";
	}
	
	/// <summary>
	/// Runs the base loading first so imageGroupData exists, then attaches a label to each image
	/// whose node has a file path attribute.
	/// </summary>
	public override void AddImageGroupData(XMLNode node)
	{
		base.AddImageGroupData(node);
		
		GUISkin skin = kService.skinManager.GetCurrentGUISkin();
		int i;
		int j;
		
		for(i=0; i<node.children.Length; i++)
			if(node.children[i].HasAttribute(ATTR_FILE_PATH))
			{
				// A result of (-1, -1) means the path matched no loaded image, and the label is
				// then dropped.
				Vector2 indexes = GetImageIndexByFilePath(node.children[i].attributes[ATTR_FILE_PATH]);
				string label = string.Empty;
				if(node.children[i].HasAttribute(ATTR_LABEL) && node.children[i].attributes[ATTR_LABEL] != string.Empty)
					label = node.children[i].attributes[ATTR_LABEL];
				
				// In right-to-left mode the label is reshaped against the "Window Button Disabled"
				// style at the current buttonWidth, so its line breaks match the width the buttons
				// are drawn at.
				if(kService.data.IsRightToLeft())
				{
					for(j=0; j<skin.customStyles.Length; j++)
						if(skin.customStyles[j].name == "Window Button Disabled")
							label = kConverter.TextToRTL(label, (float)buttonWidth, skin.customStyles[j]);
				}
				
				if(indexes != new Vector2(-1, -1))
					imageGroupData[(int)indexes.x].imageData[(int)indexes.y].SetLabel(label);
			}
	}
	
	public override void OnLanguageChanged(params object[] args)
	{
		base.OnLanguageChanged(args);
	}
	
	
	/// <summary>
	/// Sets the hierarchy buttons from the neighbouring images. When there is no previous or next
	/// image, the matching button keeps whatever text it already had.
	/// </summary>
	public override void Update()
	{
		base.Update();
		
		int i;
		string label1 = null;
		string label2 = null;
		
		for(i=0; i<imageGroupData[imageGroupIndex].imageData.Length; i++)
			if(i == imageIndex-1)
			{
				label1 = imageGroupData[imageGroupIndex].imageData[i].GetLabel();
				if(guiHierarchyWindowImages != null)
					guiHierarchyWindowImages.SetButtonLeftText(label1);
			}
		
		for(i=imageGroupData[imageGroupIndex].imageData.Length-1; i>=0; i--)
			if(i == imageIndex+1)
			{
				label2 = imageGroupData[imageGroupIndex].imageData[i].GetLabel();
				if(guiHierarchyWindowImages != null)
					guiHierarchyWindowImages.SetButtonRightText(label2);
			}
	}
	
	
	/// <summary>
	/// Lays out the buttons in one row below the image, using imageRect and imageBorder for the
	/// vertical position.
	/// </summary>
	protected virtual void ContentLabelButtons(Rect rect, bool isRTL, Event e)
	{
		int i;
		string label;
		GUIStyle style1 = GUI.skin.GetStyle("Window Button Enabled");
		GUIStyle style2 = GUI.skin.GetStyle("Window Button Disabled");
		
		int imageCount = imageGroupData[imageGroupIndex].imageData.Length;
		// Example: a content width of 300 with 3 images and a gap of 3 gives (int)(100 - 3) = 97
		// pixels per button.
		buttonWidth = (int)(contentRect.width*1f / (imageCount*1f) - buttonGap);
		// All buttons share one height: the tallest wrapped label, measured with the disabled
		// style plus its top and bottom padding.
		buttonHeight = 0;
		for(i=0; i<imageCount; i++)
		{
			label = imageGroupData[imageGroupIndex].imageData[i].GetLabel();
			if(buttonHeight < style2.CalcHeight(new GUIContent(label), (float)buttonWidth) + style2.padding.top + style2.padding.bottom)
				buttonHeight = (int)(style2.CalcHeight(new GUIContent(label), (float)buttonWidth) + style2.padding.top + style2.padding.bottom);
		}
		
		Vector2 size1 = new Vector2();
		Vector2 size2 = new Vector2();
		
		GUIStyle style = null;
		// In right-to-left mode the order is mirrored. With 3 buttons of width 97 and a gap of 3,
		// button 0 starts at x = 3*3 + 2*97 = 203, so it sits at the right end.
		if(isRTL)
		{
			for(i=0; i<imageCount; i++)
			{
				label = imageGroupData[imageGroupIndex].imageData[i].GetLabel();
				style = i == desiredImageIndex ? style1 : style2;
				size1 = style.CalcSize(new GUIContent(label));
				size1.x += style.padding.left;
				size1.x += style.padding.right;
				size1.y += style.padding.top;
				size1.y += style.padding.bottom;
				
				if(GUI.Button(new Rect((imageCount-i)*buttonGap + (imageCount-(i+1)) * (buttonWidth), imageRect.y + imageRect.height + imageBorder, buttonWidth, buttonHeight), label, style))
				{
					// A click only counts while the GUI alpha is above 0.75, so presses during a
					// fade are ignored. A counted click records the current image and the target
					// image for the fade.
					if(GUI.color.a > 0.75f)
					{
						imageFadingState = WindowImagesFadingState.Fading;
						desiredImageIndex = i;
						lastImageIndex = imageIndex;
					}
				}
			}
		}
		else
		{
			for(i=imageGroupData[imageGroupIndex].imageData.Length-1; i>=0; i--)
			{
				label = imageGroupData[imageGroupIndex].imageData[i].GetLabel();
				style = i == desiredImageIndex ? style1 : style2;
				size2 = style.CalcSize(new GUIContent(label));
				size2.x += style.padding.left;
				size2.x += style.padding.right;
				size2.y += style.padding.top;
				size2.y += style.padding.bottom;
				
				// Left to right, button i starts at (i+1)*gap + i*width; with the numbers above, x
				// is 3, then 103, then 203.
				if(GUI.Button(new Rect((i+1)*buttonGap + (i) * (buttonWidth), imageRect.y + imageRect.height + imageBorder, buttonWidth, buttonHeight), label, style))
				{
					if(GUI.color.a > 0.75f)
					{
						imageFadingState = WindowImagesFadingState.Fading;
						desiredImageIndex = i;
						lastImageIndex = imageIndex;
					}
				}
			}
		}
		
		// The content must be at least twice as wide as the padded size of the last button label
		// measured in this pass.
		contentSizeWidth = Mathf.Max(contentSizeWidth, Mathf.Max(size1.x, size2.x) * 2);
	}
	
	
	
	/// <summary>
	/// The image is drawn first so that imageRect is current when the buttons are placed below it.
	/// </summary>
	protected override void Content(Rect rect, bool isRTL, Event e)
	{
		ContentImage(rect, isRTL, e);
		ContentLabelButtons(rect, isRTL, e);
		ResizeToContentSize((int)contentSizeWidth, (int)contentSizeHeight);
	}
	
	
	
	public override void Main()
	{
	}
}
