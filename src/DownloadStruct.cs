using UnityEngine;
using System.Collections;

/// <summary>
/// One download, started when it is made: callers wait for it with WaitForDownload or poll isDone,
/// then read error, text, texture or the audio clip.
/// </summary>
public class DownloadStruct {
	private WWW www;

	public DownloadStruct(string url) {
		www = new WWW(url);
	}

	public bool isDone {
		get { return www.isDone; }
	}

	/// <summary>
	/// Null when the download succeeded.
	/// </summary>
	public string error {
		get { return www.error; }
	}

	public string text {
		get { return www.text; }
	}

	public Texture2D texture {
		get { return www.texture; }
	}

	public virtual AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) {
		return www.GetAudioClip(threeD, stream, audioType);
	}

	public virtual IEnumerator WaitForDownload() {
		yield return www;
	}
}
