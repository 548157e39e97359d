/*
 * Builds an edit-time inventory of GUI sprites for each skin and compares the skins with each
 * other. For each skin, inspector flags handled in Update either pull every LTR and RTL sprite
 * state from the skin's GUIHierarchyImageDataManager into GUISpriteDataInspectorImageStruct
 * entries or sort the manager's image data by id. Comparing skins copies each entry that one skin
 * has and another lacks into the other skin's missingImageStruct list. PrintCopyBatch logs mkdir
 * and copy commands that export every listed image path. GUISpriteDatabaseItem separately records
 * a texture or sprite together with its pixel size.
 */
using UnityEngine;
using System;
using System.Linq;
using Debug = UnityEngine.Debug;

[Serializable]
public class GUISpriteDataInspectorImageStruct {
	[HideInInspector]
	public string structId = string.Empty;
	public GUISpriteDataInspectorImageStructRTLVersion rtlVersion;
	public GUISpriteDataInspectorImageStructStateVersion stateVersion;
	public string imageName = string.Empty;
	public Sprite sprite;
	public Texture2D texture;
	public GUIHierarchyImageData imageData;
	public string imagePath = string.Empty;
	
	public GUISpriteDataInspectorImageStruct(string imageName, GUIHierarchyImageData imageData, GUIHierarchyImageSpriteStruct spriteStruct){
		structId = imageName;
		this.imageName = imageName;
		this.imageData = imageData;
		// The passed image data is changed in place: an empty id is filled from its GameObject
		// name before the names are compared.
		if(imageData.id == string.Empty)
			imageData.id = imageData.gameObject.name;
		// Names are compared after TrimImageName, so 'Close Hover' and 'Close RTL' both match an
		// id of 'Close'; a mismatch only logs a warning.
		if(! ImageNameEquals(imageData.id, this.imageName))
			Debug.LogWarning(imageData.id + " != " + imageName);
	}
	
	public virtual void SetTag(string tag){
		// Wraps the name in the tag on both sides, e.g. tag '***' and name 'Close' give
		// '***Close***'.
		structId = tag + imageName + tag;
	}
	
	public virtual void SetTag(string tag, string value){
		if(tag != string.Empty)
			structId = "<" + tag + ((value != string.Empty)? "=" + value:"") + ">" + imageName + "</" + tag + ">";
		else structId = imageName;
	}
	
	public virtual string TrimImageName(string imageName){
		// Each Replace removes every occurrence of the suffix anywhere in the name, so 'Close
		// Hover Active RTL' becomes 'Close'.
		imageName = imageName.Replace(" RTL",string.Empty);
		imageName = imageName.Replace(" LTR",string.Empty);
		imageName = imageName.Replace(" Enabled",string.Empty);
		imageName = imageName.Replace(" Disabled",string.Empty);
		imageName = imageName.Replace(" Hover",string.Empty);
		imageName = imageName.Replace(" Normal",string.Empty);
		imageName = imageName.Replace(" Active",string.Empty);
		return imageName;
	}
	
	public virtual bool ImageNameEquals(string imageName1, string imageName2){
		return TrimImageName(imageName1) == TrimImageName(imageName2);
	}
}

[Serializable]
public class GUISpriteDataInspectorSkinStruct {
	public string skinId;
	public string defaultPath;
	public GUIHierarchyImageDataManager imageDataManager;
	public bool getImageDataFromManager;
	public bool sortImageData;
	public GUISpriteDataInspectorImageStruct[] imageStruct = new GUISpriteDataInspectorImageStruct[0];
	public GUISpriteDataInspectorImageStruct[] missingImageStruct = new GUISpriteDataInspectorImageStruct[0];
	
	public virtual void AddMissingImageStruct(GUISpriteDataInspectorImageStruct _missingImageStruct){
		bool found = false;
		for(int i = 0; i < missingImageStruct.Length; i++){
			// Duplicates are detected by exact, untrimmed imageName, and the same struct reference
			// is stored rather than a copy.
			if(missingImageStruct[i].imageName == _missingImageStruct.imageName){
				found = true;
				break;
			}
		}
		if(!found)
			missingImageStruct = missingImageStruct.Concat(new GUISpriteDataInspectorImageStruct[]{_missingImageStruct}).ToArray();
	}
}

