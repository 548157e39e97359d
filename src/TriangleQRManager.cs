/*
 * Converts scene state to a pipe-separated string and applies scanned strings back. The format is
 * buttonId|layers|countries|countryLabels|animationPercent|icon|icon|…, for example
 * "B1|0,2|1|3|50|Draw|". Each frame, Update rebuilds state from the current button, the active
 * items of the menus, the dummy animation time and the active control icons, and sends it to
 * DoGenerateQR when generateQr is set. SetResult stores a scan, and Update then starts the
 * UseScanResult coroutine once per new text. readQr shows or hides qrPanel.
 */
using System;
using Boo.Lang.Runtime;

[System.Serializable]
public class TriangleQRManager : UnityEngine.MonoBehaviour
{
	public bool readQr;

	public bool generateQr;

	public UnityEngine.GameObject qrPanel;

	public string qrResult;

	public EventGUI eventGUILayers;

	public EventGUI eventGUICountries;

	public kAnimationPlayer animationPlayer;

	public UnityEngine.Animation animationPlayerDummy;

	public string state;

	public float controlButtonWaitLength;

	public float controlIconWaitLength;

	public float animationPlayerDummyTime;

	public string controlButtonId;

	public int[] layers;

	public int[] countries;

	public int[] countryLabels;

	public string[] icons;

	public TemplateEvent enableQREvent;

	public TemplateEvent disableQREvent;

	/// <summary>
	/// The fixed set of icon ids that applying a scan turns on or off.
	/// </summary>
	private string[] allIcons;

	private string lastQRResult;

	private string[] eventGUIStates;

	/// <summary>
	/// Set when a scan supplies an animation time. Update reads it only once and then clears it.
	/// </summary>
	private bool useAnimationPlayerDummyTime;

	public TriangleQRManager()
	{
		controlButtonWaitLength = 3f;
		controlIconWaitLength = 1f;
		layers = new int[0];
		countries = new int[0];
		countryLabels = new int[0];
		icons = new string[0];
		allIcons = new string[] {"Table", "Draw", "Date", "Route", "Layer", "Layer2"};
		eventGUIStates = new string[0];
	}

	public virtual void Start()
	{
	}

	public virtual bool IsStringInArray(string s, string[] array)
	{
		int i = 0;
		while (i < array.Length)
		{
			if (s == array[i])
			{
				return true;
			}
			i += 1;
		}
		return false;
	}

	/// <summary>
	/// Clicks the scanned control button, waits controlButtonWaitLength (3 s by default), sets the
	/// menu items, waits controlIconWaitLength (1 s), then syncs the icons.
	/// </summary>
	public virtual System.Collections.IEnumerator UseScanResult(string text)
	{
		k.controlIcons.SetState("QR", false);
		UnityEngine.Debug.Log(("" + gameObject.name + " - UseScanResult" + " " + text));
		animationPlayerDummyTime = 0;
		string[] chunks = text.Split(new char[] {"|"[0]});
		icons = new string[0];
		int i = 0;
		while (i < chunks.Length)
		{
			if (i == 0)
			{
				controlButtonId = chunks[i];
			}
			if (i == 1)
			{
				layers = ListToIntArray(chunks[i]);
			}
			if (i == 2)
			{
				countries = ListToIntArray(chunks[i]);
			}
			if (i == 3)
			{
				countryLabels = ListToIntArray(chunks[i]);
			}
			if (i == 4 && animationPlayerDummy != null && animationPlayerDummy.clip != null)
			{
				// The chunk is a percentage of the clip length: "50" on a 10 s clip gives 5 s.
				animationPlayerDummyTime = IntParseFast(chunks[i]) * 0.01f * animationPlayerDummy[animationPlayerDummy.clip.@name].length;
				useAnimationPlayerDummyTime = true;
				animationPlayerDummy[animationPlayerDummy.clip.@name].time = animationPlayerDummyTime;
			}
			// Chunks after index 4 are icon ids. The trailing "|" that Update writes yields a
			// final empty chunk, which matches nothing in allIcons.
			if (i > 4)
			{
				icons = (string[])(RuntimeServices.AddArrays(typeof(string), icons, (new string[] {chunks[i]})));
			}
			i += 1;
		}
		// Switches button only when the scanned id differs from the current one.
		if (controlButtonId != kGlobals.currentButtonId)
		{
			kService.events.DoControlButtonClick(k.controlButtons.GetButton(controlButtonId), kService.controlButtons.GetCurrentButton());
		}
		yield return new UnityEngine.WaitForSeconds(controlButtonWaitLength);
		if (eventGUILayers != null)
		{
			i = 0;
			// Clears every item, then activates the listed indices, so the scanned lists must hold
			// valid positions in the menu.
			while (i < eventGUILayers.menu[0].menuItems.Length)
			{
				eventGUILayers.menu[0].menuItems[i].active = false;
				i += 1;
			}
			i = 0;
			while (i < layers.Length)
			{
				eventGUILayers.menu[0].menuItems[layers[i]].active = true;
				i += 1;
			}
		}
		if (eventGUICountries != null)
		{
			i = 0;
			while (i < eventGUICountries.menu[0].menuItems.Length)
			{
				eventGUICountries.menu[0].menuItems[i].active = false;
				i += 1;
			}
			i = 0;
			while (i < countries.Length)
			{
				eventGUICountries.menu[0].menuItems[countries[i]].active = true;
				i += 1;
			}
		}
		// Menu 1 of the countries GUI holds the labels, paired with the countryLabels chunk.
		if (eventGUICountries != null)
		{
			i = 0;
			while (i < eventGUICountries.menu[1].menuItems.Length)
			{
				eventGUICountries.menu[1].menuItems[i].active = false;
				i += 1;
			}
			i = 0;
			while (i < countryLabels.Length)
			{
				eventGUICountries.menu[1].menuItems[countryLabels[i]].active = true;
				i += 1;
			}
		}
		yield return new UnityEngine.WaitForSeconds(controlIconWaitLength);
		i = 0;
		// Icons are toggled only by clicks when their state differs, so each icon in allIcons ends
		// up on exactly when the scan listed it.
		while (i < allIcons.Length)
		{
			if (IsStringInArray(allIcons[i], icons))
			{
				if (!k.controlIcons.GetState(allIcons[i]))
				{
					kService.events.DoControlIconClick(k.controlIcons.GetIcon(allIcons[i]));
				}
			}
			else if (k.controlIcons.GetState(allIcons[i]))
			{
				kService.events.DoControlIconClick(k.controlIcons.GetIcon(allIcons[i]));
			}
			i += 1;
		}
	}

