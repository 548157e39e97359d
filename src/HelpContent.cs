/*
 * Turns one help-page JSON entry into a displayable item made of a text label, an optional image,
 * a style name and a layout rect. JsonToObject drives the whole path: it reads style and text,
 * then loads an image named by key or strips a leading "[id]" tag from the text, then fills
 * placeholders, and finally reflows the text for right-to-left display when OnGUI is in use. The
 * rect starts as kConstants.NULLRECT and is reset when content or image changes, so the page
 * measures it again. tempText is scratch space reused by every step.
 */
using UnityEngine;
using LitJson;
using Debug = UnityEngine.Debug;

[System.Serializable]
public class HelpContent{
	public GUITextData label;
	public string imageId;
	public Texture2D image;
	public string style;
	public Rect rect;
	public string tempText;
	
	public HelpContent(){
		label = new GUITextData();
		imageId = string.Empty;
		style = string.Empty;
		rect = kConstants.NULLRECT;
		tempText = string.Empty;
	}
	
	/// <summary>
	/// Every step sits in one try, so a missing key logs one error and leaves the later steps
	/// undone. The order matters: image parsing reads the label set here, placeholders see text
	/// with the image tag already removed, and RTL wrapping needs both the final text and the image
	/// width.
	/// </summary>
	public virtual void JsonToObject(JsonData jsonData){
		if (jsonData != null){
			try {
				ResetRect();

				if (kJson.JsonContainsKey(jsonData, "nolang_style")) style = kJson.JsonToString(jsonData["nolang_style"]);
				else style = kJson.JsonToString(jsonData["style"]);

				if (kJson.JsonContainsKey(jsonData, "text")) tempText = kJson.JsonToString(jsonData["text"]);
				tempText = tempText.Trim();
				label = new GUITextData();
				label.SetNewText(tempText);
				
				// "nolang_image" takes precedence, and the text is then not scanned for an "[id]"
				// tag.
				if (kJson.JsonContainsKey(jsonData, "nolang_image")) {
					imageId = kJson.JsonToString(jsonData["nolang_image"]);
					LoadImage();
				}
				else ParseImage();
				
				ReplaceVariables();
				
				if (k.service.UsingOnGUI()) ConvertRightToLeft();
			} catch (System.Exception) {
				Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE_LANG);
			}
		}
	}
	
	/// <summary>
	/// The path is built from the development skin prefix and loaded with Resources.Load, or from
	/// the current skin prefix through the skin manager. Any exception is swallowed, and image
	/// keeps its previous value.
	/// </summary>
	public virtual void LoadImage(){
		if (!kUtils.StringEmpty(imageId)) {
			try {
				ResetRect();
				
				string prefix = string.Empty;
				SkinStruct skinStruct = kSkinManager.skin;
				
				if (kService.skinManager.developmentSkin) {
					prefix = kConstants.SKIN_GUI_HELP + "/" + kService.skinManager.developmentSkinPrefix + kConstants.HELP_IMAGE_PREFIX + " ";
					image = (Texture2D)Resources.Load(prefix + imageId, typeof(Texture2D));
				}
				else {
					prefix = skinStruct.prefix + kConstants.HELP_IMAGE_PREFIX + " ";
					image = k.skinManager.LoadAsset(prefix + imageId, typeof(Texture2D)) as Texture2D;
				}
			} catch (System.Exception) {
				
			}
		}
	}
	
	public virtual void ResetRect(){
		rect = kConstants.NULLRECT;
	}
	
	private void ParseImage(){
		if (label != null){
			if(label.GetRawText() != string.Empty) tempText = label.GetRawText();
			else tempText = label.GetText();
			// Only a tag at the very start counts. Example: "[logo] Welcome" has "]" at index 5,
			// so imageId is "logo" and the stored text becomes "Welcome".
			if (!kUtils.StringEmpty(tempText) && tempText.Length > 1 && tempText.IndexOf("[") == 0 && tempText.IndexOf("]") > 0){
				imageId = tempText.Substring(1, tempText.IndexOf("]") - 1);
				tempText = tempText.Replace("[" + imageId + "]", string.Empty).Trim();
				LoadImage();
				label.SetRawText(tempText);
			}
		}
	}
	
	/// <summary>
	/// Each placeholder is replaced on its own. If its data lookup fails, an error is logged and
	/// that placeholder stays in the text while the others are still replaced.
	/// </summary>
	private void ReplaceVariables(){
		if (label != null) {
			if(label.GetRawText() != string.Empty) tempText = label.GetRawText();
			else tempText = label.GetText();
			
			// Email Link
			try {
				if(tempText.IndexOf(kConstants.HELP_REPLACE_EMAILLINK) > -1) tempText = tempText.Replace(kConstants.HELP_REPLACE_EMAILLINK, kJson.JsonToString(kData.service["links"]["email"]));
			} catch (System.Exception) {
				Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE_LANG);
			}
			// Asset version
			if(tempText.IndexOf(kConstants.HELP_REPLACE_VERSION_ASSET) > -1) tempText = tempText.Replace(kConstants.HELP_REPLACE_VERSION_ASSET, kService.ASSETS_VERSION);

			// DBInit title
			try {
				if(tempText.IndexOf(kConstants.HELP_REPLACE_TITLE_3D) > -1) tempText = tempText.Replace(kConstants.HELP_REPLACE_TITLE_3D, kJson.JsonToString(kData.language.dbinit["title"]));
			} catch (System.Exception) {
				Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT_LANG);
			}

			// 3D Software Version
			try {
				if(tempText.IndexOf(kConstants.HELP_REPLACE_VERSION_3D) > -1) tempText = tempText.Replace(kConstants.HELP_REPLACE_VERSION_3D, kJson.JsonToString(kData.dbinit["version"]));
			} catch (System.Exception) {
				Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT);
			}
			
			label.SetNewText(tempText);
		}
	}
	
	private void ConvertRightToLeft(){
		if (label != null){
			GUISkin guiSkin = kService.skinManager.GetCurrentGUISkin();
			tempText = label.GetRawText();
			// Runs only with a skin, an RTL language and non-empty raw text.
			if (guiSkin && kService.data.IsRightToLeft() && !kUtils.StringEmpty(tempText)){
				GUIStyle guiStyleParagraph = guiSkin.GetStyle("Help Paragraph");
				GUIStyle guiStyleLabel = guiSkin.GetStyle("Help Label");
				GUIStyle guiStyleImage = guiSkin.GetStyle("Help Floated Image");
				// Example: a content width of 600, paragraph margins of 10 and 10, image margins
				// of 5 and 5 and a 64-pixel-wide image leave 600 - 20 - 74 = 506 for the text.
				int containerMaxWidth = kService.helpPage.GetContentMaxWidth();
				containerMaxWidth -= (guiStyleParagraph.margin.left + guiStyleParagraph.margin.right);
				if (image) containerMaxWidth -= (guiStyleImage.margin.left + guiStyleImage.margin.right) + image.width;
				
				// Do not process labels with links.
				if (tempText.IndexOf("@") <= -1) label.SetText(kConverter.TextToRTL(tempText, containerMaxWidth, guiStyleLabel), guiStyleLabel.fontSize, containerMaxWidth);
			}
		}
	}
}
