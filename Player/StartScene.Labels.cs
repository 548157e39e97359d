using UnityEngine;

// The start scene's the labels over the 3D scene (kText2D, kText3D, kLine) and the speech service settings.
public static partial class StartScene {
	static void AddLabels() {
		// The scene reads its titles and labels aloud (kTextToSpeech); its requests go to the speech
		// service through the player's HTTP proxy setting (http_proxy).
		kGlobals.textToSpeech = true;
		new GameObject("TextToSpeech").AddComponent<kTextToSpeech>();
		// The text game (text mode Game): its window starts closed.
		var game = new GameObject("Text Game");
		game.AddComponent<kTextGame>();
		game.AddComponent<kTextGameWindow>().enabled = false;

		// The engine gives each camera a GUILayer: the labels show only under a camera that has one.
		var camera = GameObject.Find("Main Camera");
		if (camera.GetComponent<GUILayer>() == null) camera.AddComponent<GUILayer>();

		var texts = GameObject.Find("Texts");
		texts.AddComponent<LabelsStart>().labels = new Behaviour[] {
			AddText2D(texts.transform, "Cloud", new Vector3(-3f, 3f, 0f), DataType.Json, 0),
			AddText2D(texts.transform, "Sea", new Vector3(2f, -1f, 0f), DataType.Json, 1),
			AddText2D(texts.transform, "Mountain", new Vector3(3f, 2f, 0f), DataType.XML, 0),
			AddText3D(texts.transform, "River", new Vector3(-1.5f, 0.5f, 0f), 1)
		};
		// The 3D label's pointer line: from the label down to the river bed, a cone at its peak.
		AddLine(texts.transform, "River line", GameObject.Find("River"), new Vector3(-1.5f, -1.5f, 0f), LineEndSymbol.Cone);
		// A label stuck to its line, placed near the top left edge behind where the windows show at
		// start: the stick areas (Text2DStickAreaManager) move it out along its line, clear of them. The text
		// game leaves it out.
		kText2D lake = AddText2D(texts.transform, "Lake", new Vector3(-8.3f, 4.8f, 0f), DataType.Json, 2);
		lake.excludedFrom = TextModeExclusion.GameOnly;
		lake.stuck = true;
		lake.lines = new kLine[] { AddLine(texts.transform, "Lake line", lake.gameObject, new Vector3(-5.5f, 2.5f, 0f), LineEndSymbol.None) };
		AddToLabelsStart(lake);
		// The stick areas (kTextManager's Text2DStickAreaManager) move the stuck labels: they start with them.
		AddToLabelsStart(texts.AddComponent<Text2DStickAreaManager>());
	}

	// A part of the scene's 3D content: disabled, and enabled with the labels once the language data is in.
	static void AddToLabelsStart(Behaviour part) {
		part.enabled = false;
		var start = GameObject.Find("Texts").GetComponent<LabelsStart>();
		start.labels = new System.Collections.Generic.List<Behaviour>(start.labels) { part }.ToArray();
	}

	// A pointer line from a label (its base) to a point of the scene (its peak, an object named after the line).
	static kLine AddLine(Transform parent, string name, GameObject label, Vector3 peakPosition, LineEndSymbol symbol) {
		var peak = new GameObject(name.Replace(" line", " peak"));
		peak.transform.SetParent(parent, false);
		peak.transform.position = peakPosition;
		var lineObject = new GameObject(name);
		lineObject.transform.SetParent(parent, false);
		var line = lineObject.AddComponent<kLine>();
		line.@base.@object = label;
		line.@base.color = Color.white;
		line.@base.lineWidth = 0.02f;
		line.@base.offset = -0.3f;
		line.peak.@object = peak;
		line.peak.color = Color.white;
		line.peak.lineWidth = 0.02f;
		line.peak.symbol = symbol;
		line.peak.symbolScale = new Vector3(0.1f, 0.1f, 0.2f);
		return line;
	}

	// A 3D label (a TextMesh facing the camera), its text and hint from data.xml's first group.
	static kText3D AddText3D(Transform parent, string name, Vector3 position, int index) {
		var item = new GameObject(name);
		item.transform.SetParent(parent, false);
		item.transform.position = position;
		var text = item.AddComponent<kText3D>();
		text.enabled = false;
		text.behavior2D = true;
		text.dataType = DataType.XML;
		text.xmlParentIndex = 0;
		text.xmlChildIndex = index;
		return text;
	}

	// What the 3D view shows of the labels: each 3D label's text and its shown parts (flag, hint, link,
	// by their object's name) at their screen points, and the pointer lines from label to peak.
	static void LabelsScreen(System.Text.StringBuilder text) {
		kCameraControl control = k.cameraManager != null ? k.cameraManager.GetCurrentCamera() : null;
		if (control == null) return;
		Camera cam = control.GetComponent<Camera>();
		foreach (kText3D label in Object.FindObjectsOfType(typeof(kText3D))) {
			var renderer = label.GetComponent<Renderer>();
			if (!label.isActiveAndEnabled || renderer == null || !renderer.enabled || (cam.cullingMask & (1 << label.gameObject.layer)) == 0) continue;
			Vector3 point = cam.WorldToScreenPoint(label.transform.position);
			if (point.z <= 0f || point.x < 0f || point.y < 0f || point.x > UnityEngine.Screen.width || point.y > UnityEngine.Screen.height) continue;
			text.AppendLine("label3D: " + label.GetTextMesh().text + " at " + ScreenPoint(point));
			foreach (GameObject part in new GameObject[] { label.GetFlagObject(), label.GetHintObject(), label.GetLinkObject() })
				if (part.activeInHierarchy) text.AppendLine("label3D: [" + part.name + "] at " + ScreenPoint(cam.WorldToScreenPoint(part.transform.position)));
		}
		foreach (kLine line in Object.FindObjectsOfType(typeof(kLine))) {
			var renderer = line.GetComponent<LineRenderer>();
			if (!line.gameObject.activeInHierarchy || !renderer.enabled) continue;
			text.AppendLine("line: " + line.@base.@object.name + " to " + (line.peak.@object != null ? line.peak.@object.name : line.name) + (line.peak.symbol != LineEndSymbol.None ? " (" + line.peak.symbol + ")" : ""));
		}
	}

	static string ScreenPoint(Vector3 point) {
		return "(" + Mathf.Round(point.x) + ", " + Mathf.Round(point.y) + ")";
	}

	// The labels belong to the scene's 3D content, which the engine player starts once the loader has
	// the language data: they are in the scene from the start (kTextManager finds them), disabled until then.
	// The start-up then shows those of the start camera (kCameraManager).
	public class LabelsStart : MonoBehaviour {
		public Behaviour[] labels;

		public virtual void Update() {
			if (kData.language == null) return;
			foreach (Behaviour label in labels) label.enabled = true;
			enabled = false;
		}
	}

	// A 2D label at a point of the scene, its text and hint from the language's dbinit texts "labels"
	// (Json) or from data.xml's first group (XML).
	static kText2D AddText2D(Transform parent, string name, Vector3 position, DataType dataType, int index) {
		var item = new GameObject(name);
		item.transform.SetParent(parent, false);
		item.transform.position = position;
		var text = item.AddComponent<kText2D>();
		text.enabled = false;
		text.dataType = dataType;
		text.jsonDataGroupId = "labels";
		text.jsonDataIndex = index;
		text.xmlParentIndex = 0;
		text.xmlChildIndex = index;
		return text;
	}
}
