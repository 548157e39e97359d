/*
 * Drives a kCustomWindow from an event: when started it can resize the window, send it named
 * messages with packed parameters, and show, hide or toggle it. The three small serializable
 * classes hold those settings. SetName resolves the window from windowObject through the component
 * named windowType, or fills windowObject from window, and then builds the summary.
 * StartEventSpecific applies size, then function calls, then visibility, in that order.
 * OnWindowShow and OnWindowHide start the linked events when a window change matches what this
 * event asked for.
 */
using UnityEngine;
using System;
using System.Linq;

[Serializable]
public class TemplateEventWindowSettingsVisible
{
	public bool setVariable;
	public bool value;
	/// <summary>
	/// When set, value is ignored and the window's current enabled state is flipped.
	/// </summary>
	public bool negate;
}

[Serializable]
public class TemplateEventWindowSettingsSize
{
	public bool setVariable;
	/// <summary>
	/// A component above zero replaces the width or height, while zero or less keeps the window's
	/// current one.
	/// </summary>
	public Vector2 value;
}

[Serializable]
public class TemplateEventWindowSettingsFunction
{
	public String functionName;
	public bool[] booleanParameters;
	public int[] intParameters;
	public float[] floatParameters;
	public String[] stringParameters;
	/// <summary>
	/// Each call receives these arrays concatenated in declaration order: booleans, ints, floats,
	/// strings, then GameObjects.
	/// </summary>
	public GameObject[] gameObjectParameters;
	
	public TemplateEventWindowSettingsFunction()
	{
		//SET VARIABLES
		booleanParameters = new bool[0];
		intParameters = new int[0];
		floatParameters = new float[0];
		stringParameters = new String[0];
		gameObjectParameters = new GameObject[0];
	}
}

[Serializable]
[ExecuteInEditMode]
public class TemplateEventWindow : TemplateEvent 
{
	//SET VARIABLES
	public String windowType;
	public GameObject windowObject;
	public kCustomWindow window;
	public TemplateEventWindowSettingsVisible visible;
	public TemplateEventWindowSettingsSize size;
	public TemplateEventWindowLinkedEventStart linkedEventStart;
	public TemplateEventWindowSettingsFunction[] callFunction;

	public TemplateEventWindow()
	{
		//SET VARIABLES
		visible = new TemplateEventWindowSettingsVisible();
		size = new TemplateEventWindowSettingsSize();
		linkedEventStart = TemplateEventWindowLinkedEventStart.OnAny;
		callFunction = new TemplateEventWindowSettingsFunction[0];
	}
			
	public override void Awake () 
	{
		base.Awake();
		
		color = Color.yellow;
	}
	
	public override void SetName()
	{
		//SET NAME	
		gameObject.name = "[Window] ";
		// windowObject wins when it carries a component named windowType. Otherwise an existing
		// window reference fills in windowObject.
		if (windowObject && windowObject.GetComponent(windowType)) window = (kCustomWindow)windowObject.GetComponent(windowType);
		else if (window) windowObject = window.gameObject;
		if (window) gameObject.name += "(" + window.GetType().Name + ")";
		if (id != String.Empty) gameObject.name += " " + id;
		details = String.Empty;
		if (visible.setVariable)
		{
			if (visible.negate) details += "|set Visible: <- !visible";
			else details += "|set Visible <- " + visible.value + " ";
		}
		// With size (300, 0) the entry reads "|set Size: <- W: 300 ", because the zero height
		// leaves its part empty.
		if (size.setVariable)
		{
			String width = "";
			if (size.value.x > 0) width = "W: " + size.value.x;
			String height = "";
			if (size.value.y > 0) height = "H: " + size.value.y;
			details += "|set Size: <- " + width + " " + height;
		}
		if (callFunction.Length > 0)
		{
			int i;
			int j;
			for (i=0; i<callFunction.Length; i++)
			{
				details += "|call Function: " + callFunction[i].functionName + " ";
				details += "[ ";
				for (j=0; j<callFunction[i].booleanParameters.Length; j++) details += ((!callFunction[i].booleanParameters[j]) ? "false " : "true ");
				for (j=0; j<callFunction[i].intParameters.Length; j++) details += callFunction[i].intParameters[j] + " ";
				for (j=0; j<callFunction[i].floatParameters.Length; j++) details += callFunction[i].floatParameters[j] + " ";
				for (j=0; j<callFunction[i].stringParameters.Length; j++) details += "\"" + callFunction[i].stringParameters[j] + "\" ";
				for (j=0; j<callFunction[i].gameObjectParameters.Length; j++) details += callFunction[i].gameObjectParameters[j].name + " ";
				details += "]";
			}
		}		
	}
		
