using UnityEngine;

/// <summary>
/// Fixed values shared by the project: ids, prefixes and names that build skin image and
/// resource names, data file names, sizes and depths. Names in the skin are built as
/// prefix + " " + id + " " + state, e.g. "GUI Submenu Icon Default Enabled".
/// </summary>
public static class kConstants {
	// Strings
	public const string STRING_EMPTY = "";
	/// <summary>Placeholder text of a label that has no text (yet).</summary>
	public const string STRING_TRIPLE_DOTS = "...";
	public const int VERY_LARGE_INT = int.MaxValue;
	/// <summary>The "not measured yet" rect of the OnGUI items.</summary>
	public static readonly Rect NULLRECT = new Rect(0, 0, 0, 0);
	public const string TITLE_TEXT_SEPARATOR = "-";

	// Image states (the last word of a skin image name)
	public const string ENABLED = "Enabled";
	public const string DISABLED = "Disabled";

	// Protocols and files
	public const string PROTOCOL_FILE = "file://";
	public const string PROTOCOL_HTTP = "http";
	public const string FILENAME_DBINIT = "dbinit.json";
	public const string DIRECTORY_EXTERNAL_CONFIG = "config";
	public const string FILENAME_CONFIG_NARRATION_PHASE_MANAGER = "narrationPhaseManager.json";

	// HTML in hint texts mapped to the engine's rich-text tags, index by index
	public static readonly string[] HTML_TAGS = new string[] { "<strong>", "</strong>", "<em>", "</em>", "<br>", "<br/>", "<br />" };
	public static readonly string[] HTML_UNITY_TAGS = new string[] { "<b>", "</b>", "<i>", "</i>", "\n", "\n", "\n" };
	// HTML entities (HTML_SUBS) and the characters they stand for (HTML_CHARS); "&amp;" last
	public static readonly string[] HTML_CHARS = new string[] { "<", ">", "\"", "'", " ", "&" };
	public static readonly string[] HTML_SUBS = new string[] { "&lt;", "&gt;", "&quot;", "&#39;", "&nbsp;", "&amp;" };

	// Languages
	public const string LANGUAGE_DEFAULT = "en";
	public const string LANGUAGE_SR = "sr";
	public const string LANGUAGE_SR_LA = "sr-la";
	public const string LANGUAGE_JA = "ja";
	public const string LANGUAGE_ZH = "zh";
	public const string LANGUAGE_KO = "ko";

	// Skins: the default skin and the Resources folders of the development skin
	public const string SKIN_DEFAULT_ID = "Default";
	public const string SKIN_GUI_CONTROL_BUTTON_ICONS = "GUI/Control Button Icons";
	public const string SKIN_GUI_CONTROL_BUTTON_IMAGES = "GUI/Control Button Images";
	public const string SKIN_GUI_CONTROL_BUTTON_THUMBNAILS = "GUI/Control Button Thumbnails";
	public const string SKIN_GUI_HELP = "GUI/Help";
	public const string SKIN_GUI_MISC = "GUI/Misc";
	public const string SKIN_GUI_POPUP_MENU_ICONS = "GUI/Popup Menu Icons";
	public const string SKIN_GUI_SETTINGS = "GUI/Settings";
	public const string SKIN_GUI_SUBMENU_ICONS = "GUI/Submenu Icons";
	public const string SKIN_TEXTURES_TEXT2D = "Textures/Text2D";
	public const string SKIN_TEXTURES_TEXT3D = "Textures/Text3D";

	// GUI depths of the OnGUI parts (lower is nearer)
	public const int GUI_DEPTH_HINT = -100;
	public const int GUI_DEPTH_POPUPMENU = -90;
	public const int GUI_DEPTH_MENUBUTTON = -80;
	public const int GUI_DEPTH_TOOLBAR = -70;