[Serializable]
[ExecuteInEditMode]
public class GUISpriteDataInspector : MonoBehaviour {
//variables

	public GUISpriteDataInspectorSkinStruct[] skinStruct = new GUISpriteDataInspectorSkinStruct[0];
	public bool compareSkinStructs;
	public bool mergeMissingSkinStructs;
	public bool printCopyBatch;
	
	/// <summary>
	/// Scratch arrays for SortImageData, rebuilt on each call.
	/// </summary>
	private GUIHierarchyImageData[] tempImageData;
	private string[] imageDataNames;


//functions
	protected virtual int CompareCameraNames(object item1, object item2) {
		// Serves as the comparer for sorting image data ids; both items must be strings, and the
		// ordering ignores case.
		string thisCameraName = (string)item1;
		string otherCameraName = (string)item2;
		return string.Compare(thisCameraName, otherCameraName, true);
	}
	
	public virtual void Start(){
		
	}
	
	public virtual void Update(){
		// Because the class runs in edit mode, these flags act as inspector buttons: each per-skin
		// flag and each global flag runs its action once and then clears itself.
		for(int i = 0; i < skinStruct.Length; i++){
			UpdateSkinStruct(skinStruct[i]);
		}
		if(compareSkinStructs){
			CompareSkinStructs();
			compareSkinStructs = false;
		}
		if(mergeMissingSkinStructs){
			MergeMissingSkinStructs();
			mergeMissingSkinStructs = false;
		}
		if(printCopyBatch){
			PrintCopyBatch();
			printCopyBatch = false;
		}
	}
	
	public virtual void PrintCopyBatch(){
		string batch = string.Empty;
		
		int i;
		int j;
		int k;
		string sourcePath = string.Empty;
		string destPath = string.Empty;
		string destDirPath = string.Empty;
		string[] destPathSplit = new string[0];
		for(i = 0; i < skinStruct.Length; i++){
			for(j = 0; j < skinStruct[i].imageStruct.Length; j++){
				// For a dataPath of 'C:/Proj/Assets' and an imagePath of 'Assets/UI/btn.png', the
				// source is 'C:/Proj/Assets/UI/btn.png' and the destination is
				// 'C:/Proj/_sprite_export/Assets/UI/btn.png'.
				sourcePath = Application.dataPath.Replace("Assets",string.Empty) + skinStruct[i].imageStruct[j].imagePath;
				destPath = Application.dataPath.Replace("Assets","_sprite_export/") + skinStruct[i].imageStruct[j].imagePath;
				destPathSplit = destPath.Split(new char[]{'/'});
				destDirPath = string.Empty;
				// Joins every path segment except the last, keeping a trailing slash, to get the
				// folder that mkdir must create, e.g. 'C:/Proj/_sprite_export/Assets/UI/'.
				for(k = 0; k < destPathSplit.Length - 1; k++){
					destDirPath = destDirPath + destPathSplit[k] + "/";
				}
				
				batch = batch + "mkdir \"" + destDirPath + "\"" + "\n";
				batch = batch + "copy ";
				batch = batch + "\"" + sourcePath + "\" ";
				batch = batch + "\"" + destPath + "\"" + "\n";
			}
		}
		
		// Forward slashes become backslashes only after all lines are built, and the batch text is
		// logged rather than written to disk.
		batch = batch.Replace("/","\\");
		Debug.Log(batch);
	}
	
	public virtual void CompareSkinStructs(){
		int i;
		int j;
		for(i = 0; i < skinStruct.Length; i++){
			for(j = 0; j < skinStruct.Length; j++){
				// Every ordered pair is compared, both (i, j) and (j, i), so each skin receives
				// the names that appear in any other skin.
				if(i != j)
					CompareSkinStructs(skinStruct[i], skinStruct[j]);
			}
		}
	}
	
