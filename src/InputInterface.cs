/*
 * Tracks whether the pointer is over each kind of UI element, as pairs of mouse and touch flags.
 * Each setter writes the same value to both flags of a pair. LateUpdate then clears the touch
 * flags whenever no touch is active, while the mouse flags keep their values. In test mode, OnGUI
 * draws every flag, the touch count and the EventSystem pointer check as a column of labels.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using LitJson;
using UnityEngine.Events;
using Boo.Lang;

[System.Serializable]
public class InputInterface : MonoBehaviour 
{

	public bool testMode;

	public bool mouseOverGUI;
	public bool mouseOverText2D;
	public bool mouseOverHint;
	public bool mouseOverJoystick;
	public bool mouseOverContrastBar;
	public bool mouseOverZoomBar;
	public bool mouseOverMenuButton;

	/// <summary>
	/// These are true only while at least one touch is down, because LateUpdate resets them when
	/// Input.touchCount is 0.
	/// </summary>
	public bool touchOverGUI;
	public bool touchOverText2D;
	public bool touchOverHint;
	public bool touchOverJoystick;
	public bool touchOverContrastBar;
	public bool touchOverZoomBar;
	public bool touchOverMenuButton;

	public Vector2 testModePosition;
	public GUIStyle testModeStyle;



	public virtual void SetMouseOverGUI (bool _mouseOverGUI)
	{
		mouseOverGUI = _mouseOverGUI;
		touchOverGUI = _mouseOverGUI;
	}

	public virtual void SetMouseOverText2D (bool _mouseOverText2D)
	{
		mouseOverText2D = _mouseOverText2D;
		touchOverText2D = _mouseOverText2D;
	}

	/// <summary>
	/// A hint also counts as GUI, so calling this with false also clears the GUI flags set by
	/// SetMouseOverGUI.
	/// </summary>
	public virtual void SetMouseOverHint (bool _mouseOverHint)
	{
		mouseOverGUI = _mouseOverHint;
		touchOverGUI = _mouseOverHint;
		
		mouseOverHint = _mouseOverHint;
		touchOverHint = _mouseOverHint;
	}

	public virtual void SetMouseOverJoystick (bool _mouseOverJoystick)
	{
		mouseOverJoystick = _mouseOverJoystick;
		touchOverJoystick = _mouseOverJoystick;
	}
	
	public virtual void SetMouseOverContrastBar (bool _mouseOverContrastBar)
	{
		mouseOverContrastBar = _mouseOverContrastBar;
		touchOverContrastBar = _mouseOverContrastBar;
	}
	
	public virtual void SetMouseOverZoomBar (bool _mouseOverZoomBar)
	{
		mouseOverZoomBar = _mouseOverZoomBar;
		touchOverZoomBar = _mouseOverZoomBar;
	}

	public virtual void SetMouseOverMenuButton (bool _mouseOverMenuButton)
	{
		mouseOverMenuButton = _mouseOverMenuButton;
		touchOverMenuButton = _mouseOverMenuButton;
	}

	/// <summary>
	/// This runs after the frame's Update calls, so a touch flag set during Update can still be
	/// read by other Update code in that frame before it is cleared here.
	/// </summary>
	public virtual void LateUpdate ()
	{
		touchOverGUI = touchOverGUI && Input.touchCount > 0;
		touchOverText2D = touchOverText2D && Input.touchCount > 0;

		touchOverJoystick = touchOverJoystick && Input.touchCount > 0;
		touchOverHint = touchOverHint && Input.touchCount > 0;

		touchOverContrastBar = touchOverContrastBar && Input.touchCount > 0;
		touchOverZoomBar = touchOverZoomBar && Input.touchCount > 0;
		touchOverMenuButton = touchOverMenuButton && Input.touchCount > 0;
	}





	public virtual void OnGUI()
	{
		if(testMode)
		{
			// The style is built once and then reused. Its font size is 14 scaled by
			// kGlobals.skinSize, so a skinSize of 1.5 gives 21.
			if(testModeStyle == null)
			{
				testModeStyle = new GUIStyle();
				testModeStyle.fontSize = (int)(14 * kGlobals.skinSize);
				testModeStyle.normal.textColor = Color.yellow;
			}
			
			GUILayout.BeginVertical();
			// Only the y part of testModePosition is used, as a top margin.
			GUILayout.Space(testModePosition.y);

			GUILayout.Label("mouseOverGUI - " + mouseOverGUI, testModeStyle);
			GUILayout.Label("mouseOverText2D - " + mouseOverText2D, testModeStyle);
			GUILayout.Label("mouseOverHint - " + mouseOverHint, testModeStyle);
			GUILayout.Label("mouseOverJoystick - " + mouseOverJoystick, testModeStyle);
			GUILayout.Label("mouseOverContrastBar - " + mouseOverContrastBar, testModeStyle);
			GUILayout.Label("mouseOverZoomBar - " + mouseOverZoomBar, testModeStyle);
			GUILayout.Label("mouseOverMenuButton - " + mouseOverMenuButton, testModeStyle);

			// The gaps between label groups also scale with skinSize.
			GUILayout.Space(10 * kGlobals.skinSize);

			GUILayout.Label("touchOverGUI - " + touchOverGUI, testModeStyle);
			GUILayout.Label("touchOverText2D - " + touchOverText2D, testModeStyle);
			GUILayout.Label("touchOverHint - " + touchOverHint, testModeStyle);
			GUILayout.Label("touchOverJoystick - " + touchOverJoystick, testModeStyle);
			GUILayout.Label("touchOverContrastBar - " + touchOverContrastBar, testModeStyle);
			GUILayout.Label("touchOverZoomBar - " + touchOverZoomBar, testModeStyle);
			GUILayout.Label("touchOverMenuButton - " + touchOverMenuButton, testModeStyle);
			
			GUILayout.Space(10 * kGlobals.skinSize);

			GUILayout.Label("Input.touchCount - " + Input.touchCount, testModeStyle);
			GUILayout.Label("EventSystem.current.IsPointerOverGameObject() - " + UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(), testModeStyle);

			GUILayout.EndVertical();
		}
	}








}
