/*
 * Runs the player's editor tools, mostly with --edit, and checks what they produce. Each test
 * ticks an inspector field with a set command (object, component, field, value) and reads the
 * result back with get or finds it in the printed log. Ticked flags work like one-shot buttons:
 * the tool acts on them and sets them back to False. A few runs leave out --edit to show what the
 * same components do in play mode.
 */
using System.Text.RegularExpressions;
using Xunit;

// The edit-mode tools: run with --edit, their inspector boxes ticked with `set`, what they did read back with `get` or the log.
public class EditToolsTests {
	/// <summary>
	/// Passed as the options of PlayerRun.Run. Runs without it are in play mode.
	/// </summary>
	const string Edit = "--edit";

	[Fact]
	public void RectTransformInspectorPrintsTheSetupTheInitCodeAndTheHierarchyInitCode() {
		// Two flags are ticked in one run. The setup printout carries the anchored position,
		// padding and preferred width, and the hierarchy printout carries the AddHierarchyElement
		// call.
		string output = PlayerRun.Run("set InspectedPanel RectTransformInspector printSetup true\nset InspectedPanel RectTransformInspector printInitHierarchyCode true\nquit\n", Edit);
		Assert.Contains("InspectedPanel.rectTransform.anchoredPosition = new Vector2(10, 20);", output);
		Assert.Contains("RectOffset(1, 2, 3, 4),", output);
		Assert.Contains("InspectedPanel.layoutElementSettings.preferredWidth = 120;", output);
		Assert.Contains("AddHierarchyElement(InspectedPanel);", output);
	}

	[Fact]
	public void ATickedFlagPrintsOnceAndClearsItself() {
		// After five frames the flag reads False and SetLayoutElement appears exactly once, so the
		// print did not repeat every frame.
		string output = PlayerRun.Run("set InspectedPanel RectTransformInspector printInitCode true\nframes 5\nget InspectedPanel RectTransformInspector printInitCode\nquit\n", Edit);
		Assert.Single(Regex.Matches(output, "InspectedPanel.SetLayoutElement"));
		Assert.Contains("printInitCode: False", output);
	}

	[Fact]
	public void SpriteDataInspectorCollectsComparesAndPrintsTheCopyBatch() {
		// Both skins are filled from their image data managers and the second is sorted. They are
		// then compared, and the copy batch is printed.
		string output = PlayerRun.Run(
			"get DarkImages GUIHierarchyImageDataManager imageData\n" +
			"set SpriteDataInspector GUISpriteDataInspector skinStruct[0].getImageDataFromManager true\n" +
			"set SpriteDataInspector GUISpriteDataInspector skinStruct[1].getImageDataFromManager true\n" +
			"set SpriteDataInspector GUISpriteDataInspector skinStruct[1].sortImageData true\n" +
			"set SpriteDataInspector GUISpriteDataInspector compareSkinStructs true\n" +
			"set SpriteDataInspector GUISpriteDataInspector printCopyBatch true\n" +
			"get SpriteDataInspector GUISpriteDataInspector skinStruct\nget DarkImages GUIHierarchyImageDataManager imageData\nquit\n", Edit);
		// Light gets all three images. Dark gets two and one missing, which the comparison
		// recorded.
		Assert.Contains("skinId=Light defaultPath=Assets/Skins/Light/ imageDataManager=LightImages getImageDataFromManager=False sortImageData=False imageStruct=3 missingImageStruct=0", output);
		Assert.Contains("skinId=Dark defaultPath=Assets/Skins/Dark/ imageDataManager=DarkImages getImageDataFromManager=False sortImageData=False imageStruct=2 missingImageStruct=1", output);
		// DarkImages is read before and after: Panel then Button at first, and Button then Panel
		// once sortImageData has run. So the sort reorders the manager's own list.
		Assert.Contains("imageData[0]: Panel\nimageData[1]: Button\n", output.Replace("\r", ""));
		Assert.Contains("imageData[0]: Button\nimageData[1]: Panel\n", output.Replace("\r", ""));
		// The five copy lines of the batch each start a line of their own.
		Assert.Equal(5, Regex.Matches(output, "\ncopy ").Count);
	}

	[Fact]
	public void FontImportAddsStylesWithAFontRebindsFontsAndCopiesColours() {
		// The three flags add styles that have a font, rebind their fonts and copy the colours.
		// The NoFont entry must not be added.
		string output = PlayerRun.Run("set FontImport GUIFontDatabase updateItemData true\nset FontImport GUIFontDatabase updateItemDataFont true\nset FontImport GUIFontDatabase updateColors true\nget FontImport GUIFontDatabase items\nquit\n", Edit);
		Assert.Contains("items: 2", output);
		Assert.Contains("items[0]: id=Title font=Sans Bold fontSize=20 color=RGBA(1.000, 0.000, 0.000, 1.000)", output);
		Assert.Contains("items[1]: id=Caption font=Sans fontSize=12 color=RGBA(0.000, 0.000, 1.000, 1.000)", output);
		Assert.DoesNotContain("NoFont", output);
	}

