/*
 * Shows one of several XML-defined layout trees inside a window and sizes the window to what was
 * drawn. LoadTextsFromXML builds or refreshes the data array from one child of the XML root.
 * Content draws the entry chosen by contentIndex and records its bounds. Update then resizes the
 * window to those bounds, reloads images and hands the data to the hierarchy layout component
 * once. Index and alignment changes requested while the window is enabled are queued in
 * pendingSettings and applied through a hide, apply, show cycle driven from Update.
 */
using UnityEngine;
using System;
using Boo.Lang;
using Boo.Lang.Runtime;

[RequireComponent(typeof(ImageLoader))]
[Serializable]
public class WindowLayout : WindowBase
{
	[NonSerialized]
	public static string version = "1.0.8";
	
	/// <summary>
	/// Filled only from XML, because Awake empties it; entries set in the inspector do not survive
	/// to runtime.
	/// </summary>
	public WindowLayoutDataItemStruct[] data = new WindowLayoutDataItemStruct[0];
	public int contentIndex = 0;
	public bool getImagesOnLoad = true;
	
	protected ImageLoader imageLoader;
	/// <summary>
	/// Bounds returned by the last Render in Content; Update reads them on its next call to resize
	/// the window.
	/// </summary>
	protected Rect usedContentRect;
	/// <summary>
	/// Queued changes are applied in order, so a later entry overrides an earlier one for the same
	/// setting.
	/// </summary>
	protected PendingWindowsLayoutSettingsStruct[] pendingSettings = new PendingWindowsLayoutSettingsStruct[0];
	/// <summary>
	/// Lets Update push the data at most once when the hierarchy layout component is attached after
	/// loading.
	/// </summary>
	protected bool layoutDataHasBeenSet = false;
	
	protected GUIHierarchyWindowLayout guiHierarchyWindowLayout;
	
	public override void Awake()
	{
		base.Awake();
		imageLoader = ((ImageLoader)GetComponent(typeof(ImageLoader)));
		data = new WindowLayoutDataItemStruct[0];
	}
	
	public override void Start()
	{
	}
	
	public override void Update()
	{
		base.Update();
		UpdateImages();
		
		if(IsSizeValid(usedContentRect.size))
		{
			// Width never drops below the header minimum less the content offset. Height is the
			// content's bottom edge, so y 20 and height 300 give 320.
			ResizeToContentSize(
				(int)Mathf.Max(minimumHeaderWidth - GetContentSizeOffset().x, usedContentRect.width),
				(int)(usedContentRect.y + usedContentRect.height)
			);
		}
		UpdatePendingSettings();
		// Covers the case where SetGUIHierarchyWindow ran after LoadTextsFromXML, which then found
		// no component to receive the data.
		if (guiHierarchyWindowLayout != null && layoutDataHasBeenSet==false)
		{
			guiHierarchyWindowLayout.SetLayoutData(data);
			layoutDataHasBeenSet = true;
		} 
	}
		
	protected override void LoadTextsFromXML()
	{
		// Each data entry maps to one child of the selected XML node. Existing entries are set up
		// again in place and new ones are appended; entries past the child count are left as they
		// are.
		if(rootNode != null && xmlChildIndex < rootNode.children.Length)
		{
			dataNode = rootNode.children[xmlChildIndex];
			
			if(dataNode != null)
			{
				for(int i=0;i<dataNode.children.Length;i++)
				{
					if(i < data.Length)
					{
						// The path {xmlChildIndex, i} is the prefix that entries extend with their
						// own child positions when reading texts.
						data[i].Setup(dataNode.children[i], new int[]{xmlChildIndex, i}, this);
					}
					else
					{
						WindowLayoutDataItemStruct node = new WindowLayoutDataItemStruct(dataNode.children[i], new int[]{xmlChildIndex, i}, this);
						data = (WindowLayoutDataItemStruct[])RuntimeServices.AddArrays(
							typeof(WindowLayoutDataItemStruct), 
							data, 
							new WindowLayoutDataItemStruct[]{node}
						);
					}
				}
			}
			else
			{
				DebugLog("LoadTextsFromXML - no data Node @" + xmlChildIndex);
			}
		}else{
			DebugLog("LoadTextsFromXML - no XML");
		}
		
		if (getImagesOnLoad) UpdateImages();
		
		if (guiHierarchyWindowLayout != null)
		{
			guiHierarchyWindowLayout.SetLayoutData(data);
			layoutDataHasBeenSet = true;
		}
		else
		{
			Debug.Log("guiHierarchyWindowLayout == null, also dickbutt.");
		}
	}
	
	public virtual void UpdateImages()
	{
		for(int i=0;i<data.Length;i++)
		{
			UpdateContentImage(data[i]);
		}
	}
	
