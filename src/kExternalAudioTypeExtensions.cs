/*
 * Maps audio file extensions to Unity AudioType values through a static table, which GetAudioType
 * scans to return the first matching entry's type or AudioType.UNKNOWN.
 */
using System;
using UnityEngine;

[System.Serializable]
public class kExternalAudioTypeExtensions
{
	[System.NonSerialized]
	public static kExternalAudioTypeExtensions[] audioTypeExtensions = new kExternalAudioTypeExtensions[]{new kExternalAudioTypeExtensions("mp3", AudioType.MPEG)
		, new kExternalAudioTypeExtensions("ogg", AudioType.OGGVORBIS)
		, new kExternalAudioTypeExtensions("wav", AudioType.WAV)
		, new kExternalAudioTypeExtensions("aiff", AudioType.AIFF)
		, new kExternalAudioTypeExtensions("aif", AudioType.AIFF)
		, new kExternalAudioTypeExtensions("mod", AudioType.MOD)
		, new kExternalAudioTypeExtensions("it", AudioType.IT)
		, new kExternalAudioTypeExtensions("s3m", AudioType.S3M)
		, new kExternalAudioTypeExtensions("xm", AudioType.XM)
		, };
	public string extension = string.Empty;
	public AudioType audioType;

	public kExternalAudioTypeExtensions(string extension, AudioType audioType)
	{
		this.extension = extension;
		this.audioType = audioType;
	}

	/// <summary>
	/// Compares each entry through kUtils.StringsEqual with true as its third argument; for example
	/// "ogg" returns OGGVORBIS.
	/// </summary>
	public static UnityEngine.AudioType GetAudioType(string extension)
	{
		for (int i = 0; i < audioTypeExtensions.Length; i++)
		{
			if (kUtils.StringsEqual(audioTypeExtensions[i].extension, extension, true))
			{
				return audioTypeExtensions[i].audioType;
			}
		}
		// An unlisted extension such as "flac" ends here instead of throwing.
		return AudioType.UNKNOWN;
	}
}