	public virtual void MergeMissingSkinStructs(){}
	
	public virtual void CompareSkinStructs(GUISpriteDataInspectorSkinStruct skinStructBase, GUISpriteDataInspectorSkinStruct skinStructCompared){
		int j;
		int k;
		bool found;
		for(j = 0; j < skinStructBase.imageStruct.Length; j++){
			found = false;
			for(k = 0; k < skinStructCompared.imageStruct.Length; k++){
				// Matches on exact imageName, unlike the trimmed comparison used when structs are
				// created.
				if(skinStructBase.imageStruct[j].imageName == skinStructCompared.imageStruct[k].imageName){
					found = true;
					break;
				}
			}
			if(!found)
				skinStructCompared.AddMissingImageStruct(skinStructBase.imageStruct[j]);
		}
	}
	
	public virtual void UpdateSkinStruct(GUISpriteDataInspectorSkinStruct skinStruct){
		if(skinStruct.getImageDataFromManager){
			GetImageDataFromManager(skinStruct);
			skinStruct.getImageDataFromManager = false;
		}
		if(skinStruct.sortImageData){
			SortImageData(skinStruct);
			skinStruct.sortImageData = false;
		}
	}
	
	public virtual void SortImageData(GUISpriteDataInspectorSkinStruct skinStruct){
		if(skinStruct != null && skinStruct.imageDataManager != null){
			// Collects each image data id in manager order, duplicates included, before sorting.
			imageDataNames = new string[0];
			for(int i=0; i < skinStruct.imageDataManager.imageData.Length; i++){
				imageDataNames = imageDataNames.Concat(new string[]{skinStruct.imageDataManager.imageData[i].id}).ToArray();
			}
			kUtils.SelectionSort(imageDataNames, CompareCameraNames);
			tempImageData = new GUIHierarchyImageData[0];
			for(int j = 0; j < imageDataNames.Length; j++){
				for(int i = 0; i < skinStruct.imageDataManager.imageData.Length; i++){
					// Each sorted name is mapped back to the first data entry with that id
					// not yet taken, so entries sharing an id are all kept.
					if(imageDataNames[j] == skinStruct.imageDataManager.imageData[i].id && !tempImageData.Contains(skinStruct.imageDataManager.imageData[i])){
						tempImageData = tempImageData.Concat(new GUIHierarchyImageData[]{skinStruct.imageDataManager.imageData[i]}).ToArray();
						break;
					}
				}
			}
			// The manager's array is replaced by the reordered one.
			skinStruct.imageDataManager.imageData = tempImageData;
		}
	}
	
	public virtual void GetImageDataFromManager(GUISpriteDataInspectorSkinStruct skinStruct){
		if(skinStruct != null && skinStruct.imageDataManager != null){
			int i;
			for(i = 0; i < skinStruct.imageDataManager.imageData.Length; i++){
				// Each image data contributes up to eight sprites, four states for LTR and four
				// for RTL; AddImageStruct skips any state whose sprite struct is null or whose
				// name yields nothing.
				AddImageStruct(skinStruct, i, skinStruct.imageDataManager.imageData[i].ltr.normal);
				AddImageStruct(skinStruct, i, skinStruct.imageDataManager.imageData[i].ltr.active);
				AddImageStruct(skinStruct, i, skinStruct.imageDataManager.imageData[i].ltr.hoverNormal);
				AddImageStruct(skinStruct, i, skinStruct.imageDataManager.imageData[i].ltr.hoverActive);
				AddImageStruct(skinStruct, i, skinStruct.imageDataManager.imageData[i].rtl.normal);
				AddImageStruct(skinStruct, i, skinStruct.imageDataManager.imageData[i].rtl.active);
				AddImageStruct(skinStruct, i, skinStruct.imageDataManager.imageData[i].rtl.hoverNormal);
				AddImageStruct(skinStruct, i, skinStruct.imageDataManager.imageData[i].rtl.hoverActive);
			}
		}
	}
	