	[Fact]
	public void FontImportFlagsDoNothingInPlayMode() {
		// Without --edit the flag is ignored, and items keeps its single starting entry.
		string output = PlayerRun.Run("set FontImport GUIFontDatabase updateItemData true\nget FontImport GUIFontDatabase items\nquit\n");
		Assert.Contains("items: 1", output);
	}

	[Fact]
	public void ImageDataManagerReportsBordersInEditModeAndUnusedImagesInPlayMode() {
		// The Panel entry's sprite cleared (its texture stays): the missing-sprites report lists it, updateReferences clears the report.
		string edit = PlayerRun.Run("set ReportsImages GUIHierarchyImageDataManager printVisualBorderInconsistency true\nset ReportsImages GUIHierarchyImageDataManager imageData[1].ltr.normal.sprite None\n"
			+ "set ImageDataEditor GUIHierarchyImageDataManagerEditor printMissingSprites true\nget ImageDataEditor GUIHierarchyImageDataManagerEditor missingSprites\nset ImageDataEditor GUIHierarchyImageDataManagerEditor updateReferences true\nget ImageDataEditor GUIHierarchyImageDataManagerEditor missingSprites\nquit\n", Edit).Replace("\r", "");
		// "all consistent!" is logged when the border check finds no mismatch.
		Assert.Contains("all consistent!", edit);
		// The report names the Panel entry together with its manager in brackets, and
		// updateReferences brings the count back to 0.
		Assert.Contains("missingSprites: 1\nmissingSprites[0]: (Reports) Panel\nmissingSprites: 0\n", edit);
		// A second run in play mode lists the unused images, with Button and Panel on consecutive
		// lines.
		string play = PlayerRun.Run("set ReportsImages GUIHierarchyImageDataManager printUnusedImageData true\nquit\n");
		Assert.Matches("\nButton\\r?\nPanel", play);
	}

	[Fact]
	public void TableAuthoringAddsRowsCellsSubRowsAndADraft() {
		// Frames pass between edits so each is applied before the next. row_1 gets two cells
		// although addCell was set only on row_0, so a new row takes the cell count of the
		// existing row.
		string output = PlayerRun.Run(
			"set table_0 GUIHierarchyTable edit.addRow true\nframes 2\n" +
			"set row_0 GUIHierarchyTableRow edit.addCell true\nset row_0 GUIHierarchyTableRow edit.addCell true\nframes 2\n" +
			"set table_0 GUIHierarchyTable edit.addRow true\nframes 3\nget row_1 GUIHierarchyTableRow cells\n" +
			"set cell_0_0 GUIHierarchyTableCell edit.addSubRow true\nframes 2\nget cell_0_0 GUIHierarchyTableCell subRows\n" +
			"set table_0 GUIHierarchyTable edit.createDraft true\nget table_0 GUIHierarchyTable edit\nget draft_table_0 GUIHierarchyTableElementDraft children\nquit\n", Edit);
		Assert.Contains("cells: 2\ncells[0]: cell_1_0\ncells[1]: cell_1_1\n", output.Replace("\r", ""));
		Assert.Contains("subRows: 1", output);
		// createDraft has cleared itself and left draft_table_0 in the edit settings. The draft
		// holds two children.
		Assert.Contains("draft=draft_table_0 createDraft=False", output);
		Assert.Contains("children: 2", output);
	}

	[Fact]
	public void ATableUsesTheDraftOfAnotherAndReadsItsTitleFromTheLanguageData() {
		// table_1 is given table_0's draft by name and builds its copy under TableFromDraft.
		string output = PlayerRun.Run(
			"set table_0 GUIHierarchyTable edit.addRow true\nframes 2\nset row_0 GUIHierarchyTableRow edit.addCell true\nset row_0 GUIHierarchyTableRow edit.addCell true\nframes 2\n" +
			"set table_0 GUIHierarchyTable edit.createDraft true\nset table_1 GUIHierarchyTable edit.draft draft_table_0\nset table_1 GUIHierarchyTable edit.useDraft true\nframes 5\n" +
			"get TableFromDraft/table_0 GUIHierarchyTable title\nget TableFromDraft/table_0/row_0 GUIHierarchyTableRow cells\nquit\n", Edit);
		Assert.DoesNotContain("Exception", output);
		// The title comes from the language data. The cells keep the names of row 0 in the draft.
		Assert.Contains("title: Water on Earth", output);
		Assert.Contains("cells: 2\ncells[0]: cell_0_0\ncells[1]: cell_0_1\n", output.Replace("\r", ""));
	}

