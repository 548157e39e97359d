/*
 * Builds the page that lists related items. Awake fixes the page id, and initialization waits for
 * a manager and for relatedPage to report initialized. InitializeHierarchy creates a vertical
 * wrapper inside the scroll panel and one project button per entry in the related page's text
 * data, registering the buttons' graphics with the scroll panel. Clicks on the page are matched
 * against those buttons by RectTransform; scene entries are opened inside the app, and other
 * entries are passed to an external handler or opened as a URL.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[System.Serializable]
public class GUIHierarchyRelatedPage : GUIHierarchyPage, IDragHandler {
	public GUIHierarchyElement projectsWrapper;
	/// <summary>
	/// Starts empty; InitializeHierarchy appends one button per related project after any entries
	/// already present.
	/// </summary>
	public GUIHierarchyRelatedPageProject[] projects = new GUIHierarchyRelatedPageProject[0];

	public override void Awake () {
		base.Awake();
		pageId = kConstants.TB_ID_RELATED;
	}

	public override void Start () {
		base.Start();
	}

	public override void Update () {
		base.Update();
	}

	public override void UpdateHeaderSize () {
		base.UpdateHeaderSize();
	}

	public override void UpdateContentFading () {
		base.UpdateContentFading();
	}

	public override void UpdateVisibility () {
		base.UpdateVisibility();
	}

	public override void Show () {
		// External images are refreshed before the base Show runs.
		k.relatedPage.UpdateExternalImages();
		base.Show();
	}

	public override void Hide () {
		base.Hide();
	}

	public override void UpdateSprite () {
		base.UpdateSprite();
	}

	public override bool InitializationRequirementsMet () {
		var met = !initialized;
		if (met) met = (manager != null);
		// Besides not yet being initialized and having a manager, this waits until relatedPage
		// reports itself initialized.
		if (met) met = k.relatedPage.IsInitialized();
		return met;
	}

	public override bool ReadyToInitialize () {
		var ready = InitializationAllowed();
		if (ready) ready = InitializationRequirementsMet();
		return ready;
	}

	public override void Initialize () {
		base.Initialize();
		title.label = k.guiTextDataManager.relatedPage.title;
		AddHierarchyElement(projectsWrapper);
		var i = 0;
		// The wrapper is registered first, then each project in array order.
		for (i = 0; i < projects.Length; i++) AddHierarchyElement(projects[i]);
	}

	public override void GetElementImageSettings () {
		base.GetElementImageSettings();
	}

	public override void InitializeHierarchy () {
		base.InitializeHierarchy();

		if (icon) {
			icon.id = "GUI Tool Button Icon Related";
			// The image is resolved immediately only when an image data manager is present.
			if (manager.imageDataManager) icon.SetImageData(manager.GetImageData(icon.id));
		}

		if (!projectsWrapper) projectsWrapper = manager.CreateGUIHierarchyElement("projectsWrapper", scrollPanel.scrollContentRect.contentWrapper.transform);
		layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		layoutGroupSettings.childForceExpandWidth = true;
		projectsWrapper.SetVerticalLayoutGroup(layoutGroupSettings);
		projectsWrapper.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);

		// Vertical preferred-size fitting lets the wrapper grow with the number of projects so the
		// scroll content can scroll.
		contentSizeFitter = (ContentSizeFitter) projectsWrapper.gameObject.AddComponent(typeof(ContentSizeFitter));
		contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

		var i = 0;
		// Each entry is appended by rebuilding the array; for example, three entries yield three
		// buttons named "project_" followed by each entry's id, all parented to the wrapper.
		for (i = 0; i < k.guiTextDataManager.relatedPage.projects.Length; i++) projects = projects.Concat(new GUIHierarchyRelatedPageProject[]{CreateProject(k.guiTextDataManager.relatedPage.projects[i], "project_" + (k.guiTextDataManager.relatedPage.projects[i]).relatedStruct.id, projectsWrapper.rectTransform)}).ToArray();
		// The last project hides its end separator, so no separator follows the final item.
		if (projects.Length > 0) projects[projects.Length-1].HideEndSeparator();

		AddGraphicException(scrollPanel);
		AddGraphicException(scrollPanel.scrollBar, true);
	}

	/// <summary>
	/// Data is assigned before SetupGUIHierarchyButton and Initialize so that both see it; click
	/// callbacks are aimed at this page's GameObject.
	/// </summary>
	public virtual GUIHierarchyRelatedPageProject CreateProject (GUIRelatedPageProjectData relatedPageProjectData, string name, Transform parent) {
		var gameObject = manager.CreateUIElement(name, parent, null);
		var button = (GUIHierarchyRelatedPageProject) gameObject.gameObject.AddComponent(typeof(GUIHierarchyRelatedPageProject));
		button.relatedPageProjectData = relatedPageProjectData;
		button = (GUIHierarchyRelatedPageProject) manager.SetupGUIHierarchyButton(button, string.Empty, string.Empty);
		button.SetManager(manager);
		button.SetClickCallbackObject(this.gameObject);
		button.Initialize();
		// The new button's graphics are added to the scroll panel's list only when a scroll panel
		// exists.
		if (scrollPanel != null) AddGraphicsFromHierarchyElementList(scrollPanel, button);
		return button;
	}

	public override void SetManager () {
		base.SetManager();
	}

	public override void SetupAutoLayout () {
		base.SetupAutoLayout();
	}

	public override void UpdateAutoLayout () {
		base.UpdateAutoLayout();
	}

	public override void ForceUpdateAutoLayout (GUIHierarchyLayoutChangeType changeType) {
		base.ForceUpdateAutoLayout(changeType);
	}

	public override void UpdateLayoutOrientation () {
		base.UpdateLayoutOrientation();
	}

	public override void UpdateAnimationStates () {
		base.UpdateAnimationStates();
	}

	public override void StartContentChange () {
		base.StartContentChange();
	}

	public override void DoContentChange () {
		base.DoContentChange();
	}

	public override void EndContentChange () {
		base.EndContentChange();
	}

	public override void SetTitle (string _title) {
		base.SetTitle(_title);
	}

	public override void SetTitle (string _title, string _rawTitle) {
		base.SetTitle(_title, _rawTitle);
	}

	public override void OnReady () {
		base.OnReady();
	}

	public override void OnLanguageChanged (object[] @params) {
		base.OnLanguageChanged(@params);
	}

	public override void OnDrag () {
		base.OnDrag();
	}

	public override void OnDrag (PointerEventData eventData) {
		base.OnDrag(eventData);
	}

	public override void OnButtonClick (object[] @params) {
		base.OnButtonClick(@params);

		// Expects @params[0] to be the pointer data and @params[1] the clicked button; the
		// explicit casts throw if other types are passed.
		var eventData = (PointerEventData) @params[0];
		var button = (GUIHierarchyButton) @params[1];
		var i = 0;
		if (button != null) {
			for (i = 0; i < projects.Length; i++) {
				// Projects are identified by RectTransform identity, and the loop stops at the
				// first match.
				if (button.rectTransform == projects[i].rectTransform) {
					if (projects[i].relatedPageProjectData.relatedStruct.type == RelatedType.Scene) {
						// Before a scene is opened, SetTexts(false) is called, and the scene is
						// then requested either through a coroutine or through a direct execute
						// event.
						k.control.SetTexts(false);
						if (!kGlobals.mozabook && k.valdatroWebSceneAccessManager.GetUsingMozawebApi()) StartCoroutine(k.valdatroWebSceneAccessManager.RequestOpenRelated(new object[]{projects[i].relatedPageProjectData.relatedStruct as object}));
						else k.events.DoExecuteRelated(projects[i].relatedPageProjectData.relatedStruct);
					}
					else {
						// When the global flag is set, the item is queued as a lexicon open
						// function with the current language and a message is sent; otherwise the
						// browser opens the page.
						if (kGlobals.mozabook) {
							k.valdatroBookJsonInspector.AddLexiconItemOpenFunction(projects[i].relatedPageProjectData.relatedStruct.id, kData.language.id);
							k.service.SendMsgToValdatroBook();
						}
						else Application.OpenURL(k.dataSource.GetBaseUrl() + "/" + projects[i].relatedPageProjectData.relatedStruct.url);
					}
					break;
				}
			}
		}
	}
}