	public override void Start()
	{
		base.Start();
	}
	
	public override void Update()
	{
		base.Update();	
	}
		
	public virtual void HideWindow()
	{
		GUIFadingState fadingState = window.GetFadingState();
		kPlayer player = (kPlayer)windowObject.GetComponent(typeof(kPlayer));
		// When the window is mid-fade, or its object carries a kPlayer that is not opaque, Hide is
		// followed by HideImmediate. Otherwise only Hide runs.
		if (fadingState != GUIFadingState.None || (player && !player.IsOpaque()))
		{
			window.Hide();
			window.HideImmediate();			
		}
		else window.Hide();
	}
			
	public override void StartEventSpecific(object[] param)
	{
		RegisterEventStart();
			// With no window resolved, nothing changes, but the start and end are still
			// registered.
			if (window)
			{
				if (size.setVariable) 
				{
					int winW;
					// With size (300, 0), a 640 by 480 window gets SetSize(300, 480).
					if (size.value.x > 0) winW = (int)size.value.x;
					else winW = (int)window.width;
					int winH;
					if (size.value.y > 0) winH = (int)size.value.y;
					else winH = (int)window.height;
					window.SetSize(winW, winH);
				}
				int i, j;
				for (i=0; i<callFunction.Length; i++)
				{
					//PARAMETERS ORDER AS IN Boo Object[] 
					object[] parameters = new object[0];
					object[] tempArr = null;
					for (j=0; j<callFunction[i].booleanParameters.Length; j++) 
					{
						tempArr = new object[] { callFunction[i].booleanParameters[j] };
					  	parameters = parameters.Concat(tempArr).ToArray();
					}
					for (j=0; j<callFunction[i].intParameters.Length; j++) 
					{
						tempArr = new object[] { callFunction[i].intParameters[j] };
					  	parameters = parameters.Concat(tempArr).ToArray();
					}
					for (j=0; j<callFunction[i].floatParameters.Length; j++) 
					{
						tempArr = new object[] { callFunction[i].floatParameters[j] };
					  	parameters = parameters.Concat(tempArr).ToArray();
					}
					for (j=0; j<callFunction[i].stringParameters.Length; j++) 
					{
						tempArr = new object[] { callFunction[i].stringParameters[j] };
					  	parameters = parameters.Concat(tempArr).ToArray();
					}
					for (j=0; j<callFunction[i].gameObjectParameters.Length; j++) 
					{
						tempArr = new object[] { callFunction[i].gameObjectParameters[j] };
					  	parameters = parameters.Concat(tempArr).ToArray();
					}
					windowObject.SendMessage(callFunction[i].functionName, parameters, SendMessageOptions.DontRequireReceiver);
				}
				if (visible.setVariable)
				{
					// Negate toggles the window: an enabled window is hidden and a disabled one
					// shown. Otherwise value picks between Show and HideWindow.
					if (visible.negate)
					{
						if (window.enabled) 
						{
							HideWindow();
						}
						else 
						{ 
							window.Show();
						}
					}
					else
					{
						if (!visible.value) 
						{
							HideWindow();
						}
						else
						{
							window.Show();
						}
					}
				}
			}
		RegisterEventEnd();
	}

	public virtual void OnWindowShow(object[] @params)
	{
		kCustomWindow changedKCustomWindow = (kCustomWindow)@params[0];
		// params[0] is the window that was shown. Linked events start only when it is this event's
		// window, this event sets visibility to true, startLinkedEvents is on and the start mode
		// is OnAny.
		if (changedKCustomWindow == window && visible.setVariable && visible.value && startLinkedEvents && linkedEventStart == TemplateEventWindowLinkedEventStart.OnAny)
		{
			for (int i=0; i<linkedEvents.Length; i++) linkedEvents[i].StartEvent(null);
		}
	}
	
	public virtual void OnWindowHide(object[] @params)
	{
		kCustomWindow changedKCustomWindow = (kCustomWindow)@params[0];
		bool isRegistered = (bool)@params[1];
		// The first check passes for OnAny, or for any other mode when params[1] reports the hide
		// as registered. The hidden window must then be this one, and this event must set
		// visibility to false.
		if (linkedEventStart == TemplateEventWindowLinkedEventStart.OnAny || isRegistered == true)
		if (changedKCustomWindow == window && visible.setVariable && !visible.value && startLinkedEvents)
		{
			for (int i=0; i<linkedEvents.Length; i++) linkedEvents[i].StartEvent(null);
		}
	}
}
