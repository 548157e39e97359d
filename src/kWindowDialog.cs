/*
 * A Unity IMGUI window that shows a message with up to three buttons (yes, no, cancel) and resizes
 * itself to fit what it draws. UpdateText stores new text, converts the title and buttons to
 * right-to-left when the data layer asks for it, and clears the layout flags. Content then reloads
 * skin styles, word-wraps the message once, measures the drawn label and adds up the drawn button
 * and separator widths. The window is resized on Repaint only. Button presses go to the window
 * dialog manager. Awake leaves the component disabled until ShowDialog aligns it, shows it and
 * enables it.
 */
using System;
using UnityEngine;

[Serializable]

[AddComponentMenu("Teltatix Assets NG/Service/GUI/WindowDialog")]
public class kWindowDialog : kWindow
{	
	public string windowId = string.Empty; 
	
	private string 			dialogMsg;
	/// <summary>
	/// True once the current message has been word-wrapped; UpdateText clears it so that a new
	/// message is wrapped once rather than on every frame.
	/// </summary>
	private bool 			dialogMsgSet;
	private string 			yesButton;
	private string 			noButton;
	private string 			cancelButton;
	/// <summary>
	/// Unscaled minimum width; Content multiplies it by kGlobals.skinSize for both the wrap width
	/// and the final width.
	/// </summary>
	private float  			minWidth = 250;
	private float  			maxButtonWidth = 50;
	/// <summary>
	/// Used as each button's minimum height; each text refresh in Content resets it to 0.
	/// </summary>
	private float  			maxButtonHeight;
	private bool			maxButtonUpdated;
	private float			dialogWidth;
	private float  			dialogHeight;
	/// <summary>
	/// False means the next drawn label's rect should be captured into dialogWidth and
	/// dialogHeight.
	/// </summary>
	private bool  			dialogSizeUpdated = true;
	/// <summary>
	/// False makes the next Content call reload styles and re-measure; skin change, language
	/// change, UpdateText and UpdateDialogSize all clear it.
	/// </summary>
	private bool  			textUpdated;
	private bool			origContentHeightSet;
	private float			origContentHeight;
	private int				newWidth;
	private int				newHeight;
	private GUIStyle 		labelStyle;
	private GUIStyle 		buttonStyle;
	private GUIStyle 		separatorHorizontalStyle;
	private GUIStyle 		separatorVerticalStyle;
	/// <summary>
	/// The four styles below are looked up in k.skin by these names on each text refresh.
	/// </summary>
	private string 			labelStyleName 					= "Window Dialog Label";
	private string 			buttonStyleName 				= "Window Dialog Button";
	private string 			separatorHorizontalStyleName 	= "Window Dialog Separator Horizontal";
	private string 			separatorVerticalStyleName 	 	= "Window Dialog Separator Vertical";
	
	/// <summary>
	/// Optional mirror object that receives the same texts as this dialog.
	/// </summary>
	private GUIHierarchyWindowDialog	guiHierarchyWindowDialog;
		
	private string 		lexikonId;
	
	public override void Awake()
	{
		// Setup's values are assigned before base.Awake runs; the dialog stays disabled until
		// ShowDialog.
		enabled = false;
		
		Setup();
		base.Awake();
		
		SkinSizeMultiply();
		
		Initialize();
	}

	public virtual string GetLexikonId()
	{
		return lexikonId;
	}
	
	public virtual void SetLexikonId(string lexikonId)
	{
		this.lexikonId = lexikonId;
	}
	
	/// <summary>
	/// Fixed defaults: centred, header type, not closable, draggable, 250 by 70 at first; Content
	/// later resizes the window to its content.
	/// </summary>
	public virtual void Setup()
	{
		closable				= false;
		iconType				= WindowIconType.None;
		customIconStyle			= new CustomIconStyleStruct();
		titleAlign				= WindowTitleAlign.Center;
		windowType				= WindowType.Header;
		left					= 0;
		top						= 0;
		width					= 250;
		height					= 70;
		horizontalAlign			= HorizontalAlign.Center;
		verticalAlign			= VerticalAlign.Center;
		horizontalOffset		= 0;
		verticalOffset			= 0;
		popupScale				= 0.8f;
		popupSpeed				= 15;
		draggable				= true;
	}
	
