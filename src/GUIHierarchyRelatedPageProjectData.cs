/*
 * Holds a flat copy of a related project's fields: ids, texts, labels and images. Either
 * constructor fills it: one from the GUI project data, including its Sprite, and one from a bare
 * RelatedStruct, which leaves image unset.
 */
using UnityEngine;

[System.Serializable]
public class GUIHierarchyRelatedPageProjectData {
	public string id = string.Empty;
	public string category = string.Empty;
	public string title = string.Empty;
	public string description = string.Empty;
	public string url = string.Empty;
	public GUITextData label = new GUITextData();
	public GUITextData descriptionLabel = new GUITextData();
	public Texture2D texture;
	/// <summary>
	/// Only the constructor that takes GUI project data sets this Sprite.
	/// </summary>
	public Sprite image;
	public string imageUrl = string.Empty;

	/// <summary>
	/// Labels and the Sprite come from the GUI data, while the text fields, texture and image URL
	/// come from its relatedStruct.
	/// </summary>
	public GUIHierarchyRelatedPageProjectData (GUIRelatedPageProjectData guiRelatedPageProjectData) {
		image = guiRelatedPageProjectData.image;
		label = guiRelatedPageProjectData.label;
		descriptionLabel = guiRelatedPageProjectData.descriptionLabel;
		id = guiRelatedPageProjectData.relatedStruct.id;
		category = guiRelatedPageProjectData.relatedStruct.category;
		title = guiRelatedPageProjectData.relatedStruct.title;
		description = guiRelatedPageProjectData.relatedStruct.description;
		url = guiRelatedPageProjectData.relatedStruct.url;
		texture = guiRelatedPageProjectData.relatedStruct.image;
		imageUrl = guiRelatedPageProjectData.relatedStruct.imageUrl;
	}

	/// <summary>
	/// Labels come straight from the struct, and image stays unassigned.
	/// </summary>
	public GUIHierarchyRelatedPageProjectData (RelatedStruct relatedStruct) {
		id = relatedStruct.id;
		category = relatedStruct.category;
		title = relatedStruct.title;
		description = relatedStruct.description;
		url = relatedStruct.url;
		label = relatedStruct.label;
		texture = relatedStruct.image;
		imageUrl = relatedStruct.imageUrl;
		label = relatedStruct.label;
		descriptionLabel = relatedStruct.descriptionLabel;
	}
}
