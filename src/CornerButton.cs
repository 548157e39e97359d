/*
 * A toggle button placed at a screen corner or centre, whose size and offsets follow the global
 * skin size. Awake remembers the authored size and offsets; OnSkinChanged scales them by
 * kGlobals.skinSize and picks the normal or the scalable textures. On the OnGUI path, OnGUI clamps
 * the offsets, positions the rect by alignment, keeps the style background's aspect ratio and
 * flips state on click. Otherwise Update builds a GUIHierarchyCornerButton once a manager and
 * layout exist. Update and OnGUI both compare state with lastState, so each change, whatever
 * caused it, sends OnCornerButtonClick.
 */
using UnityEngine;

/**
 The corner button has been designed to better handle scalability and ease positioning on screen when the application's scaling has changed.

*Supported custom events:*\n
Send: OnCornerButtonClick

Receive: SetVisible, GetVisible, SetState, GetState
 */
[System.Serializable]
public class CornerButton : MonoBehaviour
{
	/// <summary>
	/// Sent as the second event argument and used in the created UI element's name.
	/// </summary>
	public string	id				=	string.Empty;
	public int		width			=	56;
	public int		height			=	56;
	
	public HorizontalCornerButtonAlign	horizontalAlign	=	HorizontalCornerButtonAlign.Left;
	public VerticalCornerButtonAlign	verticalAlign	=	VerticalCornerButtonAlign.Top;
	
	public int		horizontalOffset	=	21;
	public int		verticalOffset		=	21;
	
	public bool		background		=	true;
	
	public Texture2D	textureEnabled			=	null;
	public Texture2D	textureDisabled			=	null;
	/// <summary>
	/// Used only when skinSize exceeds 1 and both scalable textures are set.
	/// </summary>
	public Texture2D	textureEnabledScalable	=	null;
	public Texture2D	textureDisabledScalable	=	null;
	
	/// <summary>
	/// When false, a click can turn state on but not off.
	/// </summary>
	public bool		deselectable	=	true;
	
	public bool		state			=	false;
	
	public bool		visible			=	true;
	/// <summary>
	/// Blocks clicks from DoClick and OnGUI; SetState still changes state.
	/// </summary>
	public bool		disabled		=	false;
	
	[System.NonSerialized]
	public static string version = "1.0.6";
	
	private int		lastScreenWidth	=	0;
	private int		lastScreenHeight=	0;
	
	/// <summary>
	/// Last sizes seen by KeepRatio, used to tell which dimension was edited.
	/// </summary>
	private int		lastButtonWidth	=	0;
	private int		lastButtonHeight=	0;
	
	/// <summary>
	/// SkinSizeMultiply always scales from these, so repeated skin changes don't compound.
	/// </summary>
	private int		origButtonWidth	=	0;
	private int		origButtonHeight=	0;

	private int		origHorizontalOffset	=	0;
	private int		origVerticalOffset		=	0;
	
	private int		buttonX;
	private int		buttonY;
	
	// Used to check if the state has updated
	private bool	lastState		=	false;
	
	private Texture2D	textureOn;
	private Texture2D	textureOff;

	private GUIHierarchyManager				manager;
	private GUIHierarchyLayoutDefault		layoutDefault;
	private GUIHierarchyCornerButton		guiHierarchyCornerButton;

	/// @cond
	// Add to ignore
	public virtual void Awake(){

		if(k.events){
			k.events.AddToReceivers(gameObject, MessageSendingMethod.Broadcast, false);
		}
		
		origButtonWidth			=	width;
		origButtonHeight		=	height;

		origHorizontalOffset	=	horizontalOffset;
		origVerticalOffset		=	verticalOffset;
		
		// Starting equal to state means no event fires on the first frame.
		lastState				=	state;
	}
	/// @endcond
	
