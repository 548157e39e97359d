/*
 * Draws two menu-button boxes at the bottom-left and bottom-right of the screen, which fade in on
 * Show and out on Hide. Each frame, Update moves currentAlpha toward 1 or 0 by Lerp at speed times
 * the frame time. It snaps to 1 above 0.98 and disables the component below 0.02. When not fading,
 * it counts time and starts a fade-out once uptime has passed. OnGUI draws the boxes with
 * currentAlpha in GUI.color, then sets the alpha back to 1 and stores the box rects for the two
 * getters.
 */
using System;
using LitJson;

[System.Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Service/GUI/MenuButtonBar")]
public class kMenuButtonBar : kGUIBase
{
	//
	// Variables
	//
	public float		speed						= 15;
	/// <summary>
	/// Seconds the bar stays fully shown before fading out; zero or less turns the timeout off.
	/// </summary>
	public float		uptime						= 1;
	
	
	// Private
	
	private float			currentAlpha					= 0;
	private GUIFadingState		fadingState					= GUIFadingState.None;
	private float			currentTime					= 0;
	/// <summary>
	/// Stays at 0; the timeout measures currentTime against it.
	/// </summary>
	private float			startTime					= 0;
	
	private UnityEngine.Rect	leftRect;
	private UnityEngine.Rect	rightRect;

	//
	// Methods
	//
	public virtual void
	Awake
	( )
	{
		SetEnabled( false );
	}
	
	public virtual void
	Update
	( )
	{
		if( fadingState == GUIFadingState.None  ) {
			if( uptime > 0 ) {
				currentTime += UnityEngine.Time.deltaTime;
				
				if( currentTime - startTime >= uptime ) Hide( );
			}
		}
		
		if( fadingState != GUIFadingState.None ) {
			switch( fadingState ) {
				case GUIFadingState.FadingIn:
					// With speed 15 at 60 frames per second, each frame covers a quarter of the
					// remaining distance, so alpha goes 0, 0.25, then about 0.44.
					currentAlpha = UnityEngine.Mathf.Lerp( currentAlpha, 1, UnityEngine.Time.deltaTime * speed );

					if( currentAlpha > 0.98f ) {
						fadingState = GUIFadingState.None;
						currentAlpha = 1;
					}

				break;
				case GUIFadingState.FadingOut:
					currentAlpha = UnityEngine.Mathf.Lerp( currentAlpha, 0, UnityEngine.Time.deltaTime * speed );

					if( currentAlpha < 0.02f ) HideImmediate( );
				break;
				
				default:
				break;
			}
		}
	}

	
	public override void
	Initialize
	( )
	{
		base.Initialize( );
		
		if( !initialized ) {
			initialized = true;
		}

		uptime = 999999999; // a very large uptime keeps the bar from hiding by itself
	}
	
	public virtual void
	Show
	( )
	{
		// Shows only when the menu button is allowed and the popup menu is enabled. Showing
		// restarts the timeout.
		if( kGlobals.menuButtonVisible )
		if( k.popupMenu.popupMenuEnabled ) {
			SetEnabled( true );
			fadingState = GUIFadingState.FadingIn;

			ResetUptimeTimer( );
		}
	}
	
	public virtual void
	Hide
	( )
	{
		if( enabled ) {
			fadingState = GUIFadingState.FadingOut;
		}
	}
	
	public virtual void
	HideImmediate
	( )
	{
		SetEnabled( false );
	}
	
	public virtual bool
	IsVisible
	( )
	{
		return currentAlpha > 0;
	}
	
	
	private void
	ResetUptimeTimer
	( )
	{
		startTime = 0;
		currentTime = 0;
	}


	public virtual void
	OnGUI
	( )
	{
		if( initialized )
		if( k.service.UsingOnGUI( ) ) {

			UnityEngine.GUI.skin = kService.skinManager.GetCurrentGUISkin( );
			UnityEngine.GUI.depth = kConstants.GUI_DEPTH_MENUBUTTON;
			
			UnityEngine.GUIStyle menuButtonStyle = UnityEngine.GUI.skin.GetStyle( "Menu Button" );
			
			float yPos = kScreen.rect.bottom - menuButtonStyle.fixedHeight - menuButtonStyle.margin.bottom;
			
			float alpha;
			
			alpha							= currentAlpha;
			UnityEngine.Color color				= UnityEngine.GUI.color;
			color.a						= alpha;
			UnityEngine.GUI.color				= color;
			
			leftRect					= new UnityEngine.Rect( kScreen.rect.left  + menuButtonStyle.margin.left, yPos, menuButtonStyle.fixedWidth, menuButtonStyle.fixedHeight );
			rightRect					= new UnityEngine.Rect( kScreen.rect.right - menuButtonStyle.margin.right - menuButtonStyle.fixedWidth, yPos, menuButtonStyle.fixedWidth, menuButtonStyle.fixedHeight );
			
			UnityEngine.GUI.Box( leftRect, String.Empty, menuButtonStyle );
			UnityEngine.GUI.Box( rightRect, String.Empty, menuButtonStyle );

			alpha						= 1.0f;
			color						= UnityEngine.GUI.color;
			color.a						= alpha;

			UnityEngine.GUI.color			= color;
		}
	}
	
	
	public virtual void
	OnDisable
	( )
	{
		fadingState = GUIFadingState.None;
		
		currentAlpha = 0;
		
		ResetUptimeTimer( );
	}
	
	
	public virtual UnityEngine.Rect
	GetLeftTextureRect
	( )
	{
		return leftRect;
	}
	
	public virtual UnityEngine.Rect
	GetRightTextureRect
	( )
	{
		return rightRect;
	}
}
