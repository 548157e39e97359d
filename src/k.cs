/*
 * Every field is public static, so any code reaches a service as k.<name> without a scene search.
 * The fields hold one reference per service component, plus the current GUISkin. Being static,
 * they are shared by all instances and stay null until something assigns them.
 */
using UnityEngine;

/// <summary>
/// The service locator: one static reference to each service of the scene. kService fills them
/// when it wakes.
/// </summary>
public class k : kAsset {
	/// <summary>
	/// The code shown null-checks some entries, such as controlButtons and controlIcons. It reads
	/// service, skinManager, events and data unchecked, so those must be assigned before any OnGUI,
	/// Update or click handler uses them.
	/// </summary>
	public static kAnaglyph anaglyph;
	public static kAudioListener audioListener;
	public static kCameraManager cameraManager;
	public static kContrast contrast;
	public static kControl control;
	public static kControlBar controlBar;
	public static kControlButtons controlButtons;
	public static kControlIcons controlIcons;
	public static kConverter converter;
	public static kData data;
	public static kDataSource dataSource;
	public static kDownloadManager downloadManager;
	public static kDrawTool drawTool;
	public static kEvents events;
	public static kExportPage exportPage;
	public static kExternal external;
	public static kGalvoDexSceneAccessManager galvoDexSceneAccessManager;
	public static kGUIManager guiManager;
	public static GUITextDataManager guiTextDataManager;
	public static kHelpPage helpPage;
	public static kImageDrop imageDrop;
	public static kInfoPage infoPage;
	public static kInfos infos;
	public static kInput input;
	public static kJson json;
	public static LanguageData languageData;
	public static kLinks links;
	public static kMenuButton menuButton;
	public static kMenuButtonBar menuButtonBar;
	public static kPageManager pageManager;
	public static kPerformance performance;
	public static kPopupMenu popupMenu;
	public static kRelatedPage relatedPage;
	public static kScreen screen;
	public static kScreenshotTool screenshotTool;
	public static kService service;
	public static kSettingsPage settingsPage;
	public static kSiteLock siteLock;
	/// <summary>
	/// This entry holds a GUISkin asset, not a service component. kControlBar does not read it; it
	/// takes its skin from k.skinManager.GetCurrentGUISkin() on every OnGUI.
	/// </summary>
	public static GUISkin skin;
	public static kSkinManager skinManager;
	public static kSubmenu submenu;
	public static kSystemInfo systemInfo;
	public static kTelriLiaJsonInspector telriLiaJsonInspector;
	public static kTemporary temporary;
	public static kTextGame textGame;
	public static kTextGameWindow textGameWindow;
	public static kTextHint textHint;
	public static kTextManager textManager;
	public static kTextToSpeech textToSpeech;
	public static kToolBar toolBar;
	public static kToolButtons toolButtons;
	public static kValdatroBookJsonInspector valdatroBookJsonInspector;
	public static kValdatroWebSceneAccessManager valdatroWebSceneAccessManager;
	public static kVirtualJoystick virtualJoystick;
	public static kVR vr;
	public static kWindowDialogManager windowDialogManager;
	public static kWindowManager windowManager;
	public static kZoom zoom;
	public static kZoomBar zoomBar;
}