	/// <summary>
	/// Read on every layout for the final width, but for the wrap width only when a new message is
	/// wrapped. Example: 300 with skinSize 1.5 gives a 450 minimum.
	/// </summary>
	public virtual void SetMinWidth(int _width)
	{
		minWidth = _width;
	}
		
	public override void Hide(bool _disableAfterHide, bool _closedWithButton)
	{
		// Only closes made with a button raise the closed event, and they carry windowId; hides
		// from code raise nothing.
		if(_closedWithButton) k.events.DoWindowDialogClosed(windowId);
	
		base.Hide(_disableAfterHide, _closedWithButton);
	}
	
	public virtual void ShowDialog()
	{
		AlignToScreen();
		
		Show();
		
		enabled	= true;
	}
		
	public override void Update()
	{
		base.Update();
	}
	
	public override void OnEnable()
	{
		base.OnEnable();
		// Re-forces centring on each enable, overriding any alignment changed since Setup.
		horizontalAlign	= HorizontalAlign.Center;
		verticalAlign	= VerticalAlign.Center;
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
	}
	
	public virtual void OnSkinChanged()
	{
		// Styles reload on the next Content call, but dialogMsgSet stays true, so the already
		// wrapped message is not wrapped again.
		textUpdated	= false;
	}
	
	public virtual void OnLanguageChanged()
	{
		textUpdated	= false;
	}
	
	public override void UpdateGUIHierarchyWindow()
	{
		base.UpdateGUIHierarchyWindow();
		// Passes the stored, possibly right-to-left converted title and button texts.
		if(guiHierarchyWindowDialog != null) guiHierarchyWindowDialog.UpdateText(title, dialogMsg, yesButton, noButton, cancelButton);
	}
	
	public virtual void SetDialogMsg(string _dialogMsg)
	{
		// Clears neither dialogMsgSet nor textUpdated, so the text is not wrapped or re-measured
		// until something else resets those flags.
		dialogMsg	= _dialogMsg;
	}
	
	public virtual string GetDialogMsg()
	{
		return dialogMsg;
	}
	
	public virtual void UpdateText(string titleMsg, string dialog, string yes, string no, string cancel)
	{
		dialogMsg		= dialog;
		// The message stays raw here; Content wraps it, because wrapping needs the header width
		// and the label style.
		dialogMsgSet	= false;
	
		if(k.data.IsRightToLeft())
		{			
			title		= kConverter.TextToRTL(titleMsg);
			yesButton	= kConverter.TextToRTL(yes);
			noButton	= kConverter.TextToRTL(no);
			cancelButton= kConverter.TextToRTL(cancel);
		}
		else
		{
			title		= titleMsg;
			yesButton	= yes;
			noButton	= no;
			cancelButton= cancel;
		}
	
		textUpdated	= false;
		
		// The mirror gets the unconverted arguments, not the converted fields.
		if(guiHierarchyWindowDialog != null) guiHierarchyWindowDialog.UpdateText(titleMsg, dialog, yes, no, cancel);
	}
	
	public virtual void UpdateDialogSize()
	{
		dialogSizeUpdated	= false;
		textUpdated			= false;
		// Zeroing the width keeps an old, wider measurement from holding the window wide.
		dialogWidth			= 0;
	}
	
