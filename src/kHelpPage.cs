/*
 * Builds and draws the help page as a list of HelpContent items taken from the current language's
 * service JSON. UpdateTexts rebuilds the list, filters entries by scene and platform, and resolves
 * entries that borrow text or images from other entries. Initialize and OnEnable call it when
 * nothing is loaded yet. Content walks the list on each GUI pass, drawing each item by its style,
 * recording its layout rect on repaint and tracking left-button presses so that a release inside
 * the same rect counts as a click. Repeated quick clicks on an item whose text holds a fixed
 * marker toggle k.systemInfo.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using RTLService;
using LitJson;
using Debug = UnityEngine.Debug;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/HelpPage")]
public class kHelpPage : kPage{
	/// <summary>
	/// Rebuilt from scratch by UpdateTexts and never null, so Content and OnEnable can read its
	/// Length.
	/// </summary>
	private HelpContent[] contents;
	/// <summary>
	/// Item that took the last left-button press inside its rect. It is cleared on a matching
	/// release, on scrolling, or on disable.
	/// </summary>
	private HelpContent clickedContent;
	/// <summary>
	/// Count of quick presses on the marker item. The third counted press followed by its release
	/// toggles the system info.
	/// </summary>
	private int systemInfoClickCounter;
	private GUIHierarchyHelpPage guiHierarchyHelpPage;

	public kHelpPage(){
		contents = new HelpContent[0];
	}

	public override void Awake(){
		base.Awake();
		id = kConstants.PAGE_ID_HELP;
	}

	/// <summary>
	/// Texts load before base.Initialize on the first run. The title GUITextData is created anew on
	/// each call and shared with k.guiTextDataManager, so both refer to the same object.
	/// </summary>
	public override void Initialize(){
		if (!initialized) UpdateTexts();
		
		base.Initialize();

		k.guiTextDataManager.helpPage.title = new GUITextData();
		title = k.guiTextDataManager.helpPage.title;
		title.SetText(GetPageTitle());
	}

	public virtual void OnEnable(){
		if (contents.Length == 0) UpdateTexts();
	}

	/// <summary>
	/// Two layouts are read. When "help/contents" is absent, "contentsDesktop" is read as an array.
	/// Otherwise "contents" is read as an object keyed by item name.
	/// </summary>
	public override void UpdateTexts(){
		int i = 0;
		
		// Get texts from json
		contents = new HelpContent[0];
		string contentName = "contents";
		if(!kJson.JsonContainsKey(kData.language.service, "help/" + contentName)) contentName = "contentsDesktop";
		if (kJson.JsonContainsKey(kData.language.service, "help")) {
			try {
				JsonData obj = null;
				HelpContent newContent = null;

				if(!kUtils.StringsEqual(contentName, "contents")){
					obj = kData.language.service["help"];
					for (i=0; i<obj[contentName].Count; i++){
						// An item without "nolang_sceneId" shows in every scene. An item with it
						// shows only when it equals kData.sceneId.
						if ((!kJson.JsonContainsKey(obj[contentName][i], "nolang_sceneId")) || 
							(kJson.JsonContainsKey(obj[contentName][i], "nolang_sceneId") && kUtils.StringsEqual(kJson.JsonToString(obj[contentName][i]["nolang_sceneId"]), kData.sceneId))) {
							newContent = new HelpContent();
							newContent.JsonToObject(obj[contentName][i]);
							// Concat then ToArray copies the array on each add but keeps the JSON
							// order.
							contents = contents.Concat(new HelpContent[]{newContent}).ToArray();
						}
					}
				}
				else{
					obj = kData.language.service["help"][contentName];
					foreach (System.Collections.Generic.KeyValuePair<string, JsonData> item in obj){
						// A failure in one item is swallowed, so the remaining items still load.
						try {
							string contentKey = item.Key;
							JsonData contentObj = item.Value;

							newContent = new HelpContent();
							// Example: with no postfix, "x_a_b_name" has four parts, and the loop
							// joins parts 1 and 2 into "a_b", so the item shows only when
							// kData.sceneId is "a_b". With a postfix, the last two parts are left
							// out instead of one. Keys with fewer than three parts (four with a
							// postfix) are not filtered by scene.
							string[] strings = contentKey.Split("_"[0]);
							string sceneId = string.Empty;

							bool hasPostfix = false;
							if(kUtils.StringsEqual(strings[strings.Length - 1], kConstants.HELP_ITEM_POSTFIX_MOBILE) || kUtils.StringsEqual(strings[strings.Length - 1], kConstants.HELP_ITEM_POSTFIX_DESKTOP)) hasPostfix = true;
							if(strings.Length >= ((hasPostfix) ? 4 : 3)){
								for (i = 1; i<strings.Length - ((hasPostfix) ? 2 : 1); i++) sceneId += strings[i] + ((i < strings.Length - ((hasPostfix) ? 3 : 2)) ? "_" : string.Empty);
								if(!kUtils.StringsEqual(sceneId, kData.sceneId)) continue;
							}
							// Items ending in the mobile postfix are always skipped here.
							if(kUtils.StringsEqual(strings[strings.Length - 1], kConstants.HELP_ITEM_POSTFIX_MOBILE)) continue;

							// A link key makes this item a copy of the sibling entry whose key it
							// names.
							if (kJson.JsonContainsKey(contentObj, kConstants.HELP_ITEM_LINK)) {
								newContent.JsonToObject(obj[kJson.JsonToString(contentObj[kConstants.HELP_ITEM_LINK])]);
							}
							else {
								// Link text and link image keys copy only the text, or the
								// "nolang_" image, of the named sibling into this entry. The entry
								// in kData.language.service is changed in place, and the Contains
								// check stops a later rebuild from adding the key twice.
								if (!(contentObj as System.Collections.IDictionary).Contains(kConstants.HELP_ITEM_LINK_POSTFIX_TEXT) && (contentObj as System.Collections.IDictionary).Contains(kConstants.HELP_ITEM_LINK + "_" + kConstants.HELP_ITEM_LINK_POSTFIX_TEXT)) {
									(contentObj as System.Collections.IDictionary).Add(kConstants.HELP_ITEM_LINK_POSTFIX_TEXT, obj[kJson.JsonToString(contentObj[kConstants.HELP_ITEM_LINK + "_" + kConstants.HELP_ITEM_LINK_POSTFIX_TEXT])][kConstants.HELP_ITEM_LINK_POSTFIX_TEXT]);
								}
								if (!(contentObj as System.Collections.IDictionary).Contains(kConstants.HELP_ITEM_LINK_POSTFIX_IMAGE) && (contentObj as System.Collections.IDictionary).Contains(kConstants.HELP_ITEM_LINK + "_" + kConstants.HELP_ITEM_LINK_POSTFIX_IMAGE)) {
									(contentObj as System.Collections.IDictionary).Add("nolang_" + kConstants.HELP_ITEM_LINK_POSTFIX_IMAGE, obj[kJson.JsonToString(contentObj[kConstants.HELP_ITEM_LINK + "_" + kConstants.HELP_ITEM_LINK_POSTFIX_IMAGE])]["nolang_" + kConstants.HELP_ITEM_LINK_POSTFIX_IMAGE]);
								}

								newContent.JsonToObject(contentObj);
							}
							contents = contents.Concat(new HelpContent[]{newContent}).ToArray();
						} catch (System.Exception) {
							
						}
					}
				}
				
				// Cleared after a rebuild. GUIDrawContent captures rects only while guiUpdated is
				// true.
				guiUpdated = false;
			} catch (System.Exception) {
				Debug.Log(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE_LANG, this);
			}
		}

		// Lets the hierarchy view refresh from the new list.
		if(guiHierarchyHelpPage != null) guiHierarchyHelpPage.UpdateTexts();
	}

	public virtual void SetGUIHierarchyHelpPage(GUIHierarchyHelpPage _guiHierarchyHelpPage){
		guiHierarchyHelpPage = _guiHierarchyHelpPage;
	}

	public virtual void UpdateImages(){
		foreach (HelpContent content in contents) content.LoadImage();
	}

	/// <summary>
	/// Joins label texts, preferring raw text. Titles and subtitles end with ". " and others with "
	/// ", so a Title "Help" then a Label "Tap here" give "Help. Tap here ".
	/// </summary>
	public virtual string GetContentRawTexts(){
		string result = string.Empty;
		string text = string.Empty;
		foreach (HelpContent content in contents){
			if (content.label != null) text = (content.label.GetRawText() != string.Empty) ? content.label.GetRawText() : content.label.GetText();
			if (content.style == "Title" || content.style == "Subtitle"){
				if (content.label != null) result += text + ". ";
			}
			else if (content.label != null) result += text + " ";
		}
		return result;
	}
	
	public virtual HelpContent[] GetContents(){
		return contents;
	}
	
	/// <summary>
	/// An out-of-range index returns null instead of throwing.
	/// </summary>
	public virtual HelpContent GetContent(int _index){
		if (_index >= 0 && _index < contents.Length) return contents[_index];
		return null;
	}

	protected override void Content(bool isRTL, Event @event){
		base.Content(isRTL, @event);

		for (int i=0;i<contents.Length;i++) {
			HelpContent content = contents[i];
			GUIDrawContent(content, isRTL, @event);
		}
	}

	private void GUIDrawContent(HelpContent content, bool isRTL, Event @event){
		// An unknown style draws nothing but still takes part in rect capture and click checks
		// below.
		switch (content.style) {
		case "Image":
			if (content.image) {
				GUILayout.BeginHorizontal(string.Empty, "Help Paragraph");
				GUILayout.FlexibleSpace();
				GUILayout.Box(new GUIContent(content.image), "Help Image");
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
			}
			break;
		case "Label":
			GUILayout.BeginHorizontal(string.Empty, "Help Paragraph");
			// With an image, image and text share one row, and the text is vertically centred
			// against the image height. RTL puts flexible space first and the image last, so the
			// image sits at the right.
			if (content.image) {
				// RTL View
				GUILayout.BeginHorizontal();
				if (isRTL) {
					GUILayout.FlexibleSpace();
					GUILayout.BeginVertical(GUILayout.MinHeight(content.image.height));
					GUILayout.FlexibleSpace();
					if (content.label != null) GUILayout.Label(content.label.GetText(), "Help Label");
					GUILayout.FlexibleSpace();
					GUILayout.EndVertical();
					GUILayout.Box(new GUIContent(content.image), "Help Floated Image");
				}
				else {
					GUILayout.Box(new GUIContent(content.image), "Help Floated Image");
					GUILayout.BeginVertical(GUILayout.MinHeight(content.image.height));
					GUILayout.FlexibleSpace();
					if (content.label != null) GUILayout.Label(content.label.GetText(), "Help Label");
					GUILayout.FlexibleSpace();
					GUILayout.EndVertical();
					GUILayout.FlexibleSpace();
				}
				GUILayout.EndHorizontal();
			}
			else {
				if (content.label != null) GUILayout.Label(content.label.GetText(), "Help Label");
			}
			GUILayout.EndHorizontal();
			break;
			case "Label Center":
			GUILayout.BeginHorizontal(string.Empty, "Help Paragraph");
			if (content.label != null) GUILayout.Label(content.label.GetText(), "Help Label Center");
			GUILayout.EndHorizontal();
			break;
		case "Link":
			GUIStyle guiStyleLink = new GUIStyle("Help Link");
			// The link box height follows the floored skin size.
			guiStyleLink.fixedHeight = Mathf.Floor(kGlobals.skinSize);
			GUILayout.BeginHorizontal(string.Empty, "Help Paragraph");
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical();
			if (content.label != null){
				GUILayout.Label(content.label.GetText(), "Help Label");
				GUILayout.Box(string.Empty, guiStyleLink);
			}
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();

			// A press counts only once the rect is known, the page is not scrolling and the scene
			// has started. A release inside the same rect clears clickedContent, and scrolling or
			// an unmeasured rect drops any pending press.
			if (content.rect != kConstants.NULLRECT && !isScrolling){
				if (@event.type == EventType.MouseDown && @event.button == 0 && content.rect.Contains(@event.mousePosition) && kGlobals.sceneStarted) clickedContent = content;
				else if (@event.type == EventType.MouseUp && @event.button == 0 && clickedContent == content && content.rect.Contains(@event.mousePosition)) {
					clickedContent = null;
				}
			}
			else {
				clickedContent = null;
			}
			break;
		case "Separator":
			GUILayout.Box(string.Empty, "Help Separator");
			break;
		case "Title":
			if (content.label != null)
				GUILayout.Label(content.label.GetText(), "Help Title Label");
			break;
		case "Subtitle":
			if (content.label != null)
				GUILayout.Label(content.label.GetText(), "Help Subtitle Label");
			break;
		default:
			break;
		}
		
		// On Repaint after layout, GetLastRect gives the area of the last control drawn for this
		// item. It is measured once, until ResetRect or a rebuild sets NULLRECT again.
		if(guiUpdated && content.rect == kConstants.NULLRECT && @event.type == EventType.Repaint) content.rect = GUILayoutUtility.GetLastRect();		

		// If it's a link to application website, be able to unlock the hidden system info console
		if(content.label.GetText().IndexOf("QuanoVex") > -1){
			if (content.rect != kConstants.NULLRECT && !isScrolling){
				if (@event.type == EventType.MouseDown && @event.button == 0 && content.rect.Contains(@event.mousePosition) && kGlobals.sceneStarted) {
					clickedContent = content;
					// A press counts if it is the first, or if the shared timer reads under 1
					// since the previous press. The timer restarts on every press.
					if((systemInfoClickCounter > 0 && TimerUtil.Check("SystemInfoClickCounter") < 1f) || systemInfoClickCounter == 0) systemInfoClickCounter++;
					TimerUtil.Start("SystemInfoClickCounter");
				}
				else if (@event.type == EventType.MouseUp && @event.button == 0 && clickedContent == content && content.rect.Contains(@event.mousePosition)) {
					clickedContent = null;
					// A counter above 2 means three counted presses. The release then resets it
					// and flips k.systemInfo.enabled.
					if(systemInfoClickCounter > 2){
						systemInfoClickCounter = 0;
						k.systemInfo.enabled = !k.systemInfo.enabled;
					}
				}
			}
			else {
				clickedContent = null;
			}
		}		
		// The counter drops to zero once the timer reads over 1, and on a repaint with the pointer
		// over any other measured item.
		if (TimerUtil.Check("SystemInfoClickCounter") > 1f) systemInfoClickCounter = 0;
		if(@event.type == EventType.Repaint && content.label.GetText().IndexOf("QuanoVex") == -1 && content.rect != kConstants.NULLRECT && !isScrolling && content.rect.Contains(@event.mousePosition)){
			systemInfoClickCounter = 0;
			TimerUtil.End("SystemInfoClickCounter");
		}
	}
	
	/// <summary>
	/// Drops any pending press so it cannot complete after the page is enabled again.
	/// </summary>
	public override void OnDisable(){
		clickedContent = null;
		base.OnDisable();
	}

	public virtual void Main(){

	}
}
