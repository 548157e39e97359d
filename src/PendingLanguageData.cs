/*
 * Tracks one pending language resource: a loaded flag, its progress, its WWW request, and a
 * private DownloadStruct reached only through GetDownload and SetDownload.
 */
using UnityEngine;

[System.Serializable]

public class PendingLanguageData {

	public bool loaded = false;
	public float progress = 0.0f;
	public WWW www;

	private DownloadStruct download = null;

	public virtual DownloadStruct GetDownload () {
		return download;
	}

	public virtual void SetDownload (DownloadStruct _download) {
		download = _download;
	}

}