	// Pages (page ids are lower case) and tool buttons
	public const string PAGE_ID_HELP = "help";
	public const string PAGE_ID_INFO = "info";
	public const string PAGE_ID_RELATED = "related";
	public const string PAGE_ID_SETTINGS = "settings";
	public const string PAGE_ID_EXPORT = "export";
	public const string TB_ID_HELP = "Help";
	public const string TB_ID_INFO = "Info";
	public const string TB_ID_RELATED = "Related";
	public const string TB_ID_SETTINGS = "Settings";
	public const string TB_IMAGE_PREFIX = "GUI Tool Button Icon";

	// Control bar: types and styles as written in the data (lower case)
	public const string CB_TYPE_BUTTON = "button";
	public const string CB_TYPE_BUTTON_FIXED = "buttonfixed";
	public const string CB_TYPE_BUTTON_STRETCHED = "buttonstretched";
	public const string CB_TYPE_SEPARATOR = "separator";
	public const string CB_TYPE_IMAGE = "image";
	public const string CB_STYLE_NARRANIM = "narranim";
	public const string CB_STYLE_NARRATION = "narration";
	public const string CB_STYLE_ANIMATION = "animation";
	public const string CB_STYLE_QUIZGAME = "quizgame";
	public const string CB_STYLE_OTHERGAME = "othergame";
	public const string CB_STYLE_TIMELINE = "timeline";
	public const string CB_STYLE_WALKING = "walking";
	public const string CB_STYLE_GLOBE = "globe";
	public const string CB_STYLE_RELATED = "related";
	public const string CB_STYLE_CUSTOM = "custom";
	public const string CB_IMAGE_STYLE_NORMAL = "normal";
	public const string CB_IMAGE_STYLE_SEPARATED = "separated";
	public const string CB_SEPARATOR_STYLE_SPACE = "space";
	public const string CB_SEPARATOR_STYLE_LINE = "line";
	public const string CB_IMAGE_PREFIX = "GUI Control Button Icon";
	public const string CB_ICON_PREFIX = "GUI Control Button Image";
	public const string CI_IMAGE_PREFIX = "GUI Control Icon";
	public const string THUMBNAIL_PREFIX = "Thumbnail";
	public const int THUMBNAIL_WIDTH = 100;
	public const int THUMBNAIL_HEIGHT = 60;

	// Popup menu and its submenus
	public const string PMI_ID_TEXTMODE = "TextMode";
	public const string PMI_TYPE_COMMON = "common";
	public const string PMI_TYPE_SLIDER = "slider";
	public const string PMI_IMAGE_PREFIX = "GUI Popup Menu Icon";
	public const string PMI_IMAGE_POSTFIX_RTL = "RTL";
	public const int PM_SUBMENU_CLICK_WIDTH = 30;
	/// <summary>Font size increase in percent for Japanese, Chinese and Korean.</summary>
	public const int PM_FONT_PERCENT_JAPAN = 20;
	public const string SMI_ID_LANGUAGES = "Languages";
	public const string SMI_ID_TEXTS = "Texts";
	public const string SMI_PREFIX_LANGUAGES = "Languages_";
	public const string SMI_PREFIX_TEXTS = "Texts_";
	public const string SMI_TEXTS_MEASURE = "%";
	public const string SMI_TYPE_COMMON = "common";
	public const string SMI_TYPE_DOUBLEICON = "doubleicon";
	public const string SMI_TYPE_DOUBLESIZEDICON = "doublesizedicon";
	public const string SMI_IMAGE_PREFIX = "GUI Submenu Icon";
	public const string SMI_DEFAULT_ICON_ID = "Default";
	public const string SMI_IMAGE_POSTFIX_LEFT = "Left";
	public const string SMI_IMAGE_POSTFIX_RIGHT = "Right";