	public virtual void Update()
	{
		// lastQRResult stops the coroutine from restarting every frame. SetResult clears it, so
		// scanning the same text again reapplies it.
		if (qrResult != string.Empty && qrResult != lastQRResult)
		{
			StartCoroutine_Auto(UseScanResult(qrResult));
			lastQRResult = qrResult;
		}
		if (useAnimationPlayerDummyTime)
		{
			if (animationPlayerDummy != null && animationPlayerDummy.clip != null)
			{
				// Reapplies the scanned time if the animation has reset to 0, then records the
				// current time.
				if (animationPlayerDummyTime > 0 && animationPlayerDummy[animationPlayerDummy.clip.@name].time == 0)
				{
					animationPlayerDummy[animationPlayerDummy.clip.@name].time = animationPlayerDummyTime;
				}
				if (animationPlayerDummy[animationPlayerDummy.clip.@name].time > 0)
				{
					animationPlayerDummyTime = animationPlayerDummy[animationPlayerDummy.clip.@name].time;
				}
			}
			useAnimationPlayerDummyTime = false;
		}
		string text = string.Empty;
		state = string.Empty;
		state += kGlobals.currentButtonId;
		state += "|";
		if (eventGUILayers != null)
		{
			eventGUIStates = new string[0];
			int i = 0;
			while (i < eventGUILayers.menu[0].menuItems.Length)
			{
				if (eventGUILayers.menu[0].menuItems[i].active)
				{
					text = string.Empty;
					text += i + string.Empty;
					eventGUIStates = (string[])(RuntimeServices.AddArrays(typeof(string), eventGUIStates, (new string[] {text})));
				}
				i += 1;
			}
			state += ArrayToList(eventGUIStates);
		}
		state += "|";
		if (eventGUICountries != null)
		{
			eventGUIStates = new string[0];
			int i = 0;
			while (i < eventGUICountries.menu[0].menuItems.Length)
			{
				if (eventGUICountries.menu[0].menuItems[i].active)
				{
					text = string.Empty;
					text += i + string.Empty;
					eventGUIStates = (string[])(RuntimeServices.AddArrays(typeof(string), eventGUIStates, (new string[] {text})));
				}
				i += 1;
			}
			state += ArrayToList(eventGUIStates);
		}
		state += "|";
		if (eventGUICountries != null)
		{
			eventGUIStates = new string[0];
			int i = 0;
			while (i < eventGUICountries.menu[1].menuItems.Length)
			{
				if (eventGUICountries.menu[1].menuItems[i].active)
				{
					text = string.Empty;
					text += i + string.Empty;
					eventGUIStates = (string[])(RuntimeServices.AddArrays(typeof(string), eventGUIStates, (new string[] {text})));
				}
				i += 1;
			}
			state += ArrayToList(eventGUIStates);
		}
		state += "|";
		if (animationPlayerDummy != null && animationPlayerDummy.clip != null)
		{
			// Stores the time as a floored percentage: 7.3 s of a 10 s clip gives 73.
			state += RuntimeServices.Coerce(UnityEngine.Mathf.Floor(animationPlayerDummy[animationPlayerDummy.clip.@name].time / animationPlayerDummy[animationPlayerDummy.clip.@name].length * 100f), typeof(object));
		}
		state += "|";
		int iconIndex = 0;
		while (iconIndex < kControlIcons.icons.Length)
		{
			// Writes each visible, active icon id followed by "|". The last entry of
			// kControlIcons.icons is never written.
			if (iconIndex < kControlIcons.icons.Length - 1 && kControlIcons.icons[iconIndex].visible && kControlIcons.icons[iconIndex].state)
			{
				state += kControlIcons.icons[iconIndex].id;
				state += "|";
			}
			iconIndex += 1;
		}
		if (qrPanel != null)
		{
			if (readQr && !qrPanel.activeSelf)
			{
				qrPanel.SetActive(true);
			}
			if (!readQr && qrPanel.activeSelf)
			{
				qrPanel.SetActive(false);
			}
		}
		if (generateQr)
		{
			// Hands the current state to DoGenerateQR and resets the flag, so one request
			// generates once.
			gameObject.SendMessage("DoGenerateQR", RuntimeServices.Coerce(state, typeof(object)));
			generateQr = false;
		}
	}

