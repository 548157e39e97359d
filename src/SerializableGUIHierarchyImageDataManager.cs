/*
 * Converts a GUIHierarchyImageDataManager into serializable records. Each image entry becomes an
 * id plus left-to-right and right-to-left variants, each variant holds four sprite states, and
 * each state keeps its size and visual border. Setup copies the manager's id and scale and then
 * appends one record per image entry, so data flows from manager to image, then to direction, then
 * to sprite state.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]

public class GUIHierarchyImageSpriteStructSerialized
{
	//Properties
	public string path;
	public int width;
	public int height;
	public RectOffset visualBorder;
	
	//Constructors
	public GUIHierarchyImageSpriteStructSerialized ()
	{
	}
	
	/// <summary>
	/// Copies the size and border from the source struct; the RectOffset is a class, so the record
	/// shares the same instance rather than a clone.
	/// </summary>
	public GUIHierarchyImageSpriteStructSerialized (GUIHierarchyImageSpriteStruct imageSpriteStruct)
	{
		width = imageSpriteStruct.width;
		height = imageSpriteStruct.height;
		visualBorder = imageSpriteStruct.visualBorder;
	}
}

[System.Serializable]

public class GUIHierarchyImageDataStructSerialized
{
	//Properties
	public GUIHierarchyImageSpriteStructSerialized normal;
	public GUIHierarchyImageSpriteStructSerialized active;
	public GUIHierarchyImageSpriteStructSerialized hoverNormal;
	public GUIHierarchyImageSpriteStructSerialized hoverActive;

	//Constructors
	public GUIHierarchyImageDataStructSerialized ()
	{		
	}
	
	/// <summary>
	/// Builds one sprite record per state: normal, active and their two hover variants.
	/// </summary>
	public GUIHierarchyImageDataStructSerialized (GUIHierarchyImageDataStruct imageDataStruct)
	{
		normal = new GUIHierarchyImageSpriteStructSerialized (imageDataStruct.normal);
		active = new GUIHierarchyImageSpriteStructSerialized (imageDataStruct.active);
		hoverNormal = new GUIHierarchyImageSpriteStructSerialized (imageDataStruct.hoverNormal);
		hoverActive = new GUIHierarchyImageSpriteStructSerialized (imageDataStruct.hoverActive);
	}
}

[System.Serializable]

public class GUIHierarchyImageDataSerialized
{
	//Properties
	public string id;
	public GUIHierarchyImageDataStructSerialized ltr;
	public GUIHierarchyImageDataStructSerialized rtl;

	//Constructors
	public GUIHierarchyImageDataSerialized (GUIHierarchyImageData imageData)
	{
		ltr = new GUIHierarchyImageDataStructSerialized ();
		rtl = new GUIHierarchyImageDataStructSerialized ();
		
		// An empty id falls back to the entry's name, so the record stays identifiable when no id
		// was assigned; a null id is not equal to string.Empty and is kept as is.
		id = imageData.id == string.Empty ? imageData.name : imageData.id;
		ltr = new GUIHierarchyImageDataStructSerialized (imageData.ltr);
		rtl = new GUIHierarchyImageDataStructSerialized (imageData.rtl);
	}
}

[System.Serializable]

public class SerializableGUIHierarchyImageDataManagerPathRenameData
{
	//Properties
	public string from;
	public string to;
}

[System.Serializable]

public class SerializableGUIHierarchyImageDataManager : SerializableData
{
	//Properties
	public string id;
	public float imageScale = 1;
	public GUIHierarchyImageDataSerialized[] imageData;
	public SerializableGUIHierarchyImageDataManagerPathRenameData pathRenameData;
	
	//Constructors
	public SerializableGUIHierarchyImageDataManager ()
	{
		imageData = new GUIHierarchyImageDataSerialized[0];
		pathRenameData = new SerializableGUIHierarchyImageDataManagerPathRenameData ();
	}
	
	//Functions
	public virtual void Setup (GUIHierarchyImageDataManager _object)
	{
		id = _object.id;
		imageScale = _object.imageScale;			
		for (int i = 0; i < _object.imageData.Length; i++) {
			// Appends one converted record per image entry, growing the array by one on each pass;
			// records from earlier calls stay in front.
			imageData = (GUIHierarchyImageDataSerialized[])RuntimeServices.AddArrays (typeof(GUIHierarchyImageDataSerialized), imageData, new GUIHierarchyImageDataSerialized[]{new GUIHierarchyImageDataSerialized (_object.imageData [i])});
		}		
	}
	
	public virtual void Apply (GUIHierarchyImageDataManager _object)
	{
	}
	
	public override void ResetTransformList ()
	{
	}
}
