using UnityEngine;

/// <summary>
/// Gives every managed camera a shared, initially untransformed target for camera input.
/// </summary>
[System.Serializable]
public class CameraSensorInterface : kAsset
{
    public Transform	cameraInputTransform;
    private GameObject	cameraInputTransformObj;

    //=====================================================
	// HIERARCHY METHODS
    //=====================================================	

	public virtual void Start()
	{
		/*
		 * Create a dummy camera input transform
		 * since we need a target for camera movement
		 */
		cameraInputTransformObj = new GameObject("cameraInputTransform");
		cameraInputTransform = cameraInputTransformObj.transform;
		// Placed under the temporary root, where other runtime objects go too.
		k.temporary.Attach(cameraInputTransform);

		for(int i=0; i<k.cameraManager.cameras.Length; i++)
		{
			k.cameraManager.cameras[i].SetCameraInputTransform(cameraInputTransform);
		}
	}

	public virtual void Update()
	{	
	}
}
