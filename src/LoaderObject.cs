/*
 * Only stores a GameObject and a kCameraControl reference and has no behaviour.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class LoaderObject : MonoBehaviour
{
	public GameObject @object;
	public kCameraControl cameraControl;
}
