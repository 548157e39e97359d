using UnityEngine;

// The start scene's layout window, menu window and text game.
public static partial class StartScene {
	static void AddLayoutMenuAndTextGame() {
		// The layout window: data.xml's seventh child (<layout>: a page of rows with labels, an image
		// and styles). It starts hidden, in the middle of the screen; the menu window's "Layout window"
		// item opens it.
		var layoutObject = new GameObject("LayoutWindow");
		layoutObject.AddComponent<ImageLoader>();
		var layout = layoutObject.AddComponent<WindowLayout>();
		layout.xmlChildIndex = 6;
		layout.enabled = false;
		layout.horizontalAlign = HorizontalAlign.Center;
		layout.verticalAlign = VerticalAlign.Center;

		// The labelled gallery: data.xml's fifth child (the gallery's pictures), each picture with a
		// button labelled by its data (button). It starts hidden; the menu window's "Labelled gallery"
		// item opens it.
		var labeledObject = new GameObject("LabeledGallery");
		labeledObject.AddComponent<ImageLoader>();
		var labeled = labeledObject.AddComponent<WindowImagesLabeled>();
		labeled.xmlChildIndex = 4;
		labeled.enabled = false;

		// The text game (Player/StartScene.Labels.cs adds it) asks three of the scene's four labels, so
		// the help button has a label to hide; its window has the inspector defaults that the editor
		// gives it when it is added (Reset): header and footer, the text game icon; it shows at the
		// right, beside the labels, tall enough for the three words.
		var textGame = GameObject.Find("Text Game");
		textGame.GetComponent<kTextGame>().maxQuestion = 3;
		var textGameWindow = textGame.GetComponent<kTextGameWindow>();
		textGameWindow.Reset();
		textGameWindow.height = 200;
		textGameWindow.horizontalAlign = HorizontalAlign.Right;
		textGameWindow.verticalAlign = VerticalAlign.Center;
		// The reward pictures of a round scored 80% or more.
		var reward = new Texture2D(4, 2) { name = "reward" };
		textGameWindow.imagesExcellent = new[] { reward };
		textGameWindow.imagesRight = new[] { reward };

		// The menu window: data.xml's eighth child (<menus>) names the menus and their items. The
		// first menu toggles the layout window and the labelled gallery (their items' template
		// events) and opens the "Labels" submenu, whose items are radio buttons reported to a handler:
		// "Name the labels" starts the text game, "All labels" ends it. It starts hidden, at the
		// right; the "menu" control button opens it.
		var menuObject = new GameObject("MenuWindow");
		var menuWindow = menuObject.AddComponent<EventGUI>();
		menuWindow.xmlChildNum = 7;
		menuWindow.enabled = false;
		menuWindow.horizontalAlign = HorizontalAlign.Right;
		var layoutItem = WindowToggleItem("layout", "Layout", "layout", layout);
		var labeledItem = WindowToggleItem("gallery", "LabeledGallery", "labelled gallery", labeled);
		var labelsItem = new EventGUIMenuItemData { id = "labels" };
		labelsItem.settings.subMenuSettings.enabled = true;
		labelsItem.settings.subMenuSettings.index = 1;
		var mainMenu = new EventGUIMenuData { xmlChildNum = 0, menuItems = new[] { layoutItem, labelsItem, labeledItem } };
		mainMenu.settings.deselectableStates = true;
		var labelsMenu = new EventGUIMenuData { xmlChildNum = 1, menuItems = new[] { new EventGUIMenuItemData { id = "game" }, new EventGUIMenuItemData { id = "common" } } };
		labelsMenu.settings.preservedStates = true;
		labelsMenu.settings.menuHandlerObject = menuObject;
		labelsMenu.settings.menuHandlerFunction = "OnLabelsMenu";
		menuObject.AddComponent<MenuHandler>();
		menuWindow.menu = new[] { mainMenu, labelsMenu };
		var openMenu = new GameObject("OpenMenu").AddComponent<TemplateEventWindow>();
		openMenu.id = "open menu";
		openMenu.actions = new[] { new TemplateEventActionData(TemplateEventActionType.Button, "menu") };
		openMenu.windowObject = menuObject;
		openMenu.window = menuWindow;
		openMenu.visible = new TemplateEventWindowSettingsVisible { setVariable = true, value = true };
	}

	// A menu item whose template events show the window when it is chosen and hide it when it is chosen off.
	static EventGUIMenuItemData WindowToggleItem(string id, string name, string caption, kCustomWindow window) {
		return new EventGUIMenuItemData { id = id, onEnable = new TemplateEvent[] { WindowVisibleEvent("MenuShows" + name, "menu shows " + caption, window, true) },
			onDisable = new TemplateEvent[] { WindowVisibleEvent("MenuHides" + name, "menu hides " + caption, window, false) } };
	}

	static TemplateEventWindow WindowVisibleEvent(string name, string id, kCustomWindow window, bool visible) {
		var windowEvent = new GameObject(name).AddComponent<TemplateEventWindow>();
		windowEvent.id = id;
		windowEvent.windowObject = window.gameObject;
		windowEvent.window = window;
		windowEvent.visible = new TemplateEventWindowSettingsVisible { setVariable = true, value = visible };
		return windowEvent;
	}
}

// The handler of the menu window's "Labels" menu (EventGUI sends menu, item and active state): the
// chosen item sets the labels' text mode, "game" the text game, "common" all labels.
public class MenuHandler : MonoBehaviour {
	public void OnLabelsMenu(object[] parameters) {
		var menu = GetComponent<EventGUI>().menu[(int)parameters[0]];
		var item = menu.menuItems[(int)parameters[1]];
		Debug.Log("MenuHandler: " + item.id + " active " + parameters[2]);
		if ((bool)parameters[2]) k.textManager.SetTextMode(item.id == "game" ? TextMode.Game : TextMode.Common);
	}
}
