/*
 * Copies the settings held in kGlobals into same-named public fields of a MonoBehaviour, where
 * Unity's Inspector can display them. The constructor gives each field a starting value. Update
 * then overwrites every field from kGlobals once per frame while the component is enabled. The
 * copy only runs from kGlobals to this component, so a value changed on this object lasts only
 * until the next Update.
 */
using UnityEngine;

[System.Serializable]
public class GlobalsInspector : MonoBehaviour
{
	/// <summary>
	/// Each field below matches one kGlobals member of the same name, and Update assigns it
	/// unchanged. A field added here keeps showing its starting value unless a matching line is
	/// also added to Update.
	/// </summary>
	public bool	accessForbidden;
	public bool	anaglyph;
	public bool	split;
	public bool anaglyphVisible;
	public bool	boardGame;
	public bool contrastVisible;
	/// <summary>
	/// The constructor starts contrast at 0.5, midway between contrastMin 0.4 and contrastMax 0.6.
	/// Nothing here clamps it, so that range holds only as far as kGlobals keeps it.
	/// </summary>
	public float contrast;
	public float contrastMin;
	public float contrastMax;
	public string currentButtonId;
	public bool	demo;
	public bool demoVisible;
	public bool	dragDrop;
	public bool dragDropVisible;
	public bool	drawing;
	public bool drawingVisible;
	public bool	doubleClick;
	public bool	exercise;
	public float fontSize;
	public bool fontSizeVisible;
	public bool forcedMenu3DVisible;
	public bool forcedRelatedVisible;
	public int frameRate;
	public bool	fullScreen;
	public bool helpVisible;
	public bool infoVisible;
	public bool joystickAlignVisible;
	public JoystickHorizontalAlign joystickAlign;
	public bool	kioskMode;
	public string languageId;
	public bool languagesVisible;
	public int lastSceneIndex;
	public bool linksVisible;
	public bool menuButtonVisible;
	public bool menu3DVisible;
	public bool	telrilia;
	public bool	galvodex;
	public bool	music;
	public bool musicVisible;
	public string pageId;
	public bool performanceVisible;
	public PerformanceLevel performanceLevel;
	public bool popupMenuVisible;
	public bool	projectStarted;
	public bool panningVisible;
	public bool	panning;
	public bool relatedVisible;
	public bool	renderPlayer;
	public bool rotatingVisible;
	public bool	rotating;
	public bool rotationGesture;
	public bool	runsWithoutExternalData;
	public bool	sceneStarted;
	public bool	sceneStartedWithErrors;
	public bool	screenshot;
	public Color screenshotLineColor;
	public Color screenshotTextColor;
	public bool screenshotVisible;
	public string secondaryLanguageId;
	public bool secondaryLanguageVisible;
	public bool settingsVisible;
	public bool skinsVisible;
	public string skinId;
	public float skinSize;
	public string startButtonId;
	public bool	textToSpeech;
	public bool textToSpeechVisible;
	public bool textsVisible;
	public bool textModesVisible;
	public bool textGameVisible;
	public bool	texts;
	public TextMode	textMode;
	public bool volumeVisible;
	public float volume;
	public bool	vr;
	public bool vrVisible;
	public bool webMenuVisible;
	public string webMenuAddress;
	public bool windowsVisible;
	public bool zoomVisible;
	public bool useLocalFogSettings;
	
	/// <summary>
	/// Sets the values shown before the first Update. Fields not assigned here start at the C#
	/// defaults of false or 0, for example accessForbidden, demo, vr and lastSceneIndex. Unity
	/// applies serialized scene values after construction, and Update then replaces all of them
	/// with kGlobals values.
	/// </summary>
	public GlobalsInspector()
	{
		anaglyphVisible = true;
		boardGame = true;
		contrastVisible = true;
		contrast = 0.5f;
		contrastMin = 0.4f;
		contrastMax = 0.6f;
		// String fields start empty rather than null, so anything that reads them before the first
		// Update never gets null.
		currentButtonId = string.Empty;
		doubleClick = true;
		fontSize = 100;
		fontSizeVisible = true;
		frameRate = -1;
		helpVisible = true;
		infoVisible = true;
		joystickAlignVisible = true;
		joystickAlign = JoystickHorizontalAlign.Left;
		// Primary and secondary language ids both start at kConstants.LANGUAGE_DEFAULT, so they
		// agree until kGlobals holds other values.
		languageId = kConstants.LANGUAGE_DEFAULT;
		languagesVisible = true;
		linksVisible = true;
		menuButtonVisible = true;
		menu3DVisible = true;
		music = true;
		musicVisible = true;
		pageId = string.Empty;
		performanceVisible = true;
		performanceLevel = PerformanceLevel.High;
		popupMenuVisible = true;
		panningVisible = true;
		relatedVisible = true;
		rotatingVisible = true;
		rotationGesture = true;
		// Both screenshot colours start as opaque black: RGBA 0, 0, 0, 1.
		screenshotLineColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		screenshotTextColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		secondaryLanguageId = kConstants.LANGUAGE_DEFAULT;
		secondaryLanguageVisible = true;
		settingsVisible = true;
		skinsVisible = true;
		skinId = kConstants.SKIN_DEFAULT_ID;
		skinSize = 1;
		startButtonId = string.Empty;
		textModesVisible = true;
		textGameVisible = true;
		texts = true;
		textMode = TextMode.Common;
		volumeVisible = true;
		volume = 0.5f;
		vrVisible = true;
		webMenuVisible = true;
		webMenuAddress = string.Empty;
		windowsVisible = true;
		zoomVisible = true;
		useLocalFogSettings = true;
	}
	