	// Settings
	public const string SETTING_TYPE_TOGGLE = "toggle";
	public const string SETTING_TYPE_SLIDER = "slider";
	public const string SETTING_GROUP_ID_FONTSIZE = "FontSizeGroup";
	public const string SETTING_GROUP_ID_SKINSIZE = "SkinSizeGroup";
	public const string SETTING_GROUP_ID_SKINS = "SkinsGroup";
	public const string SETTING_GROUP_ID_LANGUAGES = "LanguagesGroup";
	public const string SETTING_GROUP_ID_JOYSTICK = "JoystickGroup";
	public const string SETTING_PREFIX_FONTSIZE = "FontSize_";
	public const string SETTING_PREFIX_SKINSIZE = "SkinSize_";
	public const string SETTING_PREFIX_SKINS = "Skins_";
	/// <summary>The same as SMI_PREFIX_LANGUAGES: submenu language ids are read with it too.</summary>
	public const string SETTING_PREFIX_LANGUAGES = "Languages_";
	public const string SETTING_FONTSIZE_MEASURE = "%";
	public const string SETTING_SKINSIZE_MEASURE = "%";
	public const string SETTING_TOGGLE_IMAGE_PREFIX = "GUI Settings Toggle Icon";
	public const string SETTING_TOGGLE_IMAGE_NARRATED = "Narrated";

	// Help page
	public const string HELP_IMAGE_PREFIX = "GUI Help";
	public const string HELP_ITEM_LINK = "link";
	public const string HELP_ITEM_LINK_POSTFIX_TEXT = "text";
	public const string HELP_ITEM_LINK_POSTFIX_IMAGE = "image";
	public const string HELP_ITEM_POSTFIX_MOBILE = "mobile";
	public const string HELP_ITEM_POSTFIX_DESKTOP = "desktop";
	public const string HELP_REPLACE_EMAILLINK = "%EMAILLINK%";
	public const string HELP_REPLACE_VERSION_ASSET = "%VERSION_ASSET%";
	public const string HELP_REPLACE_TITLE_3D = "%TITLE_3D%";
	public const string HELP_REPLACE_VERSION_3D = "%VERSION_3D%";

	// Text modes (lower case)
	public const string TEXTMODE_COMMON = "common";
	public const string TEXTMODE_EXTRAVISIBLE = "extravisible";
	public const string TEXTMODE_EXTRAHIDDEN = "extrahidden";

	// 2D and 3D labels: skin texture names, prefabs (Resources paths) and object names
	public const string TEXT2D_BG_COLORED = "Text2D Bg Colored";
	public const string TEXT2D_BG_GREY = "Text2D Bg Grey";
	public const string TEXT2D_BG_SELECTED_NORMAL = "Text2D Bg Selected Normal";
	public const string TEXT2D_BG_SELECTED_WRONG = "Text2D Bg Selected Wrong";
	public const string TEXT2D_HINT = "Text2D Hint";
	public const string TEXT2D_LINK = "Text2D Link";
	public const string TEXT3D_BG_COLORED = "Text3D Bg Colored";
	public const string TEXT3D_BG_GREY = "Text3D Bg Grey";
	public const string TEXT3D_BG_SELECTED_NORMAL = "Text3D Bg Selected Normal";
	public const string TEXT3D_BG_SELECTED_WRONG = "Text3D Bg Selected Wrong";
	public const string TEXT3D_HINT = "Text3D Hint";
	public const string TEXT3D_LINK = "Text3D Link";
	public const int TEXT2D_BG_BORDER_LEFT = 8;
	public const int TEXT2D_BG_BORDER_RIGHT = 8;
	public const int TEXT2D_BG_BORDER_TOP = 8;
	public const int TEXT2D_BG_BORDER_BOTTOM = 8;
	/// <summary>Distance in pixels from the screen edge under which a label fades out.</summary>
	public const float TEXT2D_EDGE_DISTANCE_THRESHOLD = 50f;
	public const float TEXT2D_SCREENSHOT_FADE_MINIMUM_ALPHA_THRESHOLD = 0.1f;
	public const string TEXT2D_PREFAB_TEXT = "Text2D/Text";
	public const string TEXT2D_PREFAB_BACKGROUND = "Text2D/Background";
	public const string TEXT2D_PREFAB_FLAG = "Text2D/Flag";
	public const string TEXT2D_PREFAB_HINT = "Text2D/Hint";
	public const string TEXT2D_PREFAB_LINK = "Text2D/Link";
	public const string TEXT2D_PREFAB_SELECTION = "Text2D/Selection";
	public const string TEXT2D_OBJECT_TEXT = "Text";
	public const string TEXT2D_OBJECT_BACKGROUND = "Background";
	public const string TEXT2D_OBJECT_FLAG = "Flag";
	public const string TEXT2D_OBJECT_HINT = "Hint";
	public const string TEXT2D_OBJECT_LINK = "Link";
	public const string TEXT2D_OBJECT_SELECTION = "Selection";

