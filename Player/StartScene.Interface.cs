using UnityEngine;

// The start scene's interface framework: a second skin ("Contrast") beside the default one, offered in the settings,
// the interface size's speed of change, the bars' open and close clips (fullscreen hides the bars' contents), and
// a VR panel quad that the canvases move onto; the scene UI's search box (an input field with a clear button).
public static partial class StartScene {
	static void AddInterface() {
		var manager = (GUIHierarchyManager)Object.FindObjectOfType(typeof(GUIHierarchyManager));
		var images = ImageDatabase();
		images.id = "Contrast";
		var fonts = FontDatabase();
		foreach (var item in fonts.items) item.color = Color.yellow;
		// A new interface size is reached step by step, in half a second.
		manager.skinResizeSpeed = 2f;
		manager.skinData = new[] { manager.skinData[0], new GUIHierarchyManagerSkinDataStruct { name = "Contrast", imageDataManager = images, guiFontDatabase = fonts } };
		var skins = (kSkinManager)Object.FindObjectOfType(typeof(kSkinManager));
		skins.skins = new[] { kConstants.SKIN_DEFAULT_ID, "Contrast" };

		var clips = ((GUIHierarchyManagerAssetDatabase)Object.FindObjectOfType(typeof(GUIHierarchyManagerAssetDatabase))).animationClips;
		// The bars slide in and out by their pivots: the tool bar hangs above the top edge at pivot y 0 and below it at 1,
		// the control bar below the bottom edge at 1 and above it at 0 (the layout keeps the viewport between them).
		clips.toolBarOpen = clips.toolBarOpen ?? SlideClip(ActiveClip("toolBarOpen", 1f, "background", "contentLeft", "contentRight"), 0f, 1f);
		clips.toolBarClose = clips.toolBarClose ?? SlideClip(ActiveClip("toolBarClose", 0f, "background", "contentLeft", "contentRight"), 1f, 0f);
		clips.controlBarOpen = clips.controlBarOpen ?? SlideClip(ActiveClip("controlBarOpen", 1f, "left", "right"), 1f, 0f);
		clips.controlBarClose = clips.controlBarClose ?? SlideClip(ActiveClip("controlBarClose", 0f, "left", "right"), 0f, 1f);
		// A page hangs past the right edge at animated pivot x 0 and slides in to 1 (the viewport then leaves room for it).
		if (clips.pageOpen != null) clips.pageOpen.SetCurve("", typeof(GUIHierarchyPage), "animatedPivot.x", AnimationCurve.Linear(0f, 0f, 0.25f, 1f));
		if (clips.pageClose != null) clips.pageClose.SetCurve("", typeof(GUIHierarchyPage), "animatedPivot.x", AnimationCurve.Linear(0f, 1f, 0.25f, 0f));

		// The table window plays; in edit mode the authoring tables (StartScene.EditTools.cs) are the scene's tables.
		if (!PlayerLoop.editMode) AddTableWindow();
		AddJoystickCamera();
		AddSceneUI();
		AddInputField(manager);
		AddVRPanel();
	}

	// The VR panel: a quad before the main camera that the interface's canvases move onto when its inspector's setup
	// flag is set (GUIHierarchyVirtualRealityPanelHandler).
	static void AddVRPanel() {
		var quad = new GameObject("VRPanelQuad");
		quad.transform.position = new Vector3(0f, 2f, -7f);
		quad.transform.localScale = new Vector3(4.9f, 3.05f, 1f);
		new GameObject("VRPanel").AddComponent<GUIHierarchyVirtualRealityPanelHandler>().vrPanelQuad = quad.transform;
	}

	// The scene's own interface: a note (not a pointer target) on its own canvas, marked to move onto the virtual screen.
	static void AddSceneUI() {
		var canvas = new GameObject("SceneUI", typeof(RectTransform)).AddComponent<Canvas>();
		var note = new GameObject("sceneNote", typeof(RectTransform));
		note.transform.SetParent(canvas.transform, false);
		var text = note.AddComponent<UnityEngine.UI.Text>();
		text.text = "North";
		text.raycastTarget = false;
		var rect = (RectTransform)note.transform;
		rect.anchorMin = rect.anchorMax = new Vector2(0.5f, 1f);
		rect.pivot = new Vector2(0.5f, 1f);
		rect.sizeDelta = new Vector2(80f, 20f);
		note.AddComponent<GUIHierarchyVirtualScreenLink>();
	}

