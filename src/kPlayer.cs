/*
 * Playback bar window that keeps a play state, current time and length, and hides itself after a
 * stretch of time with the mouse off the window. Update runs the inactivity timer and brings the
 * bar back on a Fire1 press. OnGUI draws it through GUI.Window, and subclasses fill the bar by
 * overriding Content. Most state changes (state, time, length, timers, visibility, reset, hide,
 * rewind, button click) also go to an optional guiHierarchyWindowPlayer set through
 * SetGUIHierarchyWindowPlayer, so the two stay in step. OnEnable resets the player to Downloading
 * each time the component is enabled.
 */
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/Player")]
public class kPlayer : kCustomWindow {
	
	public bool fixedHeight = true;
	public bool hideWhenPaused;
	public bool showLabel = true;
	public bool showButton = true;
	public float uptime = 2; // in seconds
	
	/// <summary>
	/// Starts as Downloading; ResetPlayer puts it back there and SetState changes it.
	/// </summary>
	protected PlayerState state = PlayerState.Downloading;
	
	protected float currentTime;
	/// <summary>
	/// uptimeTimer adds up seconds spent with the mouse off the window, measured from startTime;
	/// ResetUptimeTimer zeroes both.
	/// </summary>
	protected float uptimeTimer;
	protected float startTime;
	
	protected bool isGUIChanged;
	
	protected float time;
	protected float lastTime;
	
	protected float length = 1.0f;
	protected float lastLength = 1.0f;
	
	protected bool lastFixedHeight;
	protected bool lastHideWhenPaused;
	
	/// <summary>
	/// Set in UpdateWindowRect to the window's row across the whole screen width.
	/// </summary>
	protected Rect clickRect = kConstants.NULLRECT;
	protected Rect contentRect = kConstants.NULLRECT;
	
	protected PlayerState stateOnFocusLost = PlayerState.Paused;
	
	protected GUIHierarchyWindowPlayer guiHierarchyWindowPlayer;
	
	protected bool usingUserInput;
	
	public override void  Awake() {
		base.Awake();
	}
	
	public virtual void  Reset() {
		width = (int)(400 * kGlobals.skinSize);
		height = (int)(45 * kGlobals.skinSize);
		draggable = false;
		horizontalAlign = HorizontalAlign.Center;
		verticalAlign = VerticalAlign.Bottom;
		horizontalOffset = (int)(5 * kGlobals.skinSize);
		verticalOffset = (int)(5 * kGlobals.skinSize);
	}
	
	public override void  Update() {
		// Reapplies the size once after fixedHeight is toggled, so the style's fixed height is
		// applied or released.
		if(lastFixedHeight != fixedHeight) {
			SetSize(width, height);
			lastFixedHeight = fixedHeight;
		}
		
		// Should hide after inactivity
		if(Time.timeScale > 0 &&
		    uptime > 0 && 
			fadingState == GUIFadingState.None)
		{
			// && binds tighter than ||, so a Playing bar always counts down, and a Paused one only
			// when hideWhenPaused is set. With uptime 2 at 60 frames per second, the bar hides
			// after about 120 frames off the window.
			if(state == PlayerState.Playing || 
			   state == PlayerState.Paused && hideWhenPaused)
			{
				// Input.mousePosition has its origin at the bottom left while GUI rects start at
				// the top left, so Y is converted before the test.
				if(!windowRect.Contains(kUtils.ReverseY(Input.mousePosition))) {
					uptimeTimer += Time.deltaTime;
					if(uptimeTimer - startTime >= uptime) {
						// The component stays enabled, so the Fire1 check below can bring the bar
						// back.
						HideAndKeepEnabled();
					}
				}
				else {
					ResetUptimeTimer();
				}
			}
		}
		
		// Any Fire1 press, over the bar or not, makes it visible again unless disableAfterHide is
		// set.
		if(Input.GetButtonDown("Fire1") && !disableAfterHide)
		{
			ResetVisibility();
		}
		
		base.Update();
	}

	public override void  Show() 
	{
		// reset timer before show (important)
		ResetUptimeTimer(); 
		
		base.Show();
	}
	
	public virtual void  HideAndDisable() 
	{ 
		// Differs from HideAndKeepEnabled only in the first argument passed to Hide.
		Hide(true, false); 
		
		if(guiHierarchyWindowPlayer != null) {
			guiHierarchyWindowPlayer.HideAndDisable();
		}
	}
	
	public virtual void  HideAndKeepEnabled() 
	{ 
		Hide(false, false);
		
		if(guiHierarchyWindowPlayer != null) {
			guiHierarchyWindowPlayer.HideAndKeepEnabled();
		}
	}
	
	public virtual void  ResetPlayer(){
		ResetUptimeTimer();
		
		time = 0f;
		lastTime = 0f;
		// Length goes to 0, unlike the field initialiser's 1, until SetLength supplies the real
		// value.
		length = 0.0f;
		lastLength = 0.0f;
		
		isGUIChanged = false;
		
		state = PlayerState.Downloading;
		
		if(guiHierarchyWindowPlayer != null) {
			guiHierarchyWindowPlayer.ResetPlayer();
		}
	}
	