	protected override void Content(Rect rect, bool isRTL, Event e)
	{
		float dialogWordWrapWidth;

		int buttonWidth	= 0;
		
		if(!origContentHeightSet)
		{
			origContentHeight		= rect.height;
			origContentHeightSet	= true;
		}
		
		if(!textUpdated)
		{
	   		labelStyle				= k.skin.GetStyle(labelStyleName);
			buttonStyle				= k.skin.GetStyle(buttonStyleName);
			separatorVerticalStyle	= k.skin.GetStyle(separatorVerticalStyleName);
			separatorHorizontalStyle= k.skin.GetStyle(separatorHorizontalStyleName);
		
			// Runs before the wrap width is computed, because that computation reads
			// minimumHeaderWidth.
			UpdateMinimumHeaderWidth(rect, isRTL, e);
			
			textUpdated				= true;
			maxButtonUpdated		= false;
			maxButtonWidth			= 50;
			maxButtonHeight			= 0;
			
			// Reset the kWindowDialog's detailed size.
			dialogWidth				= 0;
		
			// With an empty message there is nothing to measure, so the size counts as known.
			if(dialogMsg != string.Empty) dialogSizeUpdated = false; else dialogSizeUpdated = true;
			
			if(dialogMsg != string.Empty && !dialogMsgSet)
			{	
				dialogMsgSet 		= true;
		
				// Example: minimumHeaderWidth 180, minWidth 250 and skinSize 1.2 give max(180,
				// 300) = 300.
				dialogWordWrapWidth	= Mathf.Max(minimumHeaderWidth, minWidth * kGlobals.skinSize);
			
				// The wrapped result replaces dialogMsg; dialogMsgSet keeps it from being wrapped
				// a second time.
				if (k.data.IsRightToLeft())	dialogMsg = kConverter.TextToRTL(dialogMsg, dialogWordWrapWidth, labelStyle);
				else 						dialogMsg = kConverter.WordWrap(dialogMsg, dialogWordWrapWidth, labelStyle);
			}
		}
		
		GUILayout.BeginArea(rect);
			GUILayout.BeginVertical();
			
			if(dialogMsg != string.Empty)
			{	
				GUILayout.BeginHorizontal();
				
				// The flexible spaces on both sides centre the label in the row.
				GUILayout.FlexibleSpace();
				GUILayout.Label(dialogMsg, labelStyle);
				
				if(!dialogSizeUpdated)
				{
					Rect labelRect = GUILayoutUtility.GetLastRect();
					
					// During the Layout event GetLastRect returns a tiny placeholder rect, so only
					// a real measurement is kept.
					if(labelRect.width > 1 && labelRect.height > 1)
					{
						dialogWidth			= labelRect.width;
						dialogHeight		= labelRect.height;
					
						dialogSizeUpdated 	= true;
					}
				}
				
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				
				GUILayout.Box(string.Empty, separatorHorizontalStyle);
			}

			// Buttons
			GUILayout.BeginHorizontal();
				// In right-to-left mode the order is cancel, no, yes; a separator goes in only
				// after an earlier visible button.
				if (kService.data.IsRightToLeft())
				{
					// Cancel
					if(!kUtils.StringEmpty(cancelButton))
					{
						if(GUILayout.Button(cancelButton, buttonStyle, GUILayout.MinHeight(maxButtonHeight))) k.windowDialogManager.ProcessButtonPress(this, kConstants.WDIALOG_CANCELBUTTON);
						// Adds each drawn width. Example: buttons of 80 and 60 with a separator
						// fixedWidth of 2 give 142.
						buttonWidth	+= (int)GUILayoutUtility.GetLastRect().width;
					}
	
					// No
					if(!kUtils.StringEmpty(noButton))
					{
						if(!kUtils.StringEmpty(cancelButton))
						{
							DrawSeparator(); buttonWidth += (int)separatorVerticalStyle.fixedWidth;
						}
					
						if(GUILayout.Button(noButton, buttonStyle, GUILayout.MinHeight(maxButtonHeight))) k.windowDialogManager.ProcessButtonPress(this, kConstants.WDIALOG_NOBUTTON);
						buttonWidth	+= (int)GUILayoutUtility.GetLastRect().width;			
					}
				
					// Yes
					if(!kUtils.StringEmpty(yesButton))
					{
						if(!kUtils.StringEmpty(cancelButton) || !kUtils.StringEmpty(noButton))
						{
							DrawSeparator(); buttonWidth += (int)separatorVerticalStyle.fixedWidth;
						}
					
						if(GUILayout.Button(yesButton, buttonStyle, GUILayout.MinHeight(maxButtonHeight))) k.windowDialogManager.ProcessButtonPress(this, kConstants.WDIALOG_YESBUTTON);
						buttonWidth	+= (int)GUILayoutUtility.GetLastRect().width;			
					}				
				}
				else
				{
					// Yes
					if(!kUtils.StringEmpty(yesButton))
					{
						if(GUILayout.Button(yesButton, buttonStyle, GUILayout.MinHeight(maxButtonHeight))) k.windowDialogManager.ProcessButtonPress(this, kConstants.WDIALOG_YESBUTTON);
						buttonWidth	+= (int)GUILayoutUtility.GetLastRect().width;
					}
				
					// No
					if(!kUtils.StringEmpty(noButton))
					{
						if(!kUtils.StringEmpty(yesButton))
						{
							DrawSeparator(); buttonWidth += (int)separatorVerticalStyle.fixedWidth;
						}
					
						if(GUILayout.Button(noButton, buttonStyle, GUILayout.MinHeight(maxButtonHeight))) k.windowDialogManager.ProcessButtonPress(this, kConstants.WDIALOG_NOBUTTON);
						buttonWidth	+= (int)GUILayoutUtility.GetLastRect().width;			
					}
	
					// Cancel
					if(!kUtils.StringEmpty(cancelButton))
					{
						if(!kUtils.StringEmpty(yesButton) || !kUtils.StringEmpty(noButton))
						{
							DrawSeparator(); buttonWidth += (int)separatorVerticalStyle.fixedWidth;
						}
					
						if(GUILayout.Button(cancelButton, buttonStyle, GUILayout.MinHeight(maxButtonHeight))) k.windowDialogManager.ProcessButtonPress(this, kConstants.WDIALOG_CANCELBUTTON);
						buttonWidth	+= (int)GUILayoutUtility.GetLastRect().width;
					}				
				}
			GUILayout.EndHorizontal();
			
			GUILayout.EndVertical();
			
			// Taken after EndVertical, so this is the whole column: message, separator and button
			// row.
			Rect lastRect	= GUILayoutUtility.GetLastRect();
		GUILayout.EndArea();
		
		// Example: header 180, scaled minimum 300, buttons 142, message 260 gives 300.
		newWidth 	= ((int)Mathf.Max(new float[] {minimumHeaderWidth, minWidth * kGlobals.skinSize, buttonWidth, dialogWidth}));
		// Height is the laid-out height of the message, its separator and the row of buttons.
		newHeight	= ((int)lastRect.height);

		// Resizing only on Repaint uses real rects rather than the Layout event's placeholders.
		if(e.type == EventType.Repaint) ResizeToContentSize(newWidth, newHeight);
	}
	
	/// <summary>
	/// Draws a fixed-width column in which the flexible spaces centre the separator box vertically
	/// within the button row.
	/// </summary>
	void DrawSeparator()
	{
		// Separator
		GUILayout.BeginVertical(GUILayout.Width(separatorVerticalStyle.fixedWidth));
			GUILayout.FlexibleSpace();
			GUILayout.Box(string.Empty, separatorVerticalStyle);
			GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
	}
	
	public virtual void SetGUIHierarchyWindowDialog(GUIHierarchyWindowDialog _guiHierarchyWindowDialog)
	{
		guiHierarchyWindowDialog = _guiHierarchyWindowDialog;
	}
	
	// Return the type of the GUIHierarchyWindow (used for instantiation).
	public override Type GetGUIHierarchyWindowType()
	{
		return typeof(GUIHierarchyWindowDialog);
	}

	/// <summary>
	/// The dialog adds no per-frame work of its own.
	/// </summary>
	public override void Main() {}
}
