// Stand-in for the engine's audio (UnityEngine.AudioClip, AudioSource): sample data and a play position that follows the unscaled frame clock; no sound is output.
using System;

namespace UnityEngine {
	public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24 }
	public enum AudioSpeakerMode { Raw = 0, Mono = 1, Stereo = 2, Quad = 3, Surround = 4, Mode5point1 = 5, Mode7point1 = 6, Prologic = 7 }

	// The listener's global settings: the volume and pause of all sound.
	public class AudioListener : Behaviour {
		public static float volume { get; set; } = 1f;
		/// <summary>
		/// Only stored in this stub: AudioSource positions keep advancing while it is true, whereas
		/// in Unity setting it pauses playback of all audio sources.
		/// </summary>
		public static bool pause { get; set; }
	}

	// The audio output's settings.
	public static class AudioSettings {
		static int dspBufferLength = 1024, dspBufferCount = 4;
		public static AudioSpeakerMode speakerMode { get; set; } = AudioSpeakerMode.Stereo;
		public static void GetDSPBufferSize(out int bufferLength, out int numBuffers) { bufferLength = dspBufferLength; numBuffers = dspBufferCount; }
		public static void SetDSPBufferSize(int bufferLength, int numBuffers) { dspBufferLength = bufferLength; dspBufferCount = numBuffers; }
	}

	public class AudioClip : Object {
		float[] data = new float[0];
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			if (lengthSamples <= 0 || channels <= 0 || frequency <= 0) throw new ArgumentException("AudioClip.Create: length, channels and frequency must be greater than 0");
			AudioClip c = new AudioClip();
			c.name = name; c.samples = lengthSamples; c.channels = channels; c.frequency = frequency;
			c.data = new float[lengthSamples * channels];
			return c;
		}
		// Offsets are in samples (per channel); data holds interleaved channels.
		public bool GetData(float[] data, int offsetSamples) {
			if (data == null || channels == 0) return false;
			int start = offsetSamples * channels;
			for (int i = 0; i < data.Length; i++) {
				int j = start + i;
				data[i] = this.data.Length > 0 ? this.data[j % this.data.Length] : 0f;
			}
			return true;
		}
		public bool SetData(float[] data, int offsetSamples) {
			if (data == null || channels == 0) return false;
			int start = offsetSamples * channels;
			for (int i = 0; i < data.Length && this.data.Length > 0; i++) this.data[(start + i) % this.data.Length] = data[i];
			return true;
		}
	}

	public class AudioSource : Behaviour {
		AudioClip c;
		bool playing, paused;
		float pos, anchor;

		public AudioClip clip { get { return c; } set { if (value != c) { Stop(); c = value; } } }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get { return p; } set { Rebase(); p = value; } }
		float p = 1f;

		float Length { get { return c != null ? c.length : 0f; } }
		// The play position is worked out from the frame clock when read: no per-frame hook.
		void Rebase() {
			if (!playing) return;
			float t = pos + (Time.realtimeSinceStartup - anchor) * p;
			if (loop && Length > 0f) t %= Length;
			if (!loop && (t >= Length || t < 0f)) { playing = false; paused = false; t = 0f; }
			pos = t; anchor = Time.realtimeSinceStartup;
		}

		public float time {
			get { Rebase(); return pos; }
			set { Rebase(); pos = loop && Length > 0f ? value % Length : Mathf.Clamp(value, 0f, Length); anchor = Time.realtimeSinceStartup; }
		}
		public bool isPlaying { get { Rebase(); return playing; } }

		public void Play() {
			if (c == null) return;
			Rebase();
			if (playing) pos = 0f;
			playing = true; paused = false; anchor = Time.realtimeSinceStartup;
		}
		public void Pause() { Rebase(); if (playing) { playing = false; paused = true; } }
		public void Stop() { playing = false; paused = false; pos = 0f; }
	}
}