	public override void  SetSize(int newWidth, int newHeight) {
		// With fixedHeight the requested height is replaced by the Player style's fixed height; if
		// the lookup throws, the requested height is kept.
		if(fixedHeight) {
			try {
				var playerStyle = kService.skinManager.GetCurrentGUISkin().GetStyle("Player");
				newHeight = (int)playerStyle.fixedHeight;
			}
			catch(Exception) {}
		}
		
		// Minimums scale with skinSize and are truncated, e.g. at skinSize 1.5 the width floor is
		// one and a half times PLAYER_MINIMUM_WIDTH, cut to an int.
		if(newWidth < (int)(kConstants.PLAYER_MINIMUM_WIDTH *kGlobals.skinSize)) {
			newWidth = (int)(kConstants.PLAYER_MINIMUM_WIDTH *kGlobals.skinSize);
		}
		
		if(newHeight < (int)(kConstants.PLAYER_MINIMUM_HEIGHT *kGlobals.skinSize)) {
			newHeight = (int)(kConstants.PLAYER_MINIMUM_HEIGHT *kGlobals.skinSize);
		}
		
		width = newWidth;
		height = newHeight;
		
		UpdateWindowRect();
		
		// Clamps the window onto the screen before realigning it to its configured edge.
		KeepOnScreen();
		AlignToScreen();
	}
	
	public virtual void  Play() 
	{
		SetState(PlayerState.Playing);
	}
	
	protected virtual void  UnmuteSound() {
		// Only a volume of exactly 0 is raised to 0.25; any other level is left alone.
		if (kGlobals.volume == 0) k.control.SetVolume(0.25f);
	}
	
	public virtual void  Pause() 
	{
		SetState(PlayerState.Paused);
	}	
	
	public virtual void  Rewind() 
	{
		if(guiHierarchyWindowPlayer != null) {
			guiHierarchyWindowPlayer.Rewind();
		}
	}	
	
	public virtual void  Stop() 
	{
		// Stop is Pause then Rewind, so the state ends up Paused.
		Pause();
		Rewind();
	}	
	
	public virtual PlayerState GetState()
	{
		return state;
	}
	
	public virtual void  ResetUptimeTimer()
	{ 
		startTime = 0f; 
		uptimeTimer = 0f; 
		
		if(guiHierarchyWindowPlayer != null) {
			guiHierarchyWindowPlayer.ResetUptimeTimer();
		}
	}
	
	public virtual void SetTime(float _time) 
	{ 
		time = _time; 
		lastTime = _time; 
		
		if(guiHierarchyWindowPlayer != null) {
			guiHierarchyWindowPlayer.SetTime(_time);
		}
	}
	
	public virtual void SetUsingUserInput(bool _usingUserInput) 
	{ 
		usingUserInput = _usingUserInput;
	}
	
	public virtual float GetTime() 
	{
		return time;
	}
	
	public virtual float GetLength() 
	{
		return length;
	}
	
	public virtual bool IsPlaying()
	{
		return state == PlayerState.Playing;
	}
	
	public virtual bool IsPaused()
	{
		return state == PlayerState.Paused;
	}
	
	public virtual bool IsDownloading()
	{
		return state == PlayerState.Downloading;
	}
	
	public virtual bool IsGUIChanged()
	{
		return isGUIChanged;
	}
	
	public virtual bool IsOpaque()
	{
		return currentAlpha >= 1.0f;
	}
	
	public virtual void  ResetVisibility() {
		// Fades in only when not fully opaque, while the timer reset applies in either case.
		if(!IsOpaque()) fadingState = GUIFadingState.FadingIn;
		ResetUptimeTimer();
		
		if(guiHierarchyWindowPlayer != null) {
			guiHierarchyWindowPlayer.ResetVisibility();
		}
	}
	
	public override void SkinSizeMultiply() {
		// Rescales from the stored original size; SetSize then reapplies the fixed height and the
		// minimums.
		height = (int)(origHeight * kGlobals.skinSize);
		width = (int)(origWidth * kGlobals.skinSize);
		
		SetSize(width, height);
	}
	
	public virtual void SetState(PlayerState _state)
	{
		state = _state;
		
		if(guiHierarchyWindowPlayer != null) {
			guiHierarchyWindowPlayer.SetState(_state);
		}
	}
	
	protected virtual void  SetLength(float _length) { 
		length = _length; 
		lastLength = length; 
		
		if(guiHierarchyWindowPlayer != null) {
			guiHierarchyWindowPlayer.SetLength(_length);
		}
	}
	
	protected virtual GUIStyle GetCurrentButtonStyle(bool isRTL)
	{
		GUIStyle st = GUIStyle.none;
		
		// Any state other than these three returns GUIStyle.none.
		switch(state) {
		case PlayerState.Downloading:
			st = GUI.skin.GetStyle("Player Button Download");
			break;
		case PlayerState.Paused:
			st = GUI.skin.GetStyle("Player Button Play");
			break;
		case PlayerState.Playing:
			st = GUI.skin.GetStyle("Player Button Pause");
			break;
		}
		
		return st;
	}
	