	/// <summary>
	/// Walks the tree depth first. An item's own image is fetched when it has a non-empty path,
	/// then every item in each of its rows is visited the same way. Items are reference objects, so
	/// the loaded image is stored on the tree itself.
	/// </summary>
	public virtual void UpdateContentImage(WindowLayoutDataItemStruct contentNode)
	{
		if(contentNode.imageData != null)
		{
			if(contentNode.imageData.path != string.Empty)
			{
				contentNode.imageData.image = imageLoader.GetImage(contentNode.imageData.path, contentNode.imageData.multiLanguage);
			}
		}
		
		for(int r=0;r<contentNode.rows.Length;r++)
		{
			for(int i=0;i<contentNode.rows[r].items.Length;i++)
			{
				UpdateContentImage(contentNode.rows[r].items[i]);
			}	
		}
	}
	
	protected override void Content(Rect rect, bool isRTL, Event currentEvent)
	{
		int moveWindow = 0;
				if(data.Length>contentIndex)
				{
					GUILayoutOption[] layoutOptions = new GUILayoutOption[]{};
					title = data[contentIndex].titleData.GetText(
						moveWindow, 
						null
					);
					rawTitle = data[contentIndex].titleData.GetRawText();
					// Stored rather than applied here; Update performs the resize on its next
					// call.
					usedContentRect = data[contentIndex].Render(
						rect, 
						isRTL, 
						currentEvent, 
						this
					);
				}
	}
	
	protected override void DebugLog(string debugLog)
	{
		Debug.Log("WindowLayout: "+debugLog);
	}
	
	/// <summary>
	/// Runs each frame while changes are queued. A fully shown window is first hidden; once alpha
	/// reaches zero the settings are applied and the window is shown again. If the window is
	/// already fading in, they are applied at once. While any other fade runs with alpha above zero
	/// nothing happens, so the change waits for the fade-out to finish.
	/// </summary>
	virtual public void UpdatePendingSettings()
	{
		if(pendingSettings.Length > 0)
		{
			if(fadingState == GUIFadingState.None && currentAlpha > 0)
			{
				Hide(false, false);
			}
			else if(currentAlpha == 0)
			{
				ApplyPendingSettings();
				Show();
			}
			else if(fadingState == GUIFadingState.FadingIn)
			{
				ApplyPendingSettings();
			}
		}
	}
	
	virtual public void ApplyPendingSettings()
	{
		for(int i=0; i<pendingSettings.Length; i++)
		{
			ApplyPendingSetting( pendingSettings[i] );
		}
		// Emptying the queue ends the cycle in UpdatePendingSettings.
		pendingSettings = new PendingWindowsLayoutSettingsStruct[]{};
	}
	
	/// <summary>
	/// Only fields whose flag is set are copied, so one entry can carry a single change without
	/// resetting the others.
	/// </summary>
	virtual public void ApplyPendingSetting(PendingWindowsLayoutSettingsStruct pendingSetting)
	{
		if(pendingSetting.setContentIndex) contentIndex = pendingSetting.contentIndex;
		if(pendingSetting.setHorizontalAlign) horizontalAlign = pendingSetting.horizontalAlign;
		if(pendingSetting.setVerticalAlign) verticalAlign = pendingSetting.verticalAlign;
	}
	
	/// <summary>
	/// parameters[0] is the new index, and an optional true in parameters[1] applies it
	/// immediately. It is also applied at once when the component is disabled or the index is
	/// unchanged; otherwise it is queued. The hierarchy layout component receives the new index
	/// immediately in either case.
	/// </summary>
	public virtual void SetContentIndex(object[] parameters)
	{
		int newIndex = RuntimeServices.UnboxInt32(parameters[0]);
		bool allowRuntimeChange = false; 
		if(parameters.Length > 1) allowRuntimeChange = RuntimeServices.UnboxBoolean(parameters[1]);
		
		if(!this.enabled || allowRuntimeChange || contentIndex == newIndex)
		{
			contentIndex = newIndex;
		}else{	
			pendingSettings = (PendingWindowsLayoutSettingsStruct[])RuntimeServices.AddArrays(
				typeof(PendingWindowsLayoutSettingsStruct),
				pendingSettings, 
				new PendingWindowsLayoutSettingsStruct[]{ new PendingWindowsLayoutSettingsStruct(newIndex) }
			);
		}
		
		// Uses Unity's object truth test, so a destroyed component counts as absent.
		if(guiHierarchyWindowLayout)
		{
			guiHierarchyWindowLayout.SetContentIndex(newIndex);
		}
	}
	
	public override void SetClosable(object[] parameters)
	{
		closable = RuntimeServices.UnboxBoolean(parameters[0]);
	}
	
	/// <summary>
	/// parameters[0] is converted to a string if needed and then parsed. Applying now or queueing
	/// follows SetContentIndex, except that an unchanged value is still queued.
	/// </summary>
	public virtual void SetHorizontalAlign(object[] parameters)
	{
		object alignParameter = parameters[0];
		if(!(alignParameter is string)) alignParameter = RuntimeServices.Coerce(alignParameter, typeof(string));
		string align = (string)alignParameter;
		bool allowRuntimeChange = false;
		if(parameters.Length > 1) allowRuntimeChange = RuntimeServices.UnboxBoolean(parameters[1]);
		
		if(!this.enabled || allowRuntimeChange)
		{
			horizontalAlign = ParseHorizontalAlign(align);
		}else{	
			pendingSettings = (PendingWindowsLayoutSettingsStruct[])RuntimeServices.AddArrays(
				typeof(PendingWindowsLayoutSettingsStruct),
				pendingSettings, 
				new PendingWindowsLayoutSettingsStruct[]{ new PendingWindowsLayoutSettingsStruct(ParseHorizontalAlign(align)) }
			);
		}
	}
	