	public virtual void EnableQRReader()
	{
		UnityEngine.Debug.Log(("" + gameObject.name + " - EnableQRReader" + string.Empty));
		readQr = true;
	}

	public virtual void DisableQRReader()
	{
		UnityEngine.Debug.Log(("" + gameObject.name + " - DisableQRReader" + string.Empty));
		readQr = false;
	}

	/// <summary>
	/// Toggles reading through the template events instead of setting readQr directly.
	/// </summary>
	public virtual void ClickQRReaderIcon()
	{
		UnityEngine.Debug.Log(("" + gameObject.name + " - ClickQRReaderIcon" + string.Empty));
		if (readQr)
		{
			if (disableQREvent != null)
			{
				disableQREvent.StartEvent();
			}
		}
		else if (enableQREvent != null)
		{
			enableQREvent.StartEvent();
		}
	}

	public virtual void SetResult(string result)
	{
		// Stops reading and clears lastQRResult, so Update applies this result even if the text
		// matches the last one.
		readQr = false;
		qrResult = result;
		lastQRResult = string.Empty;
	}

	public virtual void SetResult(object[] @params)
	{
		// This overload only logs its first element.
		UnityEngine.Debug.Log(("" + @params[0] + " !"));
	}

	/// <summary>
	/// Joins the entries with commas, with no trailing comma; an empty array gives "".
	/// </summary>
	public virtual string ArrayToList(string[] array)
	{
		string text = string.Empty;
		int i = 0;
		while (i < array.Length)
		{
			text += array[i];
			if (i < array.Length - 1)
			{
				text += ",";
			}
			i += 1;
		}
		return text;
	}

	/// <summary>
	/// Empty entries are skipped, so "" yields an empty array.
	/// </summary>
	public virtual int[] ListToIntArray(string list)
	{
		// For example, "0,,2" gives [0, 2].
		string[] array = list.Split(new char[] {","[0]});
		int[] result = new int[0];
		int i = 0;
		while (i < array.Length)
		{
			if (array[i] != string.Empty)
			{
				result = (int[])(RuntimeServices.AddArrays(typeof(int), result, (new int[] {IntParseFast(array[i])})));
			}
			i += 1;
		}
		return result;
	}

	/// <summary>
	/// Builds the number digit by digit: "73" gives 7, then 73. Signs get no special handling, and
	/// GetNumericValue returns -1 for a non-digit, which is folded in like a digit.
	/// </summary>
	public virtual int IntParseFast(string value)
	{
		int num = 0;
		int i = 0;
		while (i < value.Length)
		{
			char c = value[i];
			num = ((int)(10 * num + char.GetNumericValue(c)));
			i += 1;
		}
		return num;
	}

	public virtual void OnClickedAnywhere(object[] @params)
	{
		// While reading, a click anywhere goes through ClickQRReaderIcon, which starts
		// disableQREvent.
		if (readQr)
		{
			ClickQRReaderIcon();
		}
	}
}
