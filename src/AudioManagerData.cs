using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class AudioManagerData : MonoBehaviour
{
	public bool initialized;

	public float volume;

	public float rolloffScale;

	public float speedOfSound;

	public float dopplerFactor;

	public AudioSpeakerMode defaultSpeakerMode;

	public int dspBufferSize;

	public bool disableAudio;

	public virtual void Awake()
	{
		// In play mode, settings that were stored earlier are applied. In the editor, the current
		// settings are captured once, until initialized is set.
		if (Application.isPlaying)
		{
			if (initialized)
			{
				UseSettings();
			}
		}
		else if (!initialized)
		{
			StoreSettings();
		}
	}

	public virtual void Update()
	{
		// Update retries the same step every frame until initialized becomes true.
		if (!initialized)
		{
			if (Application.isPlaying)
			{
				UseSettings();
			}
			else
			{
				StoreSettings();
			}
		}
	}

	/// <summary>
	/// Applies the stored settings that the player can set at run time: volume, speaker mode, DSP
	/// buffer and the audio switch (rolloff scale, speed of sound and doppler factor are project
	/// settings only).
	/// </summary>
	public virtual void UseSettings()
	{
		AudioListener.volume = volume;
		AudioListener.pause = disableAudio;
		AudioSettings.speakerMode = defaultSpeakerMode;
		if (dspBufferSize > 0) AudioSettings.SetDSPBufferSize(dspBufferSize, 4);
		initialized = true;
	}

	public virtual void StoreSettings()
	{
		int numBuffers;
		volume = AudioListener.volume;
		disableAudio = AudioListener.pause;
		defaultSpeakerMode = AudioSettings.speakerMode;
		AudioSettings.GetDSPBufferSize(out dspBufferSize, out numBuffers);
		initialized = true;
	}

	public virtual void Main()
	{
	}
}