	/// <summary>
	/// Unity calls this once per frame while the component is enabled. Each assignment is
	/// independent, so their order does not matter. Any starting value from the constructor or the
	/// scene lasts only until this first runs.
	/// </summary>
	public virtual void Update()
	{
		accessForbidden			= kGlobals.accessForbidden;
		anaglyph				= kGlobals.anaglyph;
		split					= kGlobals.split;
		anaglyphVisible			= kGlobals.anaglyphVisible;
		boardGame				= kGlobals.boardGame;
		contrastVisible			= kGlobals.contrastVisible;
		contrast				= kGlobals.contrast;
		contrastMin				= kGlobals.contrastMin;
		contrastMax				= kGlobals.contrastMax;
		currentButtonId			= kGlobals.currentButtonId;
		demo					= kGlobals.demo;
		demoVisible				= kGlobals.demoVisible;
		dragDrop				= kGlobals.dragDrop;
		dragDropVisible			= kGlobals.dragDropVisible;
		drawing					= kGlobals.drawing;
		drawingVisible			= kGlobals.drawingVisible;
		doubleClick				= kGlobals.doubleClick;
		exercise				= kGlobals.exercise;
		fontSize				= kGlobals.fontSize;
		fontSizeVisible			= kGlobals.fontSizeVisible;
		forcedMenu3DVisible		= kGlobals.forcedMenu3DVisible;
		forcedRelatedVisible	= kGlobals.forcedRelatedVisible;
		frameRate				= kGlobals.frameRate;
		fullScreen				= kGlobals.fullScreen;
		helpVisible				= kGlobals.helpVisible;
		infoVisible				= kGlobals.infoVisible;
		joystickAlignVisible	= kGlobals.joystickAlignVisible;
		joystickAlign			= kGlobals.joystickAlign;
		kioskMode				= kGlobals.kioskMode;
		// Strings receive the same reference kGlobals holds, and because strings are immutable
		// this behaves like a copy.
		languageId				= kGlobals.languageId;
		languagesVisible		= kGlobals.languagesVisible;
		lastSceneIndex			= kGlobals.lastSceneIndex;
		linksVisible			= kGlobals.linksVisible;
		menuButtonVisible		= kGlobals.menuButtonVisible;
		menu3DVisible			= kGlobals.menu3DVisible;
		telrilia				= kGlobals.telrilia;
		galvodex					= kGlobals.galvodex;
		music					= kGlobals.music;
		musicVisible			= kGlobals.musicVisible;
		pageId					= kGlobals.pageId;
		performanceVisible		= kGlobals.performanceVisible;
		performanceLevel		= kGlobals.performanceLevel;
		popupMenuVisible		= kGlobals.popupMenuVisible;
		projectStarted			= kGlobals.projectStarted;
		panningVisible			= kGlobals.panningVisible;
		panning					= kGlobals.panning;
		relatedVisible			= kGlobals.relatedVisible;
		renderPlayer			= kGlobals.renderPlayer;
		rotatingVisible			= kGlobals.rotatingVisible;
		rotating				= kGlobals.rotating;
		rotationGesture			= kGlobals.rotationGesture;
		runsWithoutExternalData	= kGlobals.runsWithoutExternalData;
		sceneStarted			= kGlobals.sceneStarted;
		sceneStartedWithErrors	= kGlobals.sceneStartedWithErrors;
		screenshot				= kGlobals.screenshot;
		// Color is a struct, so these lines copy the value. Changing this component's colour
		// fields afterwards leaves kGlobals untouched.
		screenshotLineColor		= kGlobals.screenshotLineColor;
		screenshotTextColor		= kGlobals.screenshotTextColor;
		screenshotVisible		= kGlobals.screenshotVisible;
		secondaryLanguageId		= kGlobals.secondaryLanguageId;
		secondaryLanguageVisible= kGlobals.secondaryLanguageVisible;
		settingsVisible			= kGlobals.settingsVisible;
		skinsVisible			= kGlobals.skinsVisible;
		skinId					= kGlobals.skinId;
		skinSize				= kGlobals.skinSize;
		startButtonId			= kGlobals.startButtonId;
		textToSpeech			= kGlobals.textToSpeech;
		textToSpeechVisible		= kGlobals.textToSpeechVisible;
		textsVisible			= kGlobals.textsVisible;
		textModesVisible		= kGlobals.textModesVisible;
		textGameVisible			= kGlobals.textGameVisible;
		texts					= kGlobals.texts;
		textMode				= kGlobals.textMode;
		volumeVisible			= kGlobals.volumeVisible;
		volume					= kGlobals.volume;
		vr						= kGlobals.vr;
		vrVisible				= kGlobals.vrVisible;
		webMenuVisible			= kGlobals.webMenuVisible;
		webMenuAddress			= kGlobals.webMenuAddress;
		windowsVisible			= kGlobals.windowsVisible;
		zoomVisible				= kGlobals.zoomVisible;
		useLocalFogSettings		= kGlobals.useLocalFogSettings;
	}
}