	/// @cond
	// Add to ignore
	public virtual void CreateGUIHierarchyCornerButton(){
		RectTransform _rectTransform = manager.CreateUIElement("cornerButton_" + id, layoutDefault.GetSideBarCanvas().virtualScreenBase.rectTransform, (GameObject)null);

		guiHierarchyCornerButton				=	(GUIHierarchyCornerButton)_rectTransform.gameObject.AddComponent(typeof(GUIHierarchyCornerButton));
		guiHierarchyCornerButton.SetManager( manager);
		guiHierarchyCornerButton.SetLayoutDefault(layoutDefault);
		guiHierarchyCornerButton.cornerButton	=	this;
	}
	/// @endcond
	
	/// @cond
	// Add to ignore
	public virtual void SetVisible(object[] @params){
		// The first element must be a bool, or the cast throws.
		visible		=	(bool)@params[0];
	}
	/// @endcond
	
	/// @cond
	// Add to ignore
	public virtual bool GetVisible(){
		return visible;
	}
	/// @endcond
	
	/// @cond
	// Add to ignore
	public virtual void SetState(object[] @params){
		state		=	(bool)@params[0];
	}
	/// @endcond
	
	/// @cond
	// Add to ignore
	public virtual bool GetState(){
		return state;
	}
	/// @endcond
	
	private void KeepRatio(GUIStyle buttonStyle){
		if(buttonStyle != null){
			if(buttonStyle.normal.background && textureOn){
				Texture2D _background	=	buttonStyle.normal.background;
				
				if(height != lastButtonHeight){
					// Height edited: width follows the background's aspect; a 256x128 background
					// with height 40 gives width 80, with integer truncation.
					width = height * _background.width / _background.height;
					lastButtonHeight	= height;
				}
				else if(width != lastButtonWidth){
					height = width * _background.height / _background.width;
					lastButtonWidth	= width;
				}

				// Wide backgrounds cap height at textureOn's height; tall or square ones cap width
				// at textureOn's width.
				if(_background.height < _background.width){
					height = Mathf.Clamp(height, 0, textureOn.height);
					width = Mathf.Clamp(width, 0, height * _background.width / _background.height);
				}
				else{
					width = Mathf.Clamp(width, 0, textureOn.width);
					height = Mathf.Clamp(height, 0, width * _background.height / _background.width);
				}
			}
		}
	}
	
	private void SkinSizeMultiply(){
		// For example, 56 with skinSize 1.5 gives 84; the cast truncates.
		width	=	(int)(origButtonWidth * kGlobals.skinSize);
		height	=	(int)(origButtonHeight * kGlobals.skinSize);
		
		if(k.service.UsingOnGUI()){
			verticalOffset		=	(int)(origVerticalOffset * kGlobals.skinSize);
			horizontalOffset	=	(int)(origHorizontalOffset * kGlobals.skinSize);
		}
		else{
			verticalOffset		=	origVerticalOffset;
			horizontalOffset	=	origHorizontalOffset;
		}
		
		textureOn	=	textureEnabled;
		textureOff	=	textureDisabled;
		
		if(kGlobals.skinSize > 1.0f && textureEnabledScalable && textureDisabledScalable){
			textureOn	=	textureEnabledScalable;
			textureOff	=	textureDisabledScalable;
		}
	}
	
