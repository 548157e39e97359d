using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[AddComponentMenu("Accessories/Windows/Map")]
[ExecuteInEditMode]
public class Map : kWindow
{
	public Texture2D[] maps;
	[HideInInspector] public Texture2D map;

	public int mapIndex;
	public bool pointerVisible;
	public float zoomValue;
	public float zoomMin;
	public float zoomMax;
	public float zoomBarWidth;
	public float zoomBarBottomOffset;
	public bool zoomBarVisible;
	public int xmlChildNum;
	public string xmlTitleAttribute;

	private bool textsUpdated;
	private float origZoomMin;
	private float origZoomMax;
	private float origZoomBarWidth;
	private float origZoomBarBottomOffset;

	protected GUIHierarchyWindowMap guiHierarchyWindowMap;
	private int lastMapIndex;

	public Map()
	{
		maps = new Texture2D[0];
		pointerVisible = true;
		zoomValue = 0.355f;
		zoomMin = 0.355f;
		zoomMax = 1.5f;
		zoomBarWidth = 160;
		zoomBarBottomOffset = 25;
		zoomBarVisible = true;
		xmlChildNum = -1;
		xmlTitleAttribute = kConstants.MAP_XML_TITLE_ATTRIBUTE;
	}


	public virtual void UpdateDeprecated()
	{
		if (map != null)
		{
			maps = new Texture2D[0];
			// Moves a single legacy map texture into the maps array, then clears it so this runs
			// only once per such asset.
			maps = (Texture2D[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Texture2D), maps, new Texture2D[] { map });
			map = null;
		}
	}


	public override void Awake()
	{
		if (Application.isPlaying)
		{
			lastMapIndex = mapIndex;

			// Unscaled values are captured once at play start; SkinSizeMultiply rescales from
			// these, not from the current fields.
			origZoomMin = zoomMin;
			origZoomMax = zoomMax;
			origZoomBarWidth = zoomBarWidth;
			origZoomBarBottomOffset = zoomBarBottomOffset;

			// A serialized zoom outside the range is pulled into it before first draw.
			zoomValue = Mathf.Clamp(zoomValue, zoomMin, zoomMax);

			base.Awake();
		}
		else UpdateDeprecated();
	}


	///	<summary> Resets window attributes.
	/// </summary>
	public virtual void Reset()
	{
		width = 266;
		height = 409;
		titleAlign = WindowTitleAlign.Center;
	}


	///	<summary>Updates window's texts.
	/// </summary>
	public virtual void UpdateTexts()
	{
		///	<remarks> Actual content is placed within Update() function.
		/// </remarks>
		textsUpdated = false;
	}


	///	<summary>Skin size multiplication event.
	/// </summary>
	public override void SkinSizeMultiply()
	{
		base.SkinSizeMultiply();

		// Keeps the slider position at the same fraction of the old range when the skin size
		// changes. Example: old range 0.355..1.5 with value 0.355 stays at the bottom; at skinSize
		// 2 it becomes 0.71 in range 0.71..3.0. It must run before zoomMin/zoomMax are
		// overwritten, since it reads the old range.
		zoomValue = (zoomValue - zoomMin) / (zoomMax - zoomMin) * (origZoomMax * kGlobals.skinSize - origZoomMin * kGlobals.skinSize)
			+ origZoomMin * kGlobals.skinSize;

		// Limits always derive from the Awake snapshot, so repeated skin changes do not compound
		// the scaling.
		zoomMin = origZoomMin * kGlobals.skinSize;
		zoomMax = origZoomMax * kGlobals.skinSize;
		zoomBarWidth = origZoomBarWidth * kGlobals.skinSize;
		zoomBarBottomOffset = origZoomBarBottomOffset * kGlobals.skinSize;
	}


	///	<summary>Sets an active map by given index.
	///</summary>
	///	<param name="mapNum">An index of map to be switched on.
	///</param>
	public virtual void SetMapIndex(object[] @params)
	{
		var mapNum = System.Convert.ToInt32(@params[0]);

		mapIndex = mapNum;
		if (guiHierarchyWindowMap != null) guiHierarchyWindowMap.SetMapIndex(mapIndex);

		// Syncing lastMapIndex stops Update from calling this again for the same index.
		lastMapIndex = mapIndex;
	}


	/// <summary>Updates the data displayed by the component.
	/// </summary>
	public override void Update()
	{
		base.Update();

		///	<remarks> This way texts are computed upon request only, and only once. Other
		///	solutions are either OnLanguageChange event, that can be called prior to window
		///	initialization, or Start/OnEnable, which may be slower (executed everytime the
		///	component is toggled).
		/// </remarks>
		if (!textsUpdated)
		{
			GetWindowTitle();
			textsUpdated = true;

			// Runs after the title is read so the hierarchy window receives the current title.
			SetupGUIHierarchyWindowMap();
		}

		///	<remarks> Map changing is checked here lest it should be called within an IEnumerator.
		/// </remarks>
		if (lastMapIndex != mapIndex)
		{
			object[] @params = { mapIndex };
			SetMapIndex(@params);
		}
	}