	public virtual void SetVerticalAlign(object[] parameters)
	{
		object alignParameter = parameters[0];
		if(!(alignParameter is string)) alignParameter = RuntimeServices.Coerce(alignParameter, typeof(string));
		string align = (string)alignParameter;
		bool allowRuntimeChange = false;
		if(parameters.Length > 1) allowRuntimeChange = RuntimeServices.UnboxBoolean(parameters[1]);
		
		if(!this.enabled || allowRuntimeChange)
		{
			verticalAlign = ParseVerticalAlign(align);
		}else{	
			pendingSettings = (PendingWindowsLayoutSettingsStruct[])RuntimeServices.AddArrays(
				typeof(PendingWindowsLayoutSettingsStruct),
				pendingSettings, 
				new PendingWindowsLayoutSettingsStruct[]{ new PendingWindowsLayoutSettingsStruct(ParseVerticalAlign(align)) }
			);
		}
	}
	
	/// <summary>
	/// Matching is exact and case-sensitive, so any other string, such as "left", yields the enum's
	/// default value.
	/// </summary>
	public virtual HorizontalAlign ParseHorizontalAlign(string align)
	{
		HorizontalAlign horizontalAlign = new HorizontalAlign();
		if(align == "Left")
		{
			horizontalAlign = HorizontalAlign.Left;
		}
		else if(align == "Right")
		{
			horizontalAlign = HorizontalAlign.Right;
		}
		else if(align == "Center")
		{
			horizontalAlign = HorizontalAlign.Center;
		}
		else if(align == "None")
		{
			horizontalAlign = HorizontalAlign.None;
		}
		
		return horizontalAlign;
	}
	
	public virtual VerticalAlign ParseVerticalAlign(string align)
	{
		VerticalAlign verticalAlign = new VerticalAlign();
		if(align == "Top")
		{
			verticalAlign = VerticalAlign.Top;
		}
		else if(align == "Bottom")
		{
			verticalAlign = VerticalAlign.Bottom;
		}
		else if(align == "Center")
		{
			verticalAlign = VerticalAlign.Center;
		}
		else if(align == "None")
		{
			verticalAlign = VerticalAlign.None;
		}
		return verticalAlign;
	}
	
	public override void Show()
	{
		// Queued settings are applied before the base class shows the window, so it opens with
		// them in effect.
		ApplyPendingSettings();
		base.Show();
	}
	
	public override void GetSpeech()
	{
		GetSpeech(null);
	}
	
	/// <summary>
	/// The passed text data is ignored; the whole selected entry is read out.
	/// </summary>
	public override void GetSpeech(TextRenderData textData)
	{
		string textContent = GetAllText();
		
		k.textToSpeech.GetSpeechByType(textContent, GetTextToSpeechType());
	}
	
	/// <summary>
	/// Collects text from the items in each row of the selected entry, one level deep. A title is
	/// appended as is, and a label is followed by ". ". A title "Intro" and a label "Hi\nthere"
	/// give "IntroHi there. ". The result is empty when contentIndex is out of range.
	/// </summary>
	public virtual string GetAllText()
	{
		string speechString = string.Empty;
		int i = 0;
		int j = 0;
			
		if(contentIndex > -1 && contentIndex < data.Length)
		{
			for(i=0;i<data[contentIndex].rows.Length;i++)
			{
				if(data[contentIndex].rows[i] != null)
				{
					for(j=0;j<data[contentIndex].rows[i].items.Length;j++)
					{
						if(data[contentIndex].rows[i].items[j] != null)
						{
							if(data[contentIndex].rows[i].items[j].titleData != null && data[contentIndex].rows[i].items[j].titleData.text != string.Empty)
							{
								speechString += data[contentIndex].rows[i].items[j].titleData.text;
							}
							
							if(data[contentIndex].rows[i].items[j].labelData != null && data[contentIndex].rows[i].items[j].labelData.text != string.Empty)
							{
								speechString += data[contentIndex].rows[i].items[j].labelData.text;
								speechString += ". ";
							}
						}
					}
				}
			}
		}
		speechString = speechString.Replace("\n", " ");
		return speechString;
	}
	
	/// <summary>
	/// The layout component is looked up on the given window's GameObject and stays null if that
	/// object has none; Update and LoadTextsFromXML check for this.
	/// </summary>
	override public void SetGUIHierarchyWindow(GUIHierarchyWindow _guiHierarchyWindow)
	{
		base.SetGUIHierarchyWindow(_guiHierarchyWindow);
		guiHierarchyWindowLayout = ((GUIHierarchyWindowLayout)_guiHierarchyWindow.gameObject.GetComponent(typeof(GUIHierarchyWindowLayout)));
	}
	
	
	override public Type GetGUIHierarchyWindowType()
	{
		return typeof(GUIHierarchyWindowLayout);
	}
	
	public override void Main()
	{
	}
}
