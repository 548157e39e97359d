// The start scene. Scene files are not written: this class creates the scene's root objects with their
// components and inspector values, as the engine would load them; the start program and the tests
// build it the same way.
using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class StartScene {
	public static string dataFolder = Path.Combine(AppContext.BaseDirectory, "Data");

	public static void Build(bool onGUI) {
		Resources.folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		AddPrefabs();
		PlayerLoop.LoadScene(() => {
			var service = new GameObject("Service");
			service.AddComponent<kService>().usingOnGUI = onGUI;
			service.AddComponent<kEvents>();
			service.AddComponent<kData>();
			service.AddComponent<kDataSource>().dataFolder = dataFolder;
			foreach (var type in new[] { typeof(kDownloadManager), typeof(DbInitData), typeof(ConfigData), typeof(kLinks), typeof(kSkinManager),
				typeof(kControl), typeof(kTemporary), typeof(kWindowManager), typeof(kGUIManager), typeof(kPerformance), typeof(kAudioListener),
				typeof(kExternal), typeof(LanguageData), typeof(kConverter), typeof(kJson), typeof(kScreen), typeof(kSystemInfo), typeof(kSiteLock),
				typeof(kInput), typeof(kCameraManager), typeof(kAnaglyph), typeof(kImageDrop), typeof(kScreenshotTool), typeof(GUITextDataManager), typeof(kWindowDialogManager) })
				service.AddComponent(type);

			var texts = new GameObject("Texts");
			texts.AddComponent<kTextManager>();

			var gui = new GameObject("GUI");
			foreach (var type in new[] { typeof(kPageManager), typeof(kSettingsPage), typeof(kHelpPage), typeof(kInfoPage), typeof(kInfos), typeof(kRelatedPage), typeof(kExportPage),
				typeof(kPopupMenu), typeof(kSubmenu), typeof(kToolBar), typeof(kToolButtons), typeof(kControlButtons), typeof(kControlIcons), typeof(kControlBar),
				typeof(kZoom), typeof(kZoomBar), typeof(kContrast), typeof(kVirtualJoystick), typeof(kMenuButton), typeof(kMenuButtonBar) })
				gui.AddComponent(type);
			// The pages start hidden: Show enables them. The related page stays enabled: its Update fetches the list of a new language.
			foreach (kPage page in gui.GetComponents(typeof(kPage))) if (!(page is kRelatedPage)) page.enabled = false;
			new GameObject("Hint").AddComponent<kTextHint>();

			new GameObject("Dialog").AddComponent<kWindowDialog>();

			// The draw tool draws its strokes on layer 31, seen by its own camera looking down.
			var drawTool = new GameObject("Draw Tool");
			drawTool.AddComponent<Camera>().cullingMask = 1 << 31;
			drawTool.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
			drawTool.AddComponent<kDrawTool>();

			var camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent<kCameraOrbit>();
			camera.transform.position = new Vector3(0f, 2f, -10f);

			var images = ImageDatabase();
			var fonts = FontDatabase();
			var assets = new GameObject("Asset Database").AddComponent<GUIHierarchyManagerAssetDatabase>();

			var canvasObject = new GameObject("Canvas", typeof(RectTransform));
			var canvas = canvasObject.AddComponent<Canvas>();
			canvasObject.AddComponent<CanvasScaler>();
			canvasObject.AddComponent<GraphicRaycaster>();
			var manager = canvasObject.AddComponent<GUIHierarchyManager>();
			var layoutObject = new GameObject("Layout", typeof(RectTransform));
			layoutObject.transform.SetParent(canvasObject.transform, false);
			// On the OnGUI path no GUIHierarchy* objects are built: there is no layout to build them.
			var layout = onGUI ? null : layoutObject.AddComponent<GUIHierarchyLayoutDefault>();
			manager.canvas = canvas;
			manager.usedLayout = layout;
			manager.usingOnGUI = onGUI;
			manager.imageDataManager = images;
			manager.universalImageDataManager = images;
			manager.guiFontDatabase = fonts;
			manager.assetDatabase = assets;
			manager.skinData = new[] { new GUIHierarchyManagerSkinDataStruct { name = kConstants.SKIN_DEFAULT_ID, imageDataManager = images, guiFontDatabase = fonts } };

			new GameObject("EventSystem").AddComponent<EventSystem>();

			AddLabels();
			AddBars();
			AddWindows();
			AddCameras();
			AddEditTools();
			AddTimeline();
			AddInterface();
			AddOnGUI();
			AddDrawTool();
			AddConverter();
		});
	}

	// The skin's images: a blank placeholder sprite under each image id that the code asks for.
	static GUIHierarchyImageDataManager ImageDatabase() {
		return ImageDatabase("Image Database", kConstants.SKIN_DEFAULT_ID, string.Empty, File.ReadAllLines(Path.Combine(Resources.folder, "Skins", kConstants.SKIN_DEFAULT_ID, "images.txt")));
	}

	// An image database of blank sprites under the given ids; the sprites and their textures are named prefix + id, as the skin's assets.
	static GUIHierarchyImageDataManager ImageDatabase(string objectName, string id, string spritePrefix, string[] ids) {
		var manager = new GameObject(objectName).AddComponent<GUIHierarchyImageDataManager>();
		manager.id = id;
		manager.imageScale = 1f;
		manager.imageData = new GUIHierarchyImageData[ids.Length];
		for (int i = 0; i < ids.Length; i++) {
			var item = new GameObject(ids[i]);
			item.transform.SetParent(manager.transform, false);
			var data = manager.imageData[i] = item.AddComponent<GUIHierarchyImageData>();
			data.id = ids[i];
			data.ltr.InitStruct();
			data.rtl.InitStruct();
			var sprite = Sprite.Create(new Texture2D(4, 4) { name = spritePrefix + ids[i] }, new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
			sprite.name = spritePrefix + ids[i];
			data.AddSprite(sprite, false, false, false);
		}
		return manager;
	}

	// The skin's text settings: one item under each font id that the code asks for, in the engine's default font.
	static GUIFontDatabase FontDatabase() {
		var database = new GameObject("Font Database").AddComponent<GUIFontDatabase>();
		var ids = File.ReadAllLines(Path.Combine(Resources.folder, "Skins", kConstants.SKIN_DEFAULT_ID, "fonts.txt"));
		var font = new Font();
		database.items = new GUIFontDatabaseItem[ids.Length];
		for (int i = 0; i < ids.Length; i++)
			database.items[i] = new GUIFontDatabaseItem { id = ids[i], font = font, fontSize = 14, color = Color.white, alignment = TextAnchor.MiddleLeft, lineSpacing = 1f, supportRichText = true, guiStyle = new GUIStyle() };
		return database;
	}

	// The Resources prefabs of the labels: the legacy 2D text and texture elements.
	static void AddPrefabs() {
		var holder = new GameObject("Prefabs");
		holder.SetActive(false);
		foreach (var path in new[] { kConstants.TEXT2D_PREFAB_TEXT, kConstants.TEXT2D_PREFAB_BACKGROUND, kConstants.TEXT2D_PREFAB_FLAG, kConstants.TEXT2D_PREFAB_HINT, kConstants.TEXT2D_PREFAB_LINK, kConstants.TEXT2D_PREFAB_SELECTION }) {
			var prefab = new GameObject(Path.GetFileName(path));
			prefab.transform.SetParent(holder.transform, false);
			// The label text is centred on the label's point, as its background, flag and hint are laid out around it.
			if (path == kConstants.TEXT2D_PREFAB_TEXT) prefab.AddComponent<GUIText>().anchor = TextAnchor.MiddleCenter; else prefab.AddComponent<GUITexture>();
			// A GUITexture's size is its pixel inset alone: a zero scale, as in the label prefabs (scale 1 covers the screen).
			prefab.transform.localScale = Vector3.zero;
			Resources.Add(path, prefab);
		}
		UnityEngine.Object.DestroyImmediate(holder);
	}

	public static void RunFrames(int count) {
		for (int i = 0; i < count && !PlayerLoop.quitRequested; i++) PlayerLoop.RunFrame();
	}

	// What is visible: the texts of the interface under the element that shows them (uGUI), or what
	// OnGUI drew this frame.
	public static string Screen() {
		var text = new StringBuilder();
		text.Append(CameraLine());
		if (PlayerLoop.editMode) foreach (var icon in Gizmos.icons) text.AppendLine("gizmo: " + icon);
		if (k.service != null && k.service.UsingOnGUI()) {
			foreach (var record in GUI.records) {
				if (record.alpha <= 0f) continue;
				if (!string.IsNullOrEmpty(record.text)) text.AppendLine(record.kind + ": " + record.text);
				else if (!string.IsNullOrEmpty(record.image)) text.AppendLine(record.kind + ": [" + record.image + "]");
			}
			// The legacy 2D texts (the labels' GUIText parts) that the camera's GUILayer draws.
			foreach (GUIText label in UnityEngine.Object.FindObjectsOfType(typeof(GUIText)))
				if (label.isActiveAndEnabled && !string.IsNullOrEmpty(label.text) && label.color.a > 0f) text.AppendLine("GUIText: " + label.text);
			LabelsScreen(text);
			DrawToolScreen(text);
			return text.ToString();
		}
		foreach (Text label in UnityEngine.Object.FindObjectsOfType(typeof(Text))) {
			if (!label.isActiveAndEnabled || string.IsNullOrEmpty(label.text) || label.color.a <= 0f || !Visible(label.transform)) continue;
			var element = label.GetComponentInParent<GUIHierarchyElement>();
			var owner = element != null ? Owner(element.transform) : label.transform;
			text.AppendLine(owner.name + ": " + label.text);
		}
		TimelineScreen(text);
		DrawToolScreen(text);
		LabelsScreen(text);
		return text.ToString();
	}

	static bool Visible(Transform t) {
		for (; t != null; t = t.parent) {
			var group = t.GetComponent<CanvasGroup>();
			// Below half a step of an 8-bit colour (the player bar fades to 0.001) nothing is drawn.
			if (group != null && group.alpha < 0.5f / 255f) return false;
		}
		return true;
	}

	// The outermost interface element below the layout: a window, page or bar.
	static Transform Owner(Transform t) {
		Transform owner = t;
		for (; t != null && t.GetComponent<GUIHierarchyLayoutDefault>() == null; t = t.parent)
			if (t.GetComponent<GUIHierarchyGraphicFrame>() != null || t.GetComponent<GUIHierarchyControlBar>() != null || t.GetComponent<GUIHierarchyToolBar>() != null) owner = t;
		return owner;
	}
}
