using System.Text;
using UnityEngine;
using UnityEngine.UI;

// The second scene (--scene Timeline): beside the service and interface objects of the start scene,
// the 3D content of a timeline graph scene: template events on the control buttons, a country's
// timeline with its year slider and laser, the QR state, the VR panels, the water level and the
// platform and visual helpers.
public static partial class StartScene {
	public static string sceneName;

	static void AddTimeline() {
		if (sceneName != "Timeline") return;
		var root = new GameObject("Timeline");

		// Template events: the Layers button hides the block, the Labels button shows the window, and
		// the window's showing shows the block again.
		var block = Child(root, "Block");
		block.AddComponent<MeshRenderer>();
		var marker = Child(block, "Marker");
		var hide = Child(root, "HideBlock").AddComponent<TemplateEventSetVisibility>();
		hide.id = "hide block";
		hide.actions = new[] { new TemplateEventActionData(TemplateEventActionType.Button, "layers") };
		hide.settings = new[] { new TemplateEventSetVisibilitySettings { type = TemplateEventSetVisibilityType.Renderer, mode = TemplateEventSetVisibilityMode.Hidden, objects = new[] { block } } };
		var show = Child(root, "ShowBlock").AddComponent<TemplateEventSetVisibility>();
		show.id = "show block";
		show.settings = new[] { new TemplateEventSetVisibilitySettings { type = TemplateEventSetVisibilityType.Renderer, mode = TemplateEventSetVisibilityMode.Visible, objects = new[] { block } } };
		var windowObject = Child(root, "TimelineWindow");
		var window = windowObject.AddComponent<kWindow>();
		window.enabled = false;
		var open = Child(root, "OpenWindow").AddComponent<TemplateEventWindow>();
		open.id = "open window";
		open.actions = new[] { new TemplateEventActionData(TemplateEventActionType.Button, "labels") };
		open.windowObject = windowObject;
		open.window = window;
		open.visible = new TemplateEventWindowSettingsVisible { setVariable = true, value = true };
		open.startLinkedEvents = true;
		open.linkedEvents = new TemplateEvent[] { show };

		// A country's timeline: three points on a path, the year slider (progress or year) moves the
		// markers, the from-to labels name the periods.
		var path = Child(root, "TimelinePath");
		var curve = path.AddComponent<PathCurve>();
		var triangle = Child(root, "Triangle").AddComponent<MeshRenderer>();
		int[] dates = { 1900, 1950, 2000, 0 };
		curve.points = new Transform[3];
		for (int i = 0; i < 3; i++) {
			var point = Child(path, "p" + i).AddComponent<TrianglePathPointData>();
			point.transform.position = new Vector3(i * 5f, 0f, 0f);
			point.dateFrom = dates[i];
			point.dateTo = dates[i + 1];
			curve.points[i] = point.transform;
		}
		var points = path.AddComponent<TrianglePathPointDataManager>();
		points.pathCurve = curve;
		points.triangle = triangle;
		points.dates = dates;
		points.statePoint = Child(root, "StatePoint").transform;
		points.progressPoint = Child(root, "ProgressPoint").transform;
		// The country's labels in their own group, which the graph moves onto the focused layer.
		var texts = Child(root, "CountryTexts");
		points.texts = new kText3D[3];
		for (int i = 0; i < 3; i++) points.texts[i] = Child(texts, "text3d_" + (i + 1)).AddComponent<kText3D>();

		points.statePoint.gameObject.AddComponent<MeshRenderer>();
		points.yearText = Child(root, "YearText").AddComponent<kText2D>();
		AddToLabelsStart(points.yearText);

		// The layered graph: three layers (the Overview and Base layers on, the Layers layer that its
		// control button turns on and the Overview button off), the country of the timeline above, which the Labels button toggles.
		var graphManager = Child(root, "TriangleGraph").AddComponent<TrianglePathManager>();
		graphManager.mainCamera = Camera.main.GetComponent<kCameraControl>();
		graphManager.trianglePivotHighPoint = Child(root, "PivotHigh").transform;
		graphManager.trianglePivotHighPoint.position = new Vector3(0f, 10f, 0f);
		graphManager.trianglePivotLowPoint = Child(root, "PivotLow").transform;
		graphManager.triangelTextPivot = Child(root, "TriangleTexts").transform;
		graphManager.interpolatePositions = true;
		var laser = Child(root, "Laser");
		laser.AddComponent<MeshRenderer>();
		var pathLayer = Child(root, "PathLayer");
		pathLayer.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { color = Color.green };
		graphManager.countryData = new[] { new TriangleCountryPathData { id = "country", pathPointDataManager = points, material = new Material(Shader.Find("Diffuse")), laser = laser.AddComponent<FollowObject>(), pathLayer = pathLayer.GetComponent<Renderer>(), texts = points.texts } };
		string[] layerIds = { "overview", "layers", "base" };
		graphManager.graphData = new TriangleGraphPathData[3];
		for (int i = 0; i < 3; i++) {
			var layer = Child(root, "Layer" + i);
			var layerTriangle = Child(layer, "LayerTriangle" + i).AddComponent<MeshRenderer>();
			var on = Child(layer, "LayerOn" + i).AddComponent<TemplateEvent>();
			on.actions = new[] { new TemplateEventActionData(TemplateEventActionType.Button, layerIds[i]) };
			graphManager.graphData[i] = new TriangleGraphPathData { id = layerIds[i], triangle = layerTriangle, eventOn = on, order = i, active = i != 1 };
			if (i != 1) continue;
			var off = Child(layer, "LayerOff" + i).AddComponent<TemplateEvent>();
			off.actions = new[] { new TemplateEventActionData(TemplateEventActionType.Button, layerIds[0]) };
			graphManager.graphData[i].eventOff = off;
		}
		// The country's arrows: one stage a period, made from the prototype when the hub creates them.
		var hub = Child(root, "ArrowHub").AddComponent<TriangleArrowPathHub>();
		hub.trianglePathManager = graphManager;
		hub.stagePrototype = Child(root, "StagePrototype").AddComponent<TriangleArrowPathStage>();
		hub.create = true;
		var country = Child(root, "CountryToggle").AddComponent<TemplateEventWindow>();
		country.actions = new[] { new TemplateEventActionData(TemplateEventActionType.Button, "labels") };
		country.window = window;
		country.windowObject = graphManager.gameObject;
		country.callFunction = new[] { new TemplateEventWindowSettingsFunction { functionName = "SetCountryIndex", intParameters = new[] { 0 } } };

		// The layer and country menus (data.xml's eleventh child), which the "menu" control button opens
		// beside the menu window: a layer's item starts its on and off events, the country's item toggles
		// the country; the second menu holds the country labels' states.
		var layerItems = new EventGUIMenuItemData[3];
		for (int i = 0; i < 3; i++) {
			var layer = graphManager.graphData[i];
			layerItems[i] = new EventGUIMenuItemData { id = layerIds[i], active = layer.active, onEnable = new[] { layer.eventOn }, onDisable = layer.eventOff != null ? new[] { layer.eventOff } : new TemplateEvent[0] };
		}
		var layersMenu = Menu(root, "LayersMenu", VerticalAlign.Center, new EventGUIMenuData { xmlChildNum = 0, menuItems = layerItems });
		var countryItem = new EventGUIMenuItemData { id = "country", onEnable = new TemplateEvent[] { country }, onDisable = new TemplateEvent[] { country } };
		var countriesMenu = Menu(root, "CountriesMenu", VerticalAlign.Bottom, new EventGUIMenuData { xmlChildNum = 1, menuItems = new[] { countryItem } },
			new EventGUIMenuData { xmlChildNum = 2, menuItems = new[] { new EventGUIMenuItemData { id = "country" } } });

		// The laser pointer: its ray activates the graph segment that it hits.
		var graph = Child(root, "Graph").AddComponent<TriangleGraphData>();
		graph.segmentData = new TriangleGraphSegmentData[2];
		for (int i = 0; i < 2; i++) {
			var segment = Child(graph.gameObject, "Segment" + i);
			segment.transform.position = new Vector3(i * 4f, 0f, 5f);
			graph.segmentData[i] = new TriangleGraphSegmentData { collider = segment.AddComponent<BoxCollider>() };
		}
		var graphs = Child(root, "GraphManager").AddComponent<TriangleGraphDataManager>();
		graphs.graphData = new[] { graph };
		graphs.laserPointer = Child(root, "LaserPointer").transform;

		// The QR state of the view: the current button, the menus' layers, countries and country labels,
		// the progress of the animation player's tide.
		var qr = Child(root, "QR");
		var qrManager = qr.AddComponent<TriangleQRManager>();
		qrManager.eventGUILayers = layersMenu;
		qrManager.eventGUICountries = countriesMenu;
		qrManager.animationPlayer = GameObject.Find("AnimationPlayer").GetComponent<kAnimationPlayer>();
		qrManager.animationPlayerDummy = GameObject.Find("Tide Water").GetComponent<Animation>();
		qr.AddComponent<QRCodeGenerator>();
		qrManager.qrPanel = Panel(GameObject.Find("Canvas"), "QRReader", 1f);
		qrManager.qrPanel.AddComponent<QRCodeReader>().receiver = qr;
		qrManager.qrPanel.SetActive(false);

		// Underwater: the main camera crosses the water level.
		var water = Child(root, "WaterLevel");
		var underwater = Child(root, "Underwater");
		underwater.AddComponent<AudioSource>();
		var above = Sound(underwater, "SoundAbove");
		var under = Sound(underwater, "SoundUnder");
		var audio = underwater.AddComponent<AudioManagerData>();
		audio.volume = 0.8f;
		audio.defaultSpeakerMode = AudioSpeakerMode.Stereo;
		audio.dspBufferSize = 512;
		audio.initialized = true;
		var manager = underwater.AddComponent<UnderwaterManager>();
		manager.waterLevel = water.transform;
		manager.waterFogColor = new Color(0f, 0.2f, 0.4f, 1f);
		manager.globalSoundAbove = new[] { above };
		manager.globalSoundUnder = new[] { under };
		// A side camera with its own sounds, listed before the main camera.
		var side = Child(root, "SideCamera").AddComponent<Camera>();
		side.enabled = false;
		manager.includedCameras = new[] {
			new listenerCam { camera = side, soundAbove = new[] { Sound(underwater, "SideAbove1"), Sound(underwater, "SideAbove2") }, soundUnder = new GameObject[0] },
			new listenerCam { camera = Camera.main, soundAbove = new[] { Sound(underwater, "CameraAbove") }, soundUnder = new[] { Sound(underwater, "CameraUnder") } } };

		// Platform and visual helpers.
		var platform = Child(root, "DesktopOnly").AddComponent<PlatformDependentBehaviour>();
		platform.platforms = new[] { RuntimePlatform.LinuxPlayer };
		platform.qualityFilter = new[] { PlatformDependentBehaviourQuality.mediumAndHigh };
		platform.affectedGameObjects = new GameObject[0];
		platform.affectedBehaviours = new Behaviour[0];
		platform.effect = PlatformDependentBehaviourEffect.enable;
		var colors = Child(root, "Colors");
		colors.AddComponent<EnhanceColors>();
		colors.AddComponent<EnhanceColorsHighlightsAndShadows>();
		colors.AddComponent<_ShaderControl>().maxShaderLOD = 300;
		// A shaded object: its colour from a dummy's position, blended towards a target, a sprite-sheet
		// frame, a warp point, vegetation particles and a follower that keeps its offset.
		var shaded = Child(root, "Shaded");
		shaded.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("Diffuse")) { color = Color.white }, new Material(Shader.Find("Diffuse")) { color = Color.black } };
		var colorDummy = Child(root, "ColorDummy");
		colorDummy.transform.localPosition = new Vector3(1f, 0.5f, 0f);
		var fromTransform = shaded.AddComponent<SetColorFromTransform>();
		fromTransform.colorObject = colorDummy.transform;
		fromTransform.alphaObject = colorDummy.transform;
		var blend = shaded.AddComponent<Dummymator>();
		blend.materials = shaded.GetComponent<Renderer>().sharedMaterials;
		blend.isUsed[1] = true;
		blend.targetColors[1] = Color.red;
		blend.useDummy = true;
		blend.dummyObject = colorDummy.transform;
		var sheet = Child(root, "Sheet");
		sheet.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
		sheet.AddComponent<UVAnimator>().uvTile = new UVAnimationTile { xTile = 4, yTile = 2 };
		sheet.GetComponent<UVAnimator>().infiniteLoops = true;
		root.AddComponent<ShaderWarpPoint>().warpTransform = colorDummy.transform;
		var vegetation = Child(shaded, "Vegetation");
		vegetation.AddComponent<MeshFilter>();
		vegetation.AddComponent<MeshParticleEmitter>().particles = new[] { new Particle { energy = 2f, startEnergy = 2f }, new Particle { energy = 2f, startEnergy = 2f } };
		vegetation.AddComponent<ParticleVegetation>();
		var follower = Child(root, "Follower").AddComponent<VirtualHierarchyParent>();
		follower.virtualParent = colorDummy.transform;
		follower.relativePosition = new Vector3(0f, 1f, 0f);

		AddVRPanels();
	}

	// The VR warning and help panels on the canvas, their buttons wired as in the scene.
	static void AddVRPanels() {
		var canvas = GameObject.Find("Canvas");
		var vr = new GameObject("VR").AddComponent<kVR>();
		var warning = Panel(canvas, "VRWarning", 1f);
		vr.warningManager = vr.gameObject.AddComponent<VRWarningManager>();
		vr.warningManager.root = (RectTransform)warning.transform;
		vr.warningManager.canvasGroup = warning.GetComponent<CanvasGroup>();
		vr.warningManager.vrWarningText = Label(warning, "VRWarningText");
		var accept = Label(warning, "VRWarningAccept");
		vr.warningManager.vrWarningAcceptLabel = accept;
		vr.warningManager.vrWarningAcceptButton = accept.gameObject.AddComponent<Button>();
		vr.warningManager.vrWarningAcceptButton.onClick.AddListener(vr.warningManager.AcceptWarning);
		var help = Panel(canvas, "VRHelp", 0f);
		vr.helpManager = vr.gameObject.AddComponent<VRHelpManager>();
		vr.helpManager.root = (RectTransform)help.transform;
		vr.helpManager.canvasGroup = help.GetComponent<CanvasGroup>();
		var showWarning = Label(help, "VRHelpShowWarning");
		showWarning.text = "VR";
		vr.helpManager.vrHelpShowWarningButton = showWarning.gameObject.AddComponent<Button>();
		vr.helpManager.vrHelpShowWarningButton.onClick.AddListener(vr.helpManager.ShowWarning);
	}

	// A menu window at the right, hidden until the "menu" control button opens it; its first menu's items toggle.
	static EventGUI Menu(GameObject root, string name, VerticalAlign align, params EventGUIMenuData[] menus) {
		var menu = Child(root, name).AddComponent<EventGUI>();
		menu.xmlChildNum = 10;
		menu.enabled = false;
		menu.horizontalAlign = HorizontalAlign.Right;
		menu.verticalAlign = align;
		menu.menu = menus;
		menus[0].settings.deselectableStates = true;
		var open = Child(root, "Open" + name).AddComponent<TemplateEventWindow>();
		open.actions = new[] { new TemplateEventActionData(TemplateEventActionType.Button, "menu") };
		open.windowObject = menu.gameObject;
		open.window = menu;
		open.visible = new TemplateEventWindowSettingsVisible { setVariable = true, value = true };
		return menu;
	}

	static GameObject Child(GameObject parent, string name) {
		var child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	static GameObject Sound(GameObject parent, string name) {
		var sound = Child(parent, name);
		var source = sound.AddComponent<AudioSource>();
		source.clip = AudioClip.Create(name, 44100, 1, 44100, false);
		source.loop = true;
		return sound;
	}

	static GameObject Panel(GameObject canvas, string name, float alpha) {
		var panel = new GameObject(name, typeof(RectTransform));
		panel.transform.SetParent(canvas.transform, false);
		panel.AddComponent<CanvasGroup>().alpha = alpha;
		return panel;
	}

	static Text Label(GameObject parent, string name) {
		var label = new GameObject(name, typeof(RectTransform));
		label.transform.SetParent(parent.transform, false);
		return label.AddComponent<Text>();
	}

	// What the timeline scene shows in 3D: each object's state, the window, the points and labels of the
	// timeline, the laser's segment, the QR state, the fog and the sounds that play.
	static void TimelineScreen(StringBuilder text) {
		var root = GameObject.Find("Timeline");
		if (root == null) return;
		var block = root.transform.Find("Block");
		text.AppendLine("scene: Block " + (block.gameObject.activeSelf ? "active" : "inactive") + ", renderer " + (block.GetComponent<Renderer>().enabled ? "on" : "off"));
		text.AppendLine("scene: TimelineWindow " + (root.transform.Find("TimelineWindow").GetComponent<kWindow>().enabled ? "shown" : "hidden"));
		var points = root.transform.Find("TimelinePath").GetComponent<TrianglePathPointDataManager>();
		text.Append("scene: year " + points.year + ", progress point " + Round(points.progressPoint.position.x) + ", state point " + Round(points.statePoint.position.x) + ", labels");
		foreach (var label in points.texts) text.Append(" " + label.GetText());
		text.AppendLine();
		var graphManager = root.transform.Find("TriangleGraph").GetComponent<TrianglePathManager>();
		var arrows = root.transform.Find("ArrowHub").GetComponent<TriangleArrowPathHub>().managers[0];
		int stages = 0;
		foreach (var stage in arrows.stages) if (stage.gameObject.activeSelf) stages++;
		text.Append("scene: arrows " + (arrows.gameObject.activeSelf ? "on" : "off") + " " + stages + " of " + arrows.stages.Length + ", ");
		text.Append("countries " + string.Join(",", graphManager.countryIndexes) + ", point " + (graphManager.graphData[0].points.Length > 0 && graphManager.graphData[0].points[0].enabled ? "on" : "off") + ", path layer " + (graphManager.graphData[0].pathLayers.Length > 0 && graphManager.graphData[0].pathLayers[0].gameObject.activeSelf ? "on" : "off") + ", laser " + (root.transform.Find("Laser").GetComponent<Renderer>().enabled ? "on" : "off") + ", layers");
		foreach (var layer in graphManager.graphData) text.Append(" " + layer.id + (layer.active ? " on" : " off") + (layer.focused ? " focused" : "") + " at " + Round(layer.triangle.transform.parent.position.y) + " offset " + Round(layer.triangle.transform.localPosition.x));
		text.AppendLine();
		var graph = root.transform.Find("Graph").GetComponent<TriangleGraphData>();
		text.Append("scene: active segment");
		for (int i = 0; i < graph.segmentData.Length; i++) if (graph.segmentData[i].active) text.Append(" " + graph.segmentData[i].collider.name);
		text.AppendLine();
		text.AppendLine("scene: QR state " + root.transform.Find("QR").GetComponent<TriangleQRManager>().state);
		kCameraControl current = k.cameraManager != null ? k.cameraManager.GetCurrentCamera() : null;
		text.AppendLine("scene: fog " + (RenderSettings.fog ? "on " : "off ") + RenderSettings.fogColor + (current == null ? "" : ", camera fog " + (current.fogSettings.fog ? "on " : "off ") + current.fogSettings.fogColor));
		text.Append("scene: playing");
		foreach (AudioSource source in root.GetComponentsInChildren(typeof(AudioSource))) if (source.isPlaying) text.Append(" " + source.name);
		text.AppendLine(", volume " + Round(AudioListener.volume));
		var shaded = root.transform.Find("Shaded").GetComponent<Renderer>();
		var particles = root.transform.Find("Shaded/Vegetation").GetComponent<ParticleEmitter>().particles;
		text.AppendLine("scene: Shaded colors " + shaded.materials[0].color + " " + shaded.materials[1].color + ", Sheet offset " + root.transform.Find("Sheet").GetComponent<Renderer>().material.mainTextureOffset
			+ ", _WarpPoint " + Shader.GetGlobalVector("_WarpPoint") + ", particle energies " + Round(particles[0].energy) + " " + Round(particles[1].energy) + ", Follower at " + root.transform.Find("Follower").position);
		text.AppendLine("scene: DesktopOnly " + (root.transform.Find("DesktopOnly").gameObject.activeSelf ? "active" : "inactive") + ", _EnhanceSaturation " + Shader.GetGlobalFloat("_EnhanceSaturation") + ", shader LOD " + Shader.globalMaximumLOD);
	}

	static string Round(float value) { return (Mathf.Round(value * 100f) / 100f + 0f).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture); }
}
