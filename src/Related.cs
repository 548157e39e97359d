/*
 * Holds one entry of a related-content list (scene, image, link, video and the like), filled from
 * a JSON object and carrying display labels and layout rectangles. JsonToObject sets the text
 * fields, resolves a bare image name against a configured address prefix, and fills the labels.
 * When the data is right-to-left, it rewraps the title label to fit beside the image.
 * LanguageRelatedStruct groups such entries under one language id.
 */
using UnityEngine;
using LitJson;
using System;

public enum RelatedType {
	Scene,
	Image, 
	URL,
	Video,
	Sound,
	Tool,
	Clip,
	Microcurriculum,
}

[Serializable]
public class RelatedStruct {
	public string 		id;
	public RelatedType	type;
	public string 		category;
	public string 		title;
	public GUITextData	label;
	public string 		description;
	public GUITextData	descriptionLabel;
	public string		rawDescription;
	public string 		url;
	public Texture2D 	image;
	public string		imageUrl;
	
	/// <summary>
	/// Both rectangles start as kConstants.NULLRECT, and ResetRect returns rect to that value.
	/// </summary>
	public Rect			rect;
	public Rect			descriptionRect;
	public bool			descriptionUpdated;

	public RelatedStruct() {
		id = System.String.Empty;
		type = RelatedType.Scene;
		category = System.String.Empty;
		title = System.String.Empty;
		label = new GUITextData();
		description = System.String.Empty;
		descriptionLabel = new GUITextData();
		rawDescription = System.String.Empty;
		url = System.String.Empty;
		imageUrl = System.String.Empty;
		rect = kConstants.NULLRECT;
		descriptionRect = kConstants.NULLRECT;
		descriptionUpdated = true;
	}
	
	/// <summary>
	/// Gives the copy its own GUITextData for both labels, but shares the image texture.
	/// descriptionRect and descriptionUpdated are not copied, so they keep the defaults set by
	/// this().
	/// </summary>
	public RelatedStruct( RelatedStruct relatedStruct ) : this() {
		id = relatedStruct.id;
		type = relatedStruct.type;
		category = relatedStruct.category;
		title = relatedStruct.title;
		label = new GUITextData(relatedStruct.label);
		description = relatedStruct.description;
		rawDescription = relatedStruct.rawDescription;
		descriptionLabel = new GUITextData(relatedStruct.descriptionLabel);
		url = relatedStruct.url;
		image = relatedStruct.image;
		imageUrl = relatedStruct.imageUrl;
		rect = relatedStruct.rect;
	}
	
	/// <summary>
	/// The label is stored as the given reference, not copied, and type stays Scene.
	/// </summary>
	public RelatedStruct( string id, string category, string title, GUITextData label, string url, Texture2D image, string imageUrl ) : this() {
		this.id = id;
		this.category = category;
		this.title = title;
		this.label = label;
		this.url = url;
		this.image = image;
		this.imageUrl = imageUrl;
	}
	
	/// <summary>
	/// Reads one item of the related list, keyed by its id: title, description, category, url and
	/// image (a file name under settings/relatedImgAddress, or a full address). Missing keys stay empty.
	/// </summary>
	public virtual void JsonToObject(string _id, JsonData jsonData, RelatedType _type) {
		id = _id;
		type = _type;
		// With null data, only id and type change and every other field keeps its current value.
		if (jsonData == null) return;
		category = JsonString(jsonData, "category");
		title = JsonString(jsonData, "title");
		rawDescription = JsonString(jsonData, "description");
		description = rawDescription;
		url = JsonString(jsonData, "url");
		string imageName = JsonString(jsonData, "image");
		imageUrl = imageName;
		// dbinit is checked before service, and the prefix is joined by plain concatenation, so
		// prefix "P" and name "a.png" give "Pa.png". If neither source has the key, imageUrl stays
		// the bare name.
		if (!kUtils.StringEmpty(imageName) && !kUtils.HasProtocol(imageName)) {
			if (kJson.JsonContainsKey(kData.dbinit, "settings/relatedImgAddress")) imageUrl = kJson.JsonToString(kData.dbinit["settings"]["relatedImgAddress"]) + imageName;
			else if (kJson.JsonContainsKey(kData.service, "settings/relatedImgAddress")) imageUrl = kJson.JsonToString(kData.service["settings"]["relatedImgAddress"]) + imageName;
		}
		// Raw and display text both start as the title; ConvertRightToLeft may then replace only
		// the display text of the title label, never the description label.
		label.SetRawText(title);
		label.SetText(title);
		descriptionLabel.SetRawText(rawDescription);
		descriptionLabel.SetText(rawDescription);
		ConvertRightToLeft();
	}

	private static string JsonString(JsonData jsonData, string key) {
		return kJson.JsonContainsKey(jsonData, key) ? kJson.JsonToString(jsonData[key]) : string.Empty;
	}

	public virtual int GetWeight() { return 3; }
	
	public virtual void ResetRect() { rect = kConstants.NULLRECT; }
	private void ConvertRightToLeft()
    {
        GUISkin guiSkin = k.skinManager.GetCurrentGUISkin();
		// The width left for the title subtracts the label margins, then the image margins and
		// fixed width: 400 − (5+5) − (4+4+64) = 318.
		if ( guiSkin != null && k.data.IsRightToLeft() && !kUtils.StringEmpty(label.GetText()) ) {
     		GUIStyle   guiStyle = guiSkin.GetStyle("Related Image");
		    GUIStyle   guiStyleLabelRelated = guiSkin.GetStyle("Related Label");
		    int maxWidth = ((kPage)k.relatedPage).GetContentMaxWidth();
            maxWidth -= (guiStyleLabelRelated.margin.left + guiStyleLabelRelated.margin.right);
            maxWidth = (int)(maxWidth - (guiStyle.margin.left + guiStyle.margin.right + guiStyle.fixedWidth));
            label.SetText(kConverter.TextToRTL(label.GetText(), maxWidth, guiStyleLabelRelated));
        }

    }
}

[Serializable]
public class LanguageRelatedStruct
{
	public string langId;
	public RelatedStruct[] related;

	/// <summary>
	/// Starts with an empty array rather than null.
	/// </summary>
	public LanguageRelatedStruct(){
		langId = string.Empty;
		related = new RelatedStruct[0];
	}
}
