using System.Text;
using UnityEngine;
using UnityEngine.UI;

// The draw tool's part of the start scene: the scene's handler of the "Draw" control icon (the
// dbinit's controlIcons), the draw tool's palette and dot prefab, its orthographic drawing camera, and
// the screenshot panel with its take-screenshot button.
public static partial class StartScene {
	static void AddDrawTool() {
		// The player's data folder: the screenshots go into Screenshot/ beside it.
		Application.dataPath = dataFolder.Replace('\\', '/');

		var drawToolObject = GameObject.Find("Draw Tool");
		var drawTool = drawToolObject.GetComponent<kDrawTool>();
		// The strokes lie in the plane below the camera, so a screen point maps onto it the same at any depth.
		drawToolObject.GetComponent<Camera>().orthographic = true;
		drawTool.colors = new[] { Color.black, Color.white, Color.red, new Color(1f, 0.5f, 0f, 1f), Color.yellow, Color.green, Color.cyan, Color.blue, Color.magenta, Color.grey };
		// The round caps of the strokes: a dot prefab (a mesh with the line material).
		var holder = new GameObject("Draw Tool Prefabs");
		holder.SetActive(false);
		var dot = new GameObject("Draw Tool Dot");
		dot.transform.SetParent(holder.transform, false);
		dot.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		dot.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Hidden/SYDALIO | DrawTool/Line"));
		Resources.Add("DrawTool/Dot", dot);
		Object.DestroyImmediate(holder);
		drawTool.dotPrefab = dot.transform;
		// The player offers the screenshot: the draw tool's screenshot button shows (uGUI), and the
		// toolbar comes back when the screenshot is taken.
		kGlobals.screenshotVisible = true;
		drawTool.UseScreenshot();

		// The "Draw" control icon's handler, as in the triangle scene: its OnControlIconDrawClick opens
		// and closes the draw tool (no graphs here). The dispatcher sends it the events (a receiver of kEvents).
		if (sceneName != "Timeline") {
			var handler = new GameObject("Draw Icon").AddComponent<TrianglePathManager>();
			handler.mainCamera = Camera.main.GetComponent<kCameraControl>();
			handler.triangelTextPivot = new GameObject("Draw Icon Texts").transform;
			GameObject.Find("Service").GetComponent<kEvents>().AddToReceivers(handler.gameObject, MessageSendingMethod.Send, false);
		}

		// The screenshot mode's panel (hidden until the mode is on) with the take-screenshot button.
		var screenshot = new GameObject("Screenshot", typeof(RectTransform));
		screenshot.transform.SetParent(GameObject.Find("Canvas").transform, false);
		var take = screenshot.AddComponent<TakeScreenshotButton>();
		var panel = new GameObject("ScreenshotPanel", typeof(RectTransform));
		panel.transform.SetParent(screenshot.transform, false);
		var panelRect = (RectTransform)panel.transform;
		panelRect.anchorMin = panelRect.anchorMax = new Vector2(0.5f, 0f);
		panelRect.anchoredPosition = new Vector2(0f, 40f);
		panelRect.sizeDelta = new Vector2(200f, 40f);
		var button = new GameObject("takeScreenshotButton", typeof(RectTransform));
		button.transform.SetParent(panel.transform, false);
		var buttonRect = (RectTransform)button.transform;
		buttonRect.anchorMin = Vector2.zero;
		buttonRect.anchorMax = Vector2.one;
		buttonRect.sizeDelta = Vector2.zero;
		button.AddComponent<Image>();
		button.AddComponent<Button>().onClick.AddListener(take.TakeScreenshot);
		var label = new GameObject("takeScreenshotLabel", typeof(RectTransform));
		label.transform.SetParent(button.transform, false);
		var text = label.AddComponent<Text>();
		text.text = "Take screenshot";
		text.raycastTarget = false;
		take.screenshotPanel = panel;
		panel.SetActive(false);
	}

	// The draw tool's strokes that show (count, colour, width), with the draw mode.
	static void DrawToolScreen(StringBuilder text) {
		if (k.drawTool == null || !k.drawTool.GetVisible()) return;
		text.Append("drawTool: " + (k.drawTool.GetDrawMode() ? "drawing" : "not drawing") + ", strokes");
		int count = 0;
		foreach (Transform child in k.drawTool.transform) {
			if (child.name != "newStroke" || !child.gameObject.activeSelf) continue;
			var mesh = child.GetComponent<MeshFilter>().sharedMesh;
			var color = child.GetComponent<Renderer>().sharedMaterial.color;
			text.Append(" " + ColorName(color) + "/" + Round(Width(mesh)));
			count++;
		}
		text.AppendLine(count == 0 ? " none" : string.Empty);
	}

	// A stroke's width: the distance of its first two vertices (across the ribbon).
	static float Width(Mesh mesh) {
		var vertices = mesh.vertices;
		return vertices.Length < 2 ? 0f : Vector3.Distance(vertices[0], vertices[1]);
	}

	static string ColorName(Color c) {
		string[] names = { "black", "white", "red", "orange", "yellow", "green", "cyan", "blue", "magenta", "grey" };
		var colors = k.drawTool.colors;
		for (int i = 0; i < colors.Length && i < names.Length; i++) if (colors[i] == c) return names[i];
		return c.ToString();
	}
}