	protected virtual string FormatTime(float _time) {
		// Works in hundredths of a second. For example 125.7 gives 12570, minutes
		// floor(12570/6000) = 2, seconds floor(570/100) = 5, shown as "2:05".
		float tempTime = _time * 100;
		int mins = (int)Mathf.Floor(tempTime / (60 * 100));
		int secs = (int)Mathf.Floor((tempTime % (60 * 100)) / 100);
		return string.Format("{0:0}:{1:00}", mins, secs);
	}
	
	protected override void  UpdateWindowRect() {
		base.UpdateWindowRect();
		clickRect = new Rect(kScreen.rect.left, windowRect.y, kScreen.rect.width, windowRect.height);
	}
	
	public virtual void OnGUI()
	{
	    if(initialized && k.service.UsingOnGUI()) {
			GUI.skin = kService.skinManager.GetCurrentGUISkin();
			GUI.depth = depth;
			// Applies the fade alpha and scale to everything drawn for this window.
			float oldAlpha = currentAlpha;
			Color oldGUIColor = GUI.color;
			oldGUIColor.a = oldAlpha;
			GUI.color = oldGUIColor;
			GUIUtility.ScaleAroundPivot(Vector2.one * currentScale, pivotPoint);
			
			StickToScreen();
			
			GUIStyle playerStyle = GUI.skin.GetStyle("Player");
			// The copy keeps the shared skin style unchanged while letting the window height
			// follow windowRect when fixedHeight is off.
			GUIStyle playerStyleNoFixedHeight = new GUIStyle(playerStyle);
			playerStyleNoFixedHeight.fixedHeight = 0f;
			
			windowRect = GUI.Window(internalId, windowRect, WindowFunc, string.Empty, fixedHeight ? playerStyle : playerStyleNoFixedHeight);
	
			// During a fade-out, hovering over the bar cancels the hide.
			if(fadingState == GUIFadingState.FadingOut && !disableAfterHide) {
				if(windowRect.Contains(Event.current.mousePosition)) {
					ResetVisibility();	
				}
			}
			
			KeepOnScreen();
			
			// Input events inside the window are consumed so GUI drawn after it does not also
			// react to them.
			if(Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint) {
				if (windowRect.Contains(Event.current.mousePosition)) {
					Event.current.Use();	
				}
			}
			
			// Puts GUI alpha back to 1 so later GUI drawing is not faded.
			float newAlpha = 1.0f;
			Color newGUIColor = GUI.color;
			newGUIColor.a = newAlpha;
			GUI.color = newGUIColor;
		}
	}
	
	protected virtual void  WindowFunc(int windowID) {
		bool isRTL = kService.data.IsRightToLeft();
		
		// keep opacity on windows
		float oldAlpha = currentAlpha;
		Color oldGUIColor = GUI.color;
		oldGUIColor.a = oldAlpha;
		GUI.color = oldGUIColor;
		
		// A drag ends as soon as the pointer leaves the window.
		if(isDragged && !IsMouseOverWindow()) {
			isDragged = false;
			kService.input.SetGUIDragging(false);
		}
		if(isDragged) SetMoved(true);
		
		GUILayout.BeginArea(new Rect(0, 0, windowRect.width, windowRect.height));
		GUIDrawContent(isRTL, Event.current);
		GUILayout.EndArea();
		
		if(draggable && Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint) {
			Rect clickRect = new Rect(0, 0, windowRect.width, windowRect.height);	
			// isDragged is true only on the MouseDown event itself and is reported to the input
			// service.
			isDragged = Event.current.type == EventType.MouseDown;
			kService.input.SetGUIDragging(isDragged);
			GUI.DragWindow(clickRect);
		}
	}
	
	protected virtual void GUIDrawContent(bool isRTL, Event @event) {
		GUILayout.BeginHorizontal(string.Empty, "Player Content");
		Content(isRTL, @event);
		GUILayout.EndHorizontal();
		// Read after the content is drawn, so IsGUIChanged tells whether any control in Content
		// changed during this GUI pass.
		isGUIChanged = GUI.changed;
	}
	
	protected virtual void Content(bool isRTL, Event @event) {}
	
	public virtual void DoButtonClick() {
		if(guiHierarchyWindowPlayer != null) {
			guiHierarchyWindowPlayer.DoButtonClick();
		}
	}
	
	public override void OnEnable() {
		base.OnEnable();
		ResetPlayer();
		
		if(k.drawTool) k.drawTool.SetHasVisiblePlayer(true);
	}
	
	public override void OnDisable() {
		base.OnDisable();	
		
		if(k.drawTool) k.drawTool.SetHasVisiblePlayer(false);
	}
	
	public virtual void OnSkinChanged() 
	{
		SkinSizeMultiply();
	}
	
	public virtual void SetGUIHierarchyWindowPlayer(GUIHierarchyWindowPlayer _guiHierarchyWindowPlayer) 
	{
		guiHierarchyWindowPlayer = _guiHierarchyWindowPlayer;
	}
	
	public override void Main() {}
}
