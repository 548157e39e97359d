using UnityEngine;

/// <summary>
/// Images bundled with the player for one language.
/// </summary>
[System.Serializable]
public class InternalFileLanguageStruct {
	public Texture2D[] images = new Texture2D[0];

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
