using System.IO;
using UnityEngine;

/// <summary>
/// A narration sound downloaded from the project's data: each language names its file; Load
/// downloads the current language's file (once) into the AudioSource on this object, and
/// IsCompleted tells the players (kAnimationPlayer, kSoundPlayer) when it is there or failed.
/// </summary>
[System.Serializable]
[RequireComponent(typeof(AudioSource))]
[AddComponentMenu("Teltatix Assets NG/Dynamic/ExternalAudio")]
public class ExternalAudio : kAsset {
	public ExternalAudioType type = ExternalAudioType.Audio;
	public ExternalAudioLanguageData[] languages = new ExternalAudioLanguageData[0];
	/// <summary>Plays the sound when it has loaded, if Load was asked to play.</summary>
	public bool playOnLoad;

	protected ExternalAudioLanguageData loading;
	protected DownloadStruct download;
	protected string completedLanguageId;
	protected bool playWhenLoaded;

	public virtual void Update() {
		if (loading == null || download == null || !download.isDone) return;
		ExternalAudioLanguageData loaded = loading;
		loading = null;
		if (string.IsNullOrEmpty(download.error)) {
			string extension = Path.GetExtension(loaded.file).TrimStart('.');
			loaded.clip = download.GetAudioClip(false, false, kExternalAudioTypeExtensions.GetAudioType(extension));
			if (loaded.clip != null) loaded.clip.name = Path.GetFileNameWithoutExtension(loaded.file);
		} else Debug.LogError("ExternalAudio: " + loaded.file + ": " + download.error);
		download = null;
		completedLanguageId = loaded.id;
		if (loaded.id == GetLanguageId()) {
			SetAudioClip(loaded.clip);
			if (playWhenLoaded && loaded.clip != null) GetComponent<AudioSource>().Play();
		}
	}

	/// <summary>Loads the current language's sound; play: start it when loaded (with playOnLoad).</summary>
	public virtual void Load(bool play) {
		string languageId = GetLanguageId();
		ExternalAudioLanguageData data = GetLanguageData(languageId);
		playWhenLoaded = play && playOnLoad;
		if (data.clip != null || string.IsNullOrEmpty(data.file) || k.downloadManager == null) {
			loading = null;
			download = null;
			completedLanguageId = languageId;
			SetAudioClip(data.clip);
			if (playWhenLoaded && data.clip != null) GetComponent<AudioSource>().Play();
			return;
		}
		if (loading == data) return;
		loading = data;
		completedLanguageId = null;
		download = k.downloadManager.CreateDownload(k.dataSource.GetFileUrl(k.dataSource.GetProjectRelativePath(data.file)));
	}

	public virtual bool IsCompleted() {
		return loading == null && completedLanguageId == GetLanguageId();
	}

	/// <summary>The language's data; a language without one gets an empty entry.</summary>
	public virtual ExternalAudioLanguageData GetLanguageData(string languageId) {
		for (int i = 0; i < languages.Length; i++) {
			if (languages[i] != null && languages[i].id == languageId) return languages[i];
		}
		ExternalAudioLanguageData data = new ExternalAudioLanguageData(languageId);
		System.Array.Resize(ref languages, languages.Length + 1);
		languages[languages.Length - 1] = data;
		return data;
	}

	/// <summary>True when the language has a sound: a file to load or a clip.</summary>
	public virtual bool HasLanguage(string languageId) {
		for (int i = 0; i < languages.Length; i++) {
			if (languages[i] != null && languages[i].id == languageId && (!string.IsNullOrEmpty(languages[i].file) || (languages[i].clip != null && languages[i].clip.name != kConstants.DUMMY_AUDIO_CLIP_NAME))) return true;
		}
		return false;
	}

	public virtual void SetAudioClip(AudioClip clip) {
		GetComponent<AudioSource>().clip = clip;
	}

	protected virtual string GetLanguageId() {
		return kData.language != null ? kData.language.id : kGlobals.languageId;
	}
}
