using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loads external files of the project (pictures of the pages) by id. When a file is loaded, the
/// event OnExternalLoaded goes out with (id, url, FileType, ExternalFileStruct).
/// </summary>
public class kExternal : kAsset {
	public static Dictionary<string, ExternalFileStruct> files = new Dictionary<string, ExternalFileStruct>();

	/// <summary>
	/// An address without a protocol is a file of the project's data folder. An id loads once.
	/// </summary>
	public virtual void LoadTexture(string url, string id) {
		if (files.ContainsKey(id)) return;
		ExternalFileStruct file = new ExternalFileStruct();
		if (!kUtils.HasProtocol(url)) url = k.dataSource.GetFileUrl(k.dataSource.GetProjectRelativePath(url));
		file.SetDownload(k.downloadManager.CreateDownload(url));
		files[id] = file;
		StartCoroutine(WaitForTexture(id, url, file));
	}

	private IEnumerator WaitForTexture(string id, string url, ExternalFileStruct file) {
		yield return StartCoroutine(file.GetDownload().WaitForDownload());
		if (!string.IsNullOrEmpty(file.GetDownload().error)) {
			k.events.DoDataLoadError(url, file.GetDownload().error);
			yield break;
		}
		file.texture = file.GetDownload().texture;
		k.events.DoCustomEvent("OnExternalLoaded", id, url, FileType.Texture, file);
	}

	public virtual ExternalFileStruct GetLoadById(string id) {
		ExternalFileStruct file;
		return files.TryGetValue(id, out file) ? file : null;
	}

	/// <summary>
	/// The file's download has finished and gave its texture.
	/// </summary>
	public virtual bool IsLoaded(string id) {
		ExternalFileStruct file = GetLoadById(id);
		return file != null && file.texture != null;
	}
}