	protected override void Content(Rect rect, bool isRTL, Event @event)
	{
		// An index past the array or a missing texture draws nothing but the pointer and slider.
		if (mapIndex < maps.Length && maps[mapIndex])
		{
			float width = maps[mapIndex].width * zoomValue;
			float height = maps[mapIndex].height * zoomValue;
			// Centres the scaled map in the content area; a map larger than the area overflows
			// evenly on both sides.
			float left = rect.width * 0.5f - width * 0.5f;
			float top = rect.height * 0.5f - height * 0.5f;

			GUI.DrawTexture(new Rect(left, top, width, height), maps[mapIndex]);
			GUI.Box(new Rect(0, 0, rect.width, rect.height), string.Empty, "Map Border");
		}

		if (pointerVisible)
		{
			var style = GUI.skin.GetStyle("Map Zoom Pointer");

			float left = rect.width * 0.5f - style.fixedWidth * 0.5f;
			float top = rect.height * 0.5f - style.fixedHeight * 0.5f;

			GUI.Box(new Rect(left, top, style.fixedWidth, style.fixedHeight), string.Empty, style);
		}

		if (zoomBarVisible)
		{
			var styleBar = GUI.skin.GetStyle("Map Zoom Slider");
			var styleThumb = GUI.skin.GetStyle("Map Zoom Slider Thumb");

			Rect rectBar = new Rect(
				rect.width * 0.5f - zoomBarWidth * 0.5f,
				rect.height - zoomBarBottomOffset,
				zoomBarWidth, styleBar.fixedHeight);

			// The slider writes straight back into zoomValue, so the next frame draws with the new
			// zoom.
			zoomValue = GUI.HorizontalSlider(rectBar, zoomValue, zoomMin, zoomMax, styleBar, styleThumb);
		}
	}


	private void GetWindowTitle()
	{
		// The triple-dots placeholder stays if neither data source yields a title or lookup
		// throws.
		title = kConstants.STRING_TRIPLE_DOTS;
		rawTitle = title;
		// A non-negative xmlChildNum selects the XML source and takes precedence over the JSON
		// service data.
		if (xmlChildNum > -1)
		{
			try
			{
				title = string.Empty + kData.language.dataXML.children[xmlChildNum].attributes[xmlTitleAttribute];

				// rawTitle keeps the text before RTL conversion; the converted one is only for
				// display.
				rawTitle = title;
				if (k.data.IsRightToLeft()) title = kConverter.TextToRTL(title);
			}
			catch (System.Exception)
			{
				UnityEngine.Debug.LogError(kLogMessages.ERR_DATA_MISSINGATTR_DATA_XML);
			}
		}
		else if (kJson.JsonContainsKey(kData.language.service, "windows/map"))
		{
			try
			{
				title = kJson.JsonToString(kData.language.service["windows"]["map"]["title"]);

				rawTitle = title;
				if (k.data.IsRightToLeft()) title = kConverter.TextToRTL(title);
			}
			catch (System.Exception)
			{
				UnityEngine.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE_LANG);
			}
		}
	}


	///	<summary> Assign GUIHierarchyWindow.
	/// </summary>
	/// <param name="_guiHierarchyWindow">GUIHierarchyWindow class instance.
	/// </param>
	public override void SetGUIHierarchyWindow(GUIHierarchyWindow _guiHierarchyWindow)
	{
		base.SetGUIHierarchyWindow(_guiHierarchyWindow);
		// Null when the hierarchy object has no such component; callers check before use.
		guiHierarchyWindowMap = _guiHierarchyWindow.gameObject.GetComponent(typeof(GUIHierarchyWindowMap)) as GUIHierarchyWindowMap;
	}


	///	<summary> Setup GUIHierarchyWindow UI elements.
	/// </summary>
	public virtual void SetupGUIHierarchyWindowMap()
	{
		if (guiHierarchyWindowMap)
		{
			guiHierarchyWindowMap.ResetMaps();
			for (int i = 0; i < maps.Length; i++) guiHierarchyWindowMap.AddMap(maps[i]);
			guiHierarchyWindowMap.SetGlobalMapSettings(pointerVisible, zoomValue, zoomMin, zoomMax,
				zoomBarWidth, zoomBarBottomOffset, zoomBarVisible);

			guiHierarchyWindowMap.SetTitle(title, rawTitle);
		}
	}


	///	<summary>Resets texts if window has been disabled by any reason.
	/// </summary>
	///	<remarks> This solution assures that proper texts are displayed right after re-enabling
	///	window.
	/// </remarks>
	public override void OnDisable()
	{
		textsUpdated = false;
		base.OnDisable();
	}


	///	<summary>Language change event.
	/// </summary>
	public override void OnLanguageChanged(object[] @params)
	{
		// Before initialization the text refresh is skipped; Update fills texts on first frame
		// anyway.
		if (initialized) UpdateTexts();
	}


	///	<summary>Get type for GUIHierarchyWindow, that should be instantiated.
	/// </summary>
	/// <returns>GUIHierarchyWindow type.
	/// </returns>
	public override Type GetGUIHierarchyWindowType()
	{
		return typeof(GUIHierarchyWindowMap);
	}
}
