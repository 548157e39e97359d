/*
 * Holds inspector data for building and loading a bundle: target objects and a prefab for
 * creation, and the loaded instance with timing values for loading; the component itself only
 * allocates both containers.
 */
using UnityEngine;

[System.Serializable]
public class GUIHierarchyBundleBuilderCreateStruct{
	public GameObject[] targets;
	public object prefab;
	public bool createBundle;
	public GUIHierarchyBundleBuilderCreateStruct(){
		this.targets = new GameObject[0];
	}
}

[System.Serializable]
public class GUIHierarchyBundleBuilderLoadStruct{
	public GameObject bundleInstance;
	public float loadingTime;
	public float instantiateTime;
	public bool loadBundle;
	public GUIHierarchyBundleBuilderLoadStruct(){
	}
}

[System.Serializable]
[ExecuteInEditMode]
public class GUIHierarchyBundleBuilder : MonoBehaviour{
	public GUIHierarchyBundleBuilderCreateStruct createBundle;
	public GUIHierarchyBundleBuilderLoadStruct loadBundle;

    /// <summary>
    /// Creates both containers, so neither is null on a new component and targets starts empty.
    /// </summary>
    public GUIHierarchyBundleBuilder(){
		createBundle = new GUIHierarchyBundleBuilderCreateStruct();
		loadBundle = new GUIHierarchyBundleBuilderLoadStruct();
	}
}
