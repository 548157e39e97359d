using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class CameraViewSizeSettingsStruct
{
	/// <summary>
	/// Rebuilt on each update as the camera names followed by the view size, for example "Main Side
	/// 1", so it labels the entry in the inspector.
	/// </summary>
	[HideInInspector]
	public string name;
	public kCameraControl[] cameras = new kCameraControl[0];
	public float viewSize = 1;
}

//Serialize means that this class can be viewed in the inspector
//ExecuteInEditMode means that the class will run within the editor
[System.Serializable]
[ExecuteInEditMode]
public class CameraViewSizeSettingsLock : MonoBehaviour
{
	public CameraViewSizeSettingsStruct[] viewSizeSettings = new CameraViewSizeSettingsStruct[0];

	/// <summary>
	/// These updates run only while not playing, so the sizes stay in sync in the editor but are
	/// not reapplied at runtime.
	/// </summary>
	public virtual void Awake ()
	{
		//If we are running in the editor and not playing
		if(!Application.isPlaying)
		{
			UpdateViewSize();
		}
	}
	
	//This Update is for the Editor
	public virtual void Update ()
	{
		//If we are running in the editor and not playing
		if(!Application.isPlaying)
		{
			UpdateViewSize();
		}
	}
	
	public virtual void UpdateViewSize ()
	{
		for(int i = 0; i < viewSizeSettings.Length; i++)
		{
			// Cleared first so repeated editor updates don't keep appending names.
			viewSizeSettings[i].name = string.Empty;
			
			for(int j = 0; j < viewSizeSettings[i].cameras.Length; j++)
			{	
				// Each camera slot must be filled, or this throws while the editor is updating.
				viewSizeSettings[i].cameras[j].SetViewSize(viewSizeSettings[i].viewSize);
				viewSizeSettings[i].name += viewSizeSettings[i].cameras[j].name + " ";
			}
			
			viewSizeSettings[i].name += viewSizeSettings[i].viewSize;
		}
	}
		
	public virtual void Main(){}
}