	// The scene's search box: an input field made by the manager's factory on the scene UI's canvas, in a panel marked
	// to move onto the virtual screen (where the pointer reaches it). The field fills its parent, so a box sizes it: at
	// the top right of the 3D view. Its clear button empties it.
	static void AddInputField(GUIHierarchyManager manager) {
		// The OnGUI path builds no GUIHierarchy* objects (and has no input field).
		if (manager.usingOnGUI) return;
		var panel = new GameObject("searchPanel", typeof(RectTransform));
		panel.transform.SetParent(GameObject.Find("SceneUI").transform, false);
		panel.AddComponent<GUIHierarchyVirtualScreenLink>();
		var box = new GameObject("searchBox", typeof(RectTransform));
		box.transform.SetParent(panel.transform, false);
		var rect = (RectTransform)box.transform;
		rect.anchorMin = rect.anchorMax = rect.pivot = new Vector2(1f, 1f);
		rect.anchoredPosition = new Vector2(-10f, -10f);
		rect.sizeDelta = new Vector2(220f, 30f);
		manager.CreateGUIHierarchyInputField("searchField", box.transform, "GUI Input Field");
	}

	// The walk: an orbit camera navigated by the virtual joystick (its inspector flag), reached by the "walk" control
	// button; the joystick shows while it is the current camera, its stick's move zooms and its turn orbits.
	static void AddJoystickCamera() {
		var walk = new GameObject("Walk Camera");
		walk.AddComponent<Camera>();
		walk.AddComponent<GUILayer>();
		walk.transform.position = new Vector3(0f, 2f, -8f);
		var orbit = walk.AddComponent<kCameraOrbit>();
		orbit.target = GameObject.Find("Globe").transform;
		orbit.zoomPositionMinimum = 2f;
		orbit.zoomPositionMaximum = 30f;
		orbit.AddFlag(CameraFlag.JoystickNavigated);
		var toWalk = new GameObject("Walk Event").AddComponent<TemplateEventCamera>();
		toWalk.cameraTo = walk.GetComponent<Camera>();
		toWalk.actions = new[] { new TemplateEventActionData(TemplateEventActionType.Button, "walk") };
	}

	// The table window: hidden at start, the "table" control button opens it. Its draft is a table of three rows of two
	// cells, each cell reading the first attribute of data.xml's <table> (child 8), row r, cell c.
	static void AddTableWindow() {
		var tableObject = new GameObject("TableWindow");
		var window = tableObject.AddComponent<WindowTable>();
		window.enabled = false;
		var tables = tableObject.AddComponent<GUIHierarchyTableManager>();
		var table = TableDraft(tableObject.transform, GUIHierarchyTableElementType.Table, 0, null);
		table.xmlIndexes = table.titleXMLIndexes = new[] { 8 };
		table.columnWidth = new[] { 120, 60 };
		for (int r = 0; r < 3; r++) {
			var row = TableDraft(table.transform, GUIHierarchyTableElementType.Row, r, table);
			for (int c = 0; c < 2; c++) TableDraft(row.transform, GUIHierarchyTableElementType.Cell, c, row).xmlIndexes = new[] { r, c };
		}
		tables.drafts = new[] { table };
		window.guiHierarchyTableManager = tables;
		// While it shows (at the left), the main camera's view turns so that the globe stays in the middle of the part
		// that the window leaves free.
		GameObject.Find("Main Camera").GetComponent<CameraAngleOffsetWindowSettings>().window = window;
		var open = new GameObject("OpenTable").AddComponent<TemplateEventWindow>();
		open.id = "open table";
		open.actions = new[] { new TemplateEventActionData(TemplateEventActionType.Button, "table") };
		open.windowObject = tableObject;
		open.window = window;
		open.visible = new TemplateEventWindowSettingsVisible { setVariable = true, value = true };
	}

	static GUIHierarchyTableElementDraft TableDraft(Transform parent, GUIHierarchyTableElementType type, int index, GUIHierarchyTableElementDraft owner) {
		var draft = new GameObject("draft_" + type.ToString().ToLower()).AddComponent<GUIHierarchyTableElementDraft>();
		draft.transform.SetParent(parent, false);
		draft.type = type;
		draft.index = index;
		draft.cellWidth = 60f;
		draft.cellHeight = 24f;
		draft.parent = owner;
		if (owner != null) owner.children = owner.children.AddArrays(new[] { draft });
		return draft;
	}

	// The clip also moves the animated object's pivot y from one value to the other.
	static AnimationClip SlideClip(AnimationClip clip, float from, float to) {
		clip.SetCurve("", typeof(RectTransform), "m_Pivot.y", new AnimationCurve(new Keyframe(0f, from), new Keyframe(0.25f, to)));
		return clip;
	}

	// A clip that shows or hides the named children of the animated object at its end.
	static AnimationClip ActiveClip(string name, float active, params string[] children) {
		var clip = new AnimationClip();
		clip.name = name;
		clip.wrapMode = WrapMode.ClampForever;
		foreach (var child in children)
			clip.SetCurve(child, typeof(GameObject), "m_IsActive", new AnimationCurve(new Keyframe(0f, 1f - active), new Keyframe(0.25f, active)));
		return clip;
	}
}
