using UnityEngine;

/// <summary>
/// One asset bundle that the render player loads for AssetBundleManager: the request (id, type,
/// caching and instancing options) and what the render player fills in (bundle, url, state).
/// </summary>
[System.Serializable]
public class AssetBundleContainer {
	public string id;
	public AssetBundleType type;
	public bool ignoreCaching;
	public bool createInstance;
	public bool unloadAfterInstantiate;
	/// <summary>Kept by RemoveContainer.</summary>
	public bool keepContainer = false;
	public bool isDone = false;
	public bool loadFailed = false;
	public AssetBundle assetBundle;
	public string bundleId = string.Empty;
	public string bundleUrl = string.Empty;
	public GameObject bundleInstance;

	public AssetBundleContainer(string _id, AssetBundleType _type, bool _ignoreCaching, bool _createInstance, bool _unloadAfterInstantiate) {
		id = _id;
		type = _type;
		ignoreCaching = _ignoreCaching;
		createInstance = _createInstance;
		unloadAfterInstantiate = _unloadAfterInstantiate;
	}
}