	[Fact]
	public void AnchorManagerLinksTheChainAndRecreatesItOnce() {
		string output = PlayerRun.Run("set Anchors GUIHierarchyAnchorManager createAnchorLink true\nquit\n", Edit);
		const string chain = "AnchorA(? ?) [0]\n\tAnchorB(AnchorA AnchorA_anchor) [1]\n\t\tAnchorC(AnchorB AnchorB_anchor) [2]\n";
		// The indented chain shows each anchor under its parent with its index. It appears twice,
		// once when linked and once when recreated, and two AnchorA( matches show it was not built
		// again after that.
		Assert.Equal(2, Regex.Matches(output.Replace("\r", ""), Regex.Escape(chain)).Count);
		Assert.Equal(2, Regex.Matches(output, "AnchorA\\(").Count);
	}

	[Fact]
	public void AProjectIdTextAssetBecomesTheMainSubProjectTree() {
		string output = PlayerRun.Run("set ProjectHierarchy RenderPlayerProjectHierarchyData projectIdSource ProjectIds\nget ProjectHierarchy RenderPlayerProjectHierarchyData mainCategory\nget ProjectHierarchy RenderPlayerProjectHierarchyData projectIdSource\nquit\n", Edit);
		// Assigning the ProjectIds text asset builds two main categories. The field is then
		// emptied, as the blank value after projectIdSource: shows.
		Assert.Contains("mainCategory: 2", output);
		Assert.Contains("mainCategory[0]: id=Science", output);
		Assert.Contains("mainCategory[1]: id=Art", output);
		Assert.Contains("projectIdSource: \n", output.Replace("\r", ""));
	}

	[Fact]
	public void SelectionSnapshotsInspectorCapturesAndRestoresTheTransform() {
		// The inspector's buttons are clicked by their labels. The transform moved to 50,60 must
		// print as 10,20 after Restore.
		string output = PlayerRun.Run("set SnapshotPanel RectTransform anchoredPosition 10,20\nclick Capture Original\nset SnapshotPanel RectTransform anchoredPosition 50,60\nclick Restore Original transform\nset SnapshotPanel RectTransformInspector printSetup true\nquit\n", Edit);
		Assert.DoesNotContain("not found", output);
		Assert.Contains("SnapshotPanel.rectTransform.anchoredPosition = new Vector2(10, 20);", output);
	}

	[Fact]
	public void HTMLTagsFixerTogglesConvertAndLogTheParentheses() {
		string output = PlayerRun.Run("set TagsFixer HTMLTagsFixer ToArabic true\nget TagsFixer HTMLTagsFixer converted\nget TagsFixer HTMLTagsFixer ToArabic\nset TagsFixer HTMLTagsFixer PAR true\nquit\n", Edit);
		// converted holds the text reversed with brackets mirrored, and ToArabic is back to False.
		// PAR logs the text with its brackets as written.
		Assert.Contains("converted: ]c[ )b( a", output);
		Assert.Contains("ToArabic: False", output);
		Assert.Contains("a (b) [c]", output);
	}

	[Fact]
	public void CommentDrawsItsGizmoIconInTheEditorOnly() {
		// The same script runs with and without --edit. The gizmo line appears only in the edit
		// run.
		Assert.Contains("gizmo: Gizmo Comment at (0.0, 0.0, 0.0)", PlayerRun.Run("screen\nquit\n", Edit));
		Assert.DoesNotContain("gizmo:", PlayerRun.Run("screen\nquit\n"));
	}

	// In play mode the inspector follows kGlobals (the start, a language change); in edit mode nothing overwrites a value
	// typed into it.
	[Fact]
	public void GlobalsInspectorMirrorsKGlobalsInPlayModeOnly() {
		const string get = "get GlobalsInspector GlobalsInspector languageId\nget GlobalsInspector GlobalsInspector sceneStarted\n";
		string play = PlayerRun.Run("frames 30\nclick button_04(Settings)\nframes 30\nclick setting_Languages_he\nframes 60\n" + get + "quit\n").Replace("\r", "");
		Assert.Contains("languageId: he\nsceneStarted: True\n", play);
		// In edit mode sceneStarted stays False, and the typed he is still there after five
		// frames.
		string edit = PlayerRun.Run("set GlobalsInspector GlobalsInspector languageId he\nframes 5\n" + get + "quit\n", Edit).Replace("\r", "");
		Assert.Contains("languageId: he\nsceneStarted: False\n", edit);
	}

	[Fact]
	public void RectTransformTestsLogAndSetTheWidths() {
		// In play mode RectTransformTest logs numbered lines, and RectTransformTest2's update sets
		// UpdatedCell's width to 150, which is read back through the inspector's setup printout.
		string output = PlayerRun.Run("set LayoutCell RectTransformTest setLayoutElement true\nset LayoutRow RectTransformTest2 useUpdate true\nset UpdatedCell RectTransformInspector printSetup true\nquit\n");
		Assert.Contains("#1 - ", output);
		Assert.Contains("#3 - 5", output);
		Assert.Contains("UpdatedCell.rectTransform.sizeDelta = new Vector2(150, 100);", output);
	}
}