	// Text game
	public const int TEXTGAME_MAXQUESTION = 10;
	public const int TEXTGAME_HIDDEN_TEXT_WIDTH = 50;
	public const int TEXTGAME_HIDDEN_TEXT_HEIGHT = 20;

	// Windows and players
	public const int WINDOW_MINIMUM_WIDTH = 150;
	public const int WINDOW_MINIMUM_HEIGHT = 100;
	public const int DEFAULT_WINDOW_HEIGHT = 768;
	public const int PLAYER_MINIMUM_WIDTH = 200;
	public const int PLAYER_MINIMUM_HEIGHT = 40;
	public const int WDIALOG_YESBUTTON = 0;
	public const int WDIALOG_NOBUTTON = 1;
	public const int WDIALOG_CANCELBUTTON = 2;
	public const string MAP_XML_TITLE_ATTRIBUTE = "title";

	// Quiz and evaluation
	public const string QUIZ_ABC_LETTERS = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
	public const string QUIZ_BUTTON_TEXTURE_PREFIX = "GUI Quiz State Button";
	public const string QUIZ_BUTTON_TEXTURE_CORRECT = "Correct";
	public const string QUIZ_BUTTON_TEXTURE_NEXT = "Next";
	public const string QUIZ_BUTTON_TEXTURE_WAITING = "Waiting";
	public const string QUIZ_BUTTON_TEXTURE_WRONG = "Wrong";
	public const string QUIZ_BUTTON_TEXTURE_RESTART = "Restart";
	/// <summary>Names of evaluation images that are never mirrored.</summary>
	public static readonly string[] EVALUATE_INTERNAL_EXCEPTIONS = new string[0];

	// Draw tool
	public const string DRW_TEXTURE_PREFIX = "GUI Draw";
	public const string VR_HELP_PREFAB = "Prefabs/VR Help";

	// Cameras
	public const string CAMERA_FADER_SOLID_TEXTURE = "Textures/Fader Solid";
	/// <summary>A GUITexture colour of 0.5 is the texture's full strength.</summary>
	public const float CAMERA_FADER_MAX_ALPHA = 0.5f;
	public const float CAMERA_FADER_DEPTH = 100f;
	public const string FADER_CAMERA_OBJ = "Fader Camera";
	public const string LOADER_CAMERA_OBJECT = "Loader Camera";
	public const float CAMERA_VR_FOV_ANIMATED = 60f;

	// Sound player
	public const string DUMMY_AUDIO_CLIP_NAME = "Dummy";
	public const string SOUND_PLAYER_LEAD_AMIMATION_PREFAB = "Prefabs/Sound Player Lead Animation";
	public const string SOUND_PLAYER_LEAD_AMIMATION_OBJECT = "Lead Animation";

	// Render player (the host that loads asset bundles)
	public const string RENDERPLAYER_UNIQUE_NAME = "RenderPlayer";
	public const string RENDERPLAYER_NEW_ASSETBUNDLE_LOAD_REQUEST = "OnNewAssetBundleLoadRequest";
}
