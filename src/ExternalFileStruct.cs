using UnityEngine;

/// <summary>
/// A file that kExternal loads: its download and, for a picture, the texture it gave.
/// </summary>
public class ExternalFileStruct {
	public Texture2D texture;
	private DownloadStruct download;

	public virtual DownloadStruct GetDownload() {
		return download;
	}

	public virtual void SetDownload(DownloadStruct _download) {
		download = _download;
	}
}
