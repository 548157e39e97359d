using UnityEngine;

/// <summary>
/// Files bundled with the player for internal data access: the dbinit, config files and images.
/// </summary>
[System.Serializable]
public class InternalFileStruct {
	public TextAsset dbinit;
	public TextAsset[] configs = new TextAsset[0];
	public Texture2D[] images = new Texture2D[0];

	/// <summary>
	/// A config file by its file name, with or without its extension; null if none.
	/// </summary>
	public virtual TextAsset GetConfig(string fileName) {
		string bareName = System.IO.Path.GetFileNameWithoutExtension(fileName);
		for (int i = 0; i < configs.Length; i++) {
			if (configs[i] && (configs[i].name == fileName || configs[i].name == bareName)) return configs[i];
		}
		return null;
	}

	/// <summary>
	/// An image by its bare name; null if none.
	/// </summary>
	public virtual Texture2D GetImage(string name) {
		for (int i = 0; i < images.Length; i++) {
			if (images[i] && images[i].name == name) return images[i];
		}
		return null;
	}
}