	/// @cond
	// Add to ignore
	public virtual void Update(){
		
		if(GetComponent<GUITexture>()){
			int hOffset = horizontalOffset;
			Rect inset = GetComponent<GUITexture>().pixelInset;
			inset.x = hOffset;
			GetComponent<GUITexture>().pixelInset = inset;
			
			// GUITexture insets count y from the bottom, so this is the screen bottom minus
			// verticalOffset minus height.
			int vOffset	=	(kScreen.rect.top + (kScreen.rect.bottom - kScreen.rect.top) - verticalOffset) - height;
			inset = GetComponent<GUITexture>().pixelInset;
			inset.y = vOffset;
			GetComponent<GUITexture>().pixelInset = inset;
			
			int bWidth	=	width;
			inset = GetComponent<GUITexture>().pixelInset;
			inset.width = bWidth;
			GetComponent<GUITexture>().pixelInset = inset;
			
			int bHeight	=	height;
			inset = GetComponent<GUITexture>().pixelInset;
			inset.height = bHeight;
			GetComponent<GUITexture>().pixelInset = inset;
		}
		else{
			// Zero x/y scale lets the pixel inset alone set the size; the inset is filled on the
			// next Update.
			transform.localScale = new Vector3(0,0,1);
			gameObject.AddComponent(typeof(GUITexture));
		}
		
		// Searches each frame until both objects are found, then waits for virtualScreenBase; once
		// the button exists, no more attempts are made.
		if(!k.service.UsingOnGUI() && guiHierarchyCornerButton == null){
			if(manager == null || layoutDefault == null){
				manager	=	(GUIHierarchyManager)FindObjectOfType(typeof(GUIHierarchyManager));
				layoutDefault	=	(GUIHierarchyLayoutDefault)FindObjectOfType(typeof(GUIHierarchyLayoutDefault));
			}
			else if(layoutDefault.virtualScreenBase != null){
				CreateGUIHierarchyCornerButton();
			}
		}
		
		if(lastState != state){
			lastState = state;
			k.events.DoCustomEvent("OnCornerButtonClick", new object[]{this, id, state, null});
		}
	}
	/// @endcond
	
	/// @cond
	// Add to ignore
	public virtual void DoClick(){
		if(!state || deselectable){
			if(!disabled){
				state = !state;
			}
		}
	}
	/// @endcond
	
	/// @cond
	// Add to ignore
	public virtual void OnGUI(){

		if(visible && kGlobals.sceneStarted && k.service.UsingOnGUI()){
			GUI.skin = kService.skinManager.GetCurrentGUISkin();
			
			// Keeps the button on screen; width 56 on an 800-wide screen caps horizontalOffset at
			// 744.
			horizontalOffset	=	Mathf.Clamp(horizontalOffset, 0, kScreen.rect.width - width);
			verticalOffset		=	Mathf.Clamp(verticalOffset, 0, kScreen.rect.height - height);
			
			switch(horizontalAlign){
				case HorizontalCornerButtonAlign.Left:
					buttonX	=	kScreen.rect.left + horizontalOffset;
					break;
					
				case HorizontalCornerButtonAlign.Center:
					buttonX	=	(int)(kScreen.rect.left + kScreen.rect.width * 0.5f - width * 0.5f);
					break;
					
				case HorizontalCornerButtonAlign.Right:
					buttonX	=	kScreen.rect.left + kScreen.rect.width - (horizontalOffset + width);
					break;
			}
			
			switch(verticalAlign){
				case VerticalCornerButtonAlign.Top:
					buttonY	=	kScreen.rect.top + verticalOffset;
					break;
				
				case VerticalCornerButtonAlign.Center:
					buttonY	=	kScreen.rect.top + kScreen.rect.height / 2 - height / 2;
					break;
				
				case VerticalCornerButtonAlign.Bottom:
					buttonY	=	kScreen.rect.top + kScreen.rect.height - (verticalOffset + height);
					break;
			}
			
			GUIStyle	_buttonStyle	=	new GUIStyle();
			Rect		_rect			=	new Rect(buttonX, buttonY, width, height);
			
			if(background){
				// Without background, an empty GUIStyle draws only the texture.
				_buttonStyle	=	GUI.skin.GetStyle("Corner Button");
			}
			
			KeepRatio(_buttonStyle);
			
			GUI.BeginGroup(_rect);
				if(GUI.Button(new Rect(0, 0, width, height), (state ? textureOn : textureOff) , _buttonStyle) ){
					if(!state || deselectable){
						if(!disabled){
							state = !state;
						}
					}
				}
			GUI.EndGroup();
		}
		
		// Whichever of Update or OnGUI first sees the change sends the event, once.
		if(lastState != state){
			lastState = state;
			k.events.DoCustomEvent("OnCornerButtonClick", new object[]{this, id, state, null});
		}
	}
	/// @endcond
	
	/// @cond
	// Add to ignore
	public virtual void OnSkinChanged(){
		SkinSizeMultiply();
	}
	/// @endcond
}
