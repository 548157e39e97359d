using UnityEngine;

/// <summary>
/// The control-button thumbnails that a bundle scene carries, named as in Resources:
/// THUMBNAIL_PREFIX + " " + button id.
/// </summary>
public class ThumbnailImageData : MonoBehaviour {
	public Texture2D[] thumbnails = new Texture2D[0];

	public virtual Texture2D GetThumbnailById(string id) {
		string name = kConstants.THUMBNAIL_PREFIX + " " + id;
		for (int i = 0; i < thumbnails.Length; i++)
			if (thumbnails[i] != null && thumbnails[i].name == name) return thumbnails[i];
		Debug.LogError(GetType().Name + " - no thumbnail: " + name);
		return null;
	}
}
