/*
 * Before each cull, publishes this camera's camera-to-world and world-to-camera matrices as global
 * shader matrices, in edit mode as well as in play.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode()]
public class pvSceneCameraHelper : MonoBehaviour
{
	public virtual void OnPreCull ()
	{
		UnityEngine.Shader.SetGlobalMatrix("_Camera2World", camera.cameraToWorldMatrix);
		UnityEngine.Shader.SetGlobalMatrix("_World2Camera", camera.worldToCameraMatrix);
	}
	
	public virtual void Main ()
	{
	}
	
} //class
