/*
 * AddOnGUI builds the default GUISkin entirely in code from a table of named styles and adds it
 * under the default skin folder. It then derives a second skin whose styles are copies with yellow
 * text and adds it under Skins/Contrast. Every PNG found on disk in the default skin folder is
 * also added under the Contrast folder, so both skins share the same textures. Finally it
 * registers small placeholder textures for the tool button icons and the 2D label parts under both
 * folders. Style gives every style the same padding, margin and colour, and Placeholder adds one
 * texture object under both skin paths.
 */
using UnityEngine;

// The start scene's part for the OnGUI path: the skin's GUISkin asset (Resources "Skins/Default/GUISkin"), whose
// named styles give the bars, buttons, pages and windows their sizes. The art is not here: the styles have no
// backgrounds.
public static partial class StartScene {
	/// <summary>
	/// Order matters here: the default skin's styles must be complete, the Menu Button margin
	/// change included, before the contrast copy is made. ConvertAll copies each style as it is at
	/// that moment, so later edits to the default skin would not reach the copies.
	/// </summary>
	static void AddOnGUI() {
		var skin = new GUISkin();
		skin.name = "GUISkin";
		// Callers find these styles by exact name through GUISkin.GetStyle, so each name must
		// match the string the caller builds. For example, kControlBar composes "Control Button ",
		// then "Fixed " for fixed buttons, then the state name. A width or height of 0 sets no
		// fixed size, so layout sizes that side from the content. A fontSize of 0 keeps the font's
		// default size.
		skin.customStyles = new[] {
			Style("Tool Bar", 0f, 48f, 18, TextAnchor.MiddleCenter),
			Style("Tool Bar Title", 0f, 48f, 18, TextAnchor.MiddleCenter),
			Style("Tool Bar Title Label", 0f, 48f, 18, TextAnchor.MiddleCenter),
			Style("Tool Bar Title Icon", 32f, 32f, 0, TextAnchor.MiddleCenter),
			Style("Tool Bar Title Icon Exit", 32f, 32f, 0, TextAnchor.MiddleCenter),
			Style("Tool Bar Button", 40f, 40f, 0, TextAnchor.MiddleCenter),
			Style("Tool Bar Buttons", 0f, 48f, 0, TextAnchor.MiddleCenter),
			Style("Tool Bar Slider", 100f, 20f, 0, TextAnchor.MiddleCenter),
			Style("Control Bar", 0f, 40f, 14, TextAnchor.MiddleLeft),
			Style("Control Icon", 32f, 32f, 0, TextAnchor.MiddleCenter),
			Style("Control Button Enabled", 0f, 36f, 14, TextAnchor.MiddleCenter),
			Style("Control Button Disabled", 0f, 36f, 14, TextAnchor.MiddleCenter),
			Style("Control Button Fixed Enabled", 120f, 36f, 14, TextAnchor.MiddleCenter),
			Style("Control Button Fixed Disabled", 120f, 36f, 14, TextAnchor.MiddleCenter),
			Style("Control Button Icon", 24f, 24f, 0, TextAnchor.MiddleCenter),
			Style("Control Button Label", 0f, 36f, 14, TextAnchor.MiddleCenter),
			Style("Control Separator Line", 2f, 36f, 0, TextAnchor.MiddleCenter),
			Style("Control Separator Space", 16f, 36f, 0, TextAnchor.MiddleCenter),
			Style("Menu Button", 40f, 40f, 0, TextAnchor.MiddleCenter),
			Style("Popup Menu", 0f, 0f, 14, TextAnchor.UpperLeft),
			Style("Popup Menu Item", 240f, 32f, 14, TextAnchor.MiddleLeft),
			Style("Popup Menu Item Icon", 24f, 24f, 0, TextAnchor.MiddleCenter),
			Style("Popup Menu Item Label", 0f, 28f, 14, TextAnchor.MiddleLeft),
			Style("Popup Menu Item Submenu Icon", 16f, 16f, 0, TextAnchor.MiddleCenter),
			Style("Popup Menu Item Slider", 120f, 16f, 0, TextAnchor.MiddleCenter),
			Style("Popup Menu Separator", 0f, 2f, 0, TextAnchor.MiddleCenter),
			Style("Submenu", 0f, 0f, 14, TextAnchor.UpperLeft),
			Style("Submenu Item", 200f, 32f, 14, TextAnchor.MiddleLeft),
			Style("Submenu Item Label", 0f, 28f, 14, TextAnchor.MiddleLeft),
			Style("Hint", 0f, 0f, 14, TextAnchor.UpperLeft),
			Style("Page Dark Title", 0f, 40f, 18, TextAnchor.MiddleLeft),
			Style("Page Light Title", 0f, 40f, 18, TextAnchor.MiddleLeft),
			Style("Settings Setting", 0f, 28f, 14, TextAnchor.MiddleLeft),
			Style("Settings Toggle Icon", 24f, 24f, 0, TextAnchor.MiddleCenter),
			Style("Settings Toggle Label", 0f, 28f, 14, TextAnchor.MiddleLeft),
			Style("Settings Group Title", 0f, 28f, 16, TextAnchor.MiddleLeft),
			Style("Settings Group Separator", 0f, 8f, 0, TextAnchor.MiddleCenter),
			Style("Window Header", 0f, 32f, 16, TextAnchor.MiddleLeft),
			Style("Window Footer", 0f, 32f, 14, TextAnchor.MiddleCenter),
			Style("Window Title Label", 0f, 28f, 16, TextAnchor.MiddleLeft),
			Style("Window Close Button", 24f, 24f, 0, TextAnchor.MiddleCenter),
			Style("Window Dialog Button", 0f, 32f, 14, TextAnchor.MiddleCenter),
			Style("Window Button Enabled", 0f, 24f, 14, TextAnchor.MiddleCenter),
			Style("Window Button Disabled", 0f, 24f, 14, TextAnchor.MiddleCenter),
			Style("Window Dialog Label", 0f, 0f, 14, TextAnchor.UpperLeft),
			Style("EventGUI Button", 0f, 0f, 14, TextAnchor.UpperLeft),
			Style("Panel Window Submenu Icon", 16f, 16f, 0, TextAnchor.MiddleCenter),
			Style("Panel Window Separator", 0f, 2f, 0, TextAnchor.MiddleCenter),
			Style("Text Game Window Button Full", 24f, 24f, 0, TextAnchor.MiddleCenter),
			Style("Text Game Window Button Compact", 24f, 24f, 0, TextAnchor.MiddleCenter),
			Style("Text Game Window Button Help", 24f, 24f, 0, TextAnchor.MiddleCenter),
			Style("Text Game Button Normal", 0f, 24f, 14, TextAnchor.MiddleLeft),
			Style("Text Game Button Selected", 0f, 24f, 14, TextAnchor.MiddleLeft),
			Style("Text Game Button Wrong", 0f, 24f, 14, TextAnchor.MiddleLeft),
			Style("Window Footer Quiz", 0f, 40f, 14, TextAnchor.MiddleCenter),
			Style("Window Icon Eye", 24f, 24f, 0, TextAnchor.MiddleCenter),
			Style("Quiz State Button", 40f, 40f, 0, TextAnchor.MiddleCenter),
			Style("Quiz Game Button", 0f, 32f, 0, TextAnchor.MiddleLeft),
			Style("Quiz Game Letter Normal", 24f, 24f, 14, TextAnchor.MiddleCenter),
			Style("Quiz Game Letter Correct", 24f, 24f, 14, TextAnchor.MiddleCenter),
			Style("Quiz Game Letter Wrong", 24f, 24f, 14, TextAnchor.MiddleCenter),
			Style("Tool Bar Button Back", 24f, 24f, 0, TextAnchor.MiddleCenter),
			Style("Tool Bar Button Back Inactive", 24f, 24f, 0, TextAnchor.MiddleCenter),
			Style("Tool Bar Button Forward", 24f, 24f, 0, TextAnchor.MiddleCenter),
			Style("Tool Bar Button Forward Inactive", 24f, 24f, 0, TextAnchor.MiddleCenter),
			Style("Evaluate Button Restart", 0f, 32f, 14, TextAnchor.MiddleCenter),
			Style("Text Game Evaluation Icon", 0f, 50f, 0, TextAnchor.MiddleCenter),
			Style("Related", 0f, 106f, 0, TextAnchor.UpperLeft),
			Style("Related Image", 120f, 90f, 0, TextAnchor.MiddleCenter),
			Style("Related Title", 0f, 0f, 0, TextAnchor.UpperLeft),
			Style("Related Label", 0f, 0f, 16, TextAnchor.UpperLeft),
			Style("Related Label Description", 0f, 0f, 14, TextAnchor.UpperLeft),
			Style("Related Separator", 0f, 2f, 0, TextAnchor.MiddleCenter),
		};
		// The menu buttons (kMenuButtonBar) sit in the lower corners above the control bar.
		System.Array.Find(skin.customStyles, s => s.name == "Menu Button").margin.bottom = 42;
		// The path is "Skins/" + SKIN_DEFAULT_ID + "/". It ends in a slash, so names can be
		// appended directly, as Placeholder and the PNG loop do.
		string folder = "Skins/" + kConstants.SKIN_DEFAULT_ID + "/";
		// The default skin is stored under the folder plus "GUISkin". The contrast skin below uses
		// the same leaf name in its own folder.
		Resources.Add(folder + "GUISkin", skin);
		// The second skin ("Contrast", offered in the settings): the same styles with yellow texts, the same art.
		var contrast = new GUISkin();
		// This skin has the same name as the default one; the two are told apart only by the path
		// they are added under.
		contrast.name = "GUISkin";
		// new GUIStyle(s) copies each style, so setting the copy's text to yellow leaves the
		// default skin's white text alone. Every other property is carried over, including the
		// fixed sizes and the 42 px Menu Button bottom margin.
		contrast.customStyles = System.Array.ConvertAll(skin.customStyles, s => { var c = new GUIStyle(s); c.normal.textColor = Color.yellow; return c; });
		// The contrast skin is added under a literal Contrast folder rather than a constant, and
		// before any textures.
		Resources.Add("Skins/Contrast/GUISkin", contrast);
		// Lists the PNG files on disk in Resources.folder joined with the default folder.
		// Directory.GetFiles throws when that directory does not exist, so this step needs the
		// folder present.
		foreach (string file in System.IO.Directory.GetFiles(System.IO.Path.Combine(Resources.folder, folder), "*.png")) {
			// The file name without directory or .png extension becomes the texture key; for
			// example, Button.png gives Button.
			string name = System.IO.Path.GetFileNameWithoutExtension(file);
			// Loads the texture from the default folder and adds that same object under the
			// Contrast folder. Both skins therefore show identical art, and only the text colour
			// differs.
			Resources.Add("Skins/Contrast/" + name, Resources.Load(folder + name, typeof(Texture2D)));
		}
		// The tool buttons' icons: a blank placeholder under each icon name ("GUI Tool Button Icon <id> Enabled").
		foreach (var id in new[] { "Volume", kConstants.TB_ID_INFO, kConstants.TB_ID_RELATED, kConstants.TB_ID_HELP, kConstants.TB_ID_SETTINGS })
			foreach (var state in new[] { kConstants.ENABLED, kConstants.DISABLED })
				Placeholder(folder, kConstants.TB_IMAGE_PREFIX + " " + id + " " + state, 32);
		// The labels' 2D parts (kTextManager's text2DResources): backgrounds, the hint icon and the link icon.
		foreach (var name in new[] { kConstants.TEXT2D_BG_COLORED, kConstants.TEXT2D_BG_GREY, kConstants.TEXT2D_BG_SELECTED_NORMAL, kConstants.TEXT2D_BG_SELECTED_WRONG,
			kConstants.TEXT2D_HINT, kConstants.TEXT2D_HINT + " RTL", kConstants.TEXT2D_LINK })
			Placeholder(folder, name, 16);
	}

	/// <summary>
	/// Creates one square texture of the given size, 32 for the tool button icons and 16 for the
	/// label parts. The texture is named after its key, so its name and its path end agree.
	/// </summary>
	static void Placeholder(string folder, string name, int size) {
		var texture = new Texture2D(size, size);
		texture.name = name;
		// The same texture object goes into both folders, so either skin finds the identical
		// placeholder.
		Resources.Add(folder + name, texture);
		Resources.Add("Skins/Contrast/" + name, texture);
	}

	/// <summary>
	/// Every style gets 4 px padding and 2 px margin on each side, so a 40 by 40 Tool Bar Button
	/// takes 44 by 44 in a layout row. Text starts white, which the contrast skin later replaces
	/// with yellow.
	/// </summary>
	static GUIStyle Style(string name, float width, float height, int fontSize, TextAnchor alignment) {
		var style = new GUIStyle { name = name, fixedWidth = width, fixedHeight = height, fontSize = fontSize, alignment = alignment };
		style.padding = new RectOffset(4, 4, 4, 4);
		style.margin = new RectOffset(2, 2, 2, 2);
		style.normal.textColor = Color.white;
		return style;
	}
}
