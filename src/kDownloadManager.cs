using UnityEngine;

/// <summary>
/// Starts the downloads of the project's external files (over WWW: file:// or http://).
/// </summary>
public class kDownloadManager : kAsset {
	public virtual DownloadStruct CreateDownload(string url) {
		return new DownloadStruct(url);
	}
}
