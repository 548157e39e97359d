// Stand-in for UnityEngine.AssetBundle and AssetBundleRequest (engine): a named set of loaded objects.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class AssetBundle : Object {
		readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal AssetBundle() { }
		internal void Add(string assetName, Object asset) { assets[assetName] = asset; }

		public Object LoadAsset(string name, Type type) {
			Object o;
			return name != null && assets.TryGetValue(name, out o) && o != null && type.IsInstanceOfType(o) ? o : null;
		}
		// The load finishes at once; the request is still yielded on as in the engine.
		public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest(LoadAsset(name, type)); }
		public void Unload(bool unloadAllLoadedObjects) {
			if (unloadAllLoadedObjects) foreach (Object o in assets.Values) if (o != null) DestroyImmediate(o, true);
			assets.Clear();
			DestroyImmediate(this);
		}
	}

	public class AssetBundleRequest : CustomYieldInstruction {
		internal AssetBundleRequest(Object asset) { this.asset = asset; }
		public Object asset { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public override bool keepWaiting { get { return false; } }
	}
}
