using UnityEngine;

/// <summary>
/// The scene's listener service (k.audioListener): tells whether a language has narration, i.e. an
/// ExternalAudio of the scene with a sound for it.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Audio/AudioListener")]
public class kAudioListener : kAsset {
	public virtual bool HasNarration(string languageId) {
		ExternalAudio[] externals = (ExternalAudio[])FindObjectsOfType<ExternalAudio>();
		for (int i = 0; i < externals.Length; i++) {
			if (externals[i].type == ExternalAudioType.Audio && externals[i].HasLanguage(languageId)) return true;
		}
		return false;
	}
}
