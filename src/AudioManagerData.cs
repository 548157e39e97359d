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

	public virtual void UseSettings()
	{
	}

	public virtual void StoreSettings()
	{
	}

	public virtual void Main()
	{
	}
}
