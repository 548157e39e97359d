/*
 * Captures a Camera's rendering settings and writes them back, layered between
 * SerializableTransformData and the camera control subclasses. The GameObject entry points pick
 * the Camera overloads when a Camera component exists and otherwise handle only the transform
 * level. The Camera overloads pass the object up first and then copy ten properties.
 */
using UnityEngine;

[System.Serializable]

public class SerializableCameraData : SerializableTransformData
{
	public Color backgroundColor;
	public CameraClearFlags clearFlags;
	public int cullingMask;
	public float depth;
	public float nearClipPlane;
	public float farClipPlane;
	public float fieldOfView;
	public bool hdr;
	public bool orthographic;
	public float orthographicSize;
	
	public override void Setup (GameObject _object)
	{
		if (_object.GetComponent <Camera> ()) {
			Setup (_object.GetComponent <Camera> ());
		} else {
			base.Setup (_object);
		}
	}
	
	public override void Apply (GameObject _object)
	{
		if (_object.GetComponent <Camera> ()) {
			Apply (_object.GetComponent <Camera> ());
		} else {
			base.Apply (_object);
		}
	}
	
	/// <summary>
	/// Subclasses reach this through base.Setup(GameObject) on their own object, so their camera
	/// fields come from that same object's Camera.
	/// </summary>
	public virtual void Setup (Camera cam)
	{
		base.Setup (cam.gameObject);
		backgroundColor = cam.backgroundColor;
		clearFlags = cam.clearFlags;
		cullingMask = cam.cullingMask;
		depth = cam.depth;
		nearClipPlane = cam.nearClipPlane;
		farClipPlane = cam.farClipPlane;
		fieldOfView = cam.fieldOfView;
		hdr = cam.hdr;
		orthographic = cam.orthographic;
		orthographicSize = cam.orthographicSize;
	}
	
	public virtual void Apply (Camera cam)
	{
		base.Apply (cam.gameObject);
		cam.backgroundColor = backgroundColor;
		cam.clearFlags = clearFlags;
		cam.cullingMask = cullingMask;
		cam.depth = depth;
		cam.nearClipPlane = nearClipPlane;
		cam.farClipPlane = farClipPlane;
		cam.fieldOfView = fieldOfView;
		cam.hdr = hdr;
		cam.orthographic = orthographic;
		cam.orthographicSize = orthographicSize;
	}
}