	public virtual string TrimImageName(string imageName){
		imageName = imageName.Replace(" RTL",string.Empty);
		imageName = imageName.Replace(" LTR",string.Empty);
		imageName = imageName.Replace(" Enabled",string.Empty);
		imageName = imageName.Replace(" Disabled",string.Empty);
		imageName = imageName.Replace(" Hover",string.Empty);
		imageName = imageName.Replace(" Normal",string.Empty);
		imageName = imageName.Replace(" Active",string.Empty);
		return imageName;
	}
	
	public virtual void AddImageStruct(GUISpriteDataInspectorSkinStruct skinStruct, int imageDataIndex, GUIHierarchyImageSpriteStruct spriteStruct){
		
		int i;
		bool found = false;
		if(spriteStruct != null){
			string imageName = GetImageName(spriteStruct);
			// A sprite whose name gives no text after the ') ' separator produces an empty name
			// and is not listed.
			if(imageName != string.Empty){
				GUISpriteDataInspectorImageStruct newImageStruct = null;
				for(i = 0; i < skinStruct.imageStruct.Length; i++){
					// An existing entry with the same exact name is reused, so a sprite shared by
					// several image data entries is listed once; a mismatch with the trimmed id is
					// only logged.
					if(skinStruct.imageStruct[i].imageName == imageName){
						if(TrimImageName(skinStruct.imageDataManager.imageData[imageDataIndex].id) != TrimImageName(imageName))
							Debug.Log(TrimImageName(skinStruct.imageDataManager.imageData[imageDataIndex].id) + " != " + imageName);
						newImageStruct = skinStruct.imageStruct[i];
						found = true;
						break;
					}
				}
				if(newImageStruct == null)
					newImageStruct = new GUISpriteDataInspectorImageStruct(imageName, skinStruct.imageDataManager.imageData[imageDataIndex], spriteStruct);
				
				if(newImageStruct != null){
					if(skinStruct != null){
						// An entry whose imagePath doesn't contain the skin's defaultPath is
						// marked with '***'. A newly created entry has an empty imagePath, so it
						// is marked unless defaultPath is empty, which matches every path.
						if(newImageStruct.imagePath.IndexOf(skinStruct.defaultPath) == -1)
							newImageStruct.SetTag("***");
					}
				}
				
				
				// Only new entries are appended; reused ones are already in the array and only
				// have their tag refreshed.
				if(!found)
					skinStruct.imageStruct = skinStruct.imageStruct.Concat(new GUISpriteDataInspectorImageStruct[]{newImageStruct}).ToArray();
			}
		}
	}
	
	public virtual string GetImageName(GUIHierarchyImageSpriteStruct spriteStruct){
		if(spriteStruct != null && spriteStruct.sprite != null){
			// Returns the second piece after splitting on ') ', e.g. '(12) Close Hover' gives
			// 'Close Hover'. RemoveEmptyEntries drops an empty leading piece, so ') Close' leaves
			// one piece and the result is empty.
			string[] nameSplit = spriteStruct.sprite.name.Split(new string[]{") "}, kConstants.VERY_LARGE_INT, System.StringSplitOptions.RemoveEmptyEntries);
			if(nameSplit.Length > 1)
				return nameSplit[1];
		}
		return string.Empty;
	}
	
	public virtual void Main(){}
}

[Serializable]
public class GUISpriteDatabaseItem {
	public string id;
	public Texture2D texture;
	public Sprite sprite;
	public int width;
	public int height;
	public RectOffset border;
	public RectOffset visualBorder;
	
	public GUISpriteDatabaseItem(Texture2D _texture){
		// Takes the id and the pixel size straight from the texture.
		id = _texture.name;
		texture = _texture;
		width = texture.width;
		height = texture.height;
	}
	
	public GUISpriteDatabaseItem(Sprite _sprite){
		id = _sprite.name;
		sprite = _sprite;
		// Width and height stay 0 when the sprite has no texture.
		if(sprite != null){
			texture = sprite.texture
			;
			if(texture != null){
				width = texture.width;
				height = texture.height;
			}
		}
	}
}
