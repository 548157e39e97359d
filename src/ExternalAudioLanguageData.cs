using UnityEngine;

/// <summary>
/// The sound of an ExternalAudio in one language: the file downloaded for it (a path in the
/// project's data) and the clip, loaded or given.
/// </summary>
[System.Serializable]
public class ExternalAudioLanguageData {
	public string id = string.Empty;
	public string file = string.Empty;
	public AudioClip clip;

	public ExternalAudioLanguageData(string _id) {
		id = _id;
	}

	/// <summary>A silent clip of the given length in seconds, for playing without narration.</summary>
	public virtual void CreateDummyClip(float length) {
		int frequency = 44100;
		clip = AudioClip.Create(kConstants.DUMMY_AUDIO_CLIP_NAME, Mathf.Max(1, (int)(length * frequency)), 1, frequency, false);
	}
}
