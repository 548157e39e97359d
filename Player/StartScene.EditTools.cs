using System;
using System.Reflection;
using UnityEditor;
using UnityEngine;
using UnityEngine.UI;

// The start scene's the edit-mode tools: inspector tick-boxes that act as buttons (the `set` command ticks them),
// and the editor's inspector window, which draws the custom inspector of the selected object.
public static partial class StartScene {
	static void AddEditTools() {
		// RectTransformInspector: prints the code of its own panel.
		var panel = new GameObject("InspectedPanel", typeof(RectTransform));
		var panelRect = panel.GetComponent<RectTransform>();
		panelRect.sizeDelta = new Vector2(120f, 40f);
		panelRect.anchoredPosition = new Vector2(10f, 20f);
		panel.AddComponent<VerticalLayoutGroup>().padding = new RectOffset(1, 2, 3, 4);
		panel.AddComponent<LayoutElement>().preferredWidth = 120f;
		panel.AddComponent<RectTransformInspector>();

		// GUISpriteDataInspector: two skins' image data, the second lacking the hover state.
		var spriteInspector = new GameObject("SpriteDataInspector").AddComponent<GUISpriteDataInspector>();
		spriteInspector.skinStruct = new[] {
			SkinStruct("Light", "Button", "Panel", "Button Hover"),
			SkinStruct("Dark", "Panel", "Button")
		};

		// GUIFontDatabase import: a skin whose custom styles carry fonts.
		var fontImport = new GameObject("FontImport").AddComponent<GUIFontDatabase>();
		var regular = new Font { name = "Sans" };
		var bold = new Font { name = "Sans Bold" };
		fontImport.fonts = new[] { new GUIFontDatabaseFont { fontStyle = FontStyle.Normal, font = regular }, new GUIFontDatabaseFont { fontStyle = FontStyle.Bold, font = bold } };
		fontImport.items = new[] { new GUIFontDatabaseItem { id = "Title", font = new Font { name = "Sans Bold" }, fontStyle = FontStyle.Bold, fontSize = 20, color = Color.white } };
		var skin = new GUISkin();
		skin.customStyles = new[] { Style("Title", regular, FontStyle.Bold, 20, Color.red), Style("Caption", regular, FontStyle.Normal, 12, Color.blue), Style("NoFont", null, FontStyle.Normal, 12, Color.green) };
		skin.label = Style("Caption", regular, FontStyle.Normal, 12, Color.yellow);
		fontImport.skinLTR = skin;

		// GUIHierarchyImageDataManager reports and its editor.
		var images = SkinImages("Reports", "Button", "Panel");
		images.imageData[1].ltr.normal.visualBorder = new RectOffset(2, 2, 2, 2);
		var imagesEditor = new GameObject("ImageDataEditor").AddComponent<GUIHierarchyImageDataManagerEditor>();
		imagesEditor.guiHierarchyImageDataManager = images;

		// GUIHierarchyTable authoring, and an anchor chain C > B > A. In the editor the tables name themselves by
		// their index (table_0), and a table that uses a draft takes the draft's index: each sits under its own
		// holder, by which `set TableFromDraft/table_0 ...` tells them apart. Both read the data table of data.xml.
		var table = new GameObject("AuthoredTable", typeof(RectTransform));
		table.transform.SetParent(new GameObject("TableAuthoring").transform, false);
		var authored = table.AddComponent<GUIHierarchyTable>();
		authored.xmlIndexes = new[] { 1 };
		authored.titleXMLIndexes = new[] { 1 };
		var draftTable = new GameObject("DraftTable", typeof(RectTransform));
		draftTable.transform.SetParent(new GameObject("TableFromDraft").transform, false);
		draftTable.AddComponent<GUIHierarchyTable>().index = 1;
		// The editor keeps the static data of the last play session (scripts reload on entering play mode, not on
		// leaving it): the locator's data service and the current language's data, which a table's SetNode reads.
		if (PlayerLoop.editMode && kData.language == null) {
			k.data = (kData)UnityEngine.Object.FindObjectOfType(typeof(kData));
			kData.language = new LanguageStruct { id = kGlobals.languageId, dataXML = kXML.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(dataFolder, "languages", kGlobals.languageId, "data", "data.xml"))) };
		}
		var anchors = new GameObject("Anchors", typeof(RectTransform)).AddComponent<GUIHierarchyAnchorManager>();
		GUIHierarchyAnchorSettings target = null;
		foreach (var anchorName in new[] { "AnchorA", "AnchorB", "AnchorC" }) {
			var anchor = new GameObject(anchorName, typeof(RectTransform));
			anchor.transform.SetParent(anchors.transform, false);
			var settings = anchor.AddComponent<GUIHierarchyAnchorSettings>();
			settings.rectTransform = anchor.GetComponent<RectTransform>();
			settings.target = target;
			target = settings;
		}

		// RenderPlayerProjectHierarchyData: a project-id text asset to drop on it.
		new GameObject("ProjectHierarchy").AddComponent<RenderPlayerProjectHierarchyData>();
		Resources.Add("ProjectIds", new TextAsset("\"Science/Water/Cycle\";\"x/y/z\"\n\"Science/Water/Rain\"\n\"Art/Colour\";\"Art/Colour/Mixing\"\n") { name = "ProjectIds" });

		// SelectionSnapshots with its inspector: the selected object of the editor.
		var snapshotTarget = new GameObject("SnapshotPanel", typeof(RectTransform));
		snapshotTarget.AddComponent<RectTransformInspector>();
		var snapshots = new GameObject("Snapshots").AddComponent<SelectionSnapshots>();
		snapshots.snapshots = new[] { new SnapshotStruct { gameObject = snapshotTarget }, new SnapshotStruct { gameObject = snapshotTarget } };
		new GameObject("Inspector").AddComponent<InspectorWindow>().selection = snapshots.gameObject;

		// HTMLTagsFixer test toggles, GlobalsInspector, kComment, RectTransformTest and RectTransformTest2.
		var tags = new GameObject("TagsFixer").AddComponent<HTMLTagsFixer>();
		tags.text = "a (b) [c]";
		tags.PAR_types = "()[]";
		new GameObject("GlobalsInspector").AddComponent<GlobalsInspector>();
		new GameObject("Comment").AddComponent<kComment>();
		var row = new GameObject("LayoutRow", typeof(RectTransform));
		row.GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 20f);
		row.transform.SetParent(GameObject.Find("Canvas").transform, false);
		var rowLayout = row.AddComponent<HorizontalLayoutGroup>();
		rowLayout.childForceExpandWidth = false;
		rowLayout.childForceExpandHeight = false;
		var cell = new GameObject("LayoutCell", typeof(RectTransform));
		cell.transform.SetParent(row.transform, false);
		var test = cell.AddComponent<RectTransformTest>();
		test.rectTransform = cell.GetComponent<RectTransform>();
		test.layoutElement = cell.AddComponent<LayoutElement>();
		var dynamicCell = new GameObject("DynamicCell", typeof(RectTransform));
		dynamicCell.transform.SetParent(row.transform, false);
		dynamicCell.AddComponent<LayoutElement>().preferredWidth = 50f;
		var updated = new GameObject("UpdatedCell", typeof(RectTransform));
		updated.AddComponent<RectTransformInspector>();
		var test2 = row.AddComponent<RectTransformTest2>();
		test2.parentRect = row.GetComponent<RectTransform>();
		test2.dynamicRect = dynamicCell.GetComponent<RectTransform>();
		test2.updatedRect = updated.GetComponent<RectTransform>();
		test2.updatedRectLayoutElement = updated.AddComponent<LayoutElement>();
	}

	static GUIStyle Style(string name, Font font, FontStyle fontStyle, int fontSize, Color color) {
		var style = new GUIStyle { name = name, font = font, fontStyle = fontStyle, fontSize = fontSize };
		style.normal.textColor = color;
		return style;
	}

	// An image data manager whose sprites are named as the skin's assets: "(skin) image".
	static GUIHierarchyImageDataManager SkinImages(string skinId, params string[] ids) {
		return ImageDatabase(skinId + "Images", skinId + " Editor", "(" + skinId + ") ", ids);
	}

	static GUISpriteDataInspectorSkinStruct SkinStruct(string skinId, params string[] ids) {
		return new GUISpriteDataInspectorSkinStruct { skinId = skinId, defaultPath = "Assets/Skins/" + skinId + "/", imageDataManager = SkinImages(skinId, ids) };
	}
}

// The editor's inspector window: draws the custom inspector (UnityEditor.Editor) of each component of the selected
// object, as the editor does in edit mode; its buttons answer `click`.
[ExecuteInEditMode]
public class InspectorWindow : MonoBehaviour {
	public GameObject selection;

	public virtual void OnGUI() {
		if (selection == null || Application.isPlaying) return;
		foreach (var component in selection.GetComponents<Component>()) {
			foreach (var type in typeof(SelectionSnapshots).Assembly.GetTypes()) {
				var custom = type.GetCustomAttribute<CustomEditor>();
				if (custom == null || !custom.inspectedType.IsInstanceOfType(component)) continue;
				var editor = (Editor)Activator.CreateInstance(type);
				editor.target = component;
				editor.OnInspectorGUI();
			}
		}
	}
}
