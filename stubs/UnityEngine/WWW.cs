// Stand-in for UnityEngine.WWW (engine): downloads over file:// (at once) and http(s):// (on a task), decoding images and Ogg/WAV sound.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	/// <summary>
	/// Starts loading in the constructor: file URLs at once, http and https ones on a background
	/// task, and anything else sets the error immediately. The error and bytes getters block on
	/// that task, and texture and audio decoding read those bytes.
	/// </summary>
	public class WWW : CustomYieldInstruction, IDisposable {
		static readonly HttpClient http = new HttpClient();
		readonly Task work;
		byte[] data;
		string err;

		public string url { get; private set; }

		public WWW(string url) {
			this.url = url;
			Uri uri;
			if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri)) { err = "<url> malformed"; return; }
			if (uri.IsFile) {
				try { data = File.ReadAllBytes(uri.LocalPath); }
				catch (Exception e) { err = e is FileNotFoundException || e is DirectoryNotFoundException ? "Couldn't open file " + uri.LocalPath : e.Message; }
			} else if (uri.Scheme == "http" || uri.Scheme == "https") {
				work = Task.Run(() => Fetch(uri));
			} else err = "Protocol not supported: " + uri.Scheme;
		}

		void Fetch(Uri uri) {
			try {
				using (HttpResponseMessage r = http.GetAsync(uri).GetAwaiter().GetResult()) {
					data = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			} catch (Exception e) {
				err = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		void Wait() { if (work != null) work.Wait(); }

		public bool isDone { get { return work == null || work.IsCompleted; } }
		/// <summary>
		/// Jumps from 0 to 1 here, while Unity reports fractional progress during a download.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public override bool keepWaiting { get { return !isDone; } }
		public string error { get { Wait(); return err; } }
		public byte[] bytes { get { Wait(); return data ?? new byte[0]; } }
		public string text { get { byte[] b = bytes; return System.Text.Encoding.UTF8.GetString(b); } }

		// Each read makes a new texture; bytes that are no image give the engine's small 8x8 placeholder.
		public Texture2D texture {
			get {
				Texture2D t = new Texture2D(2, 2);
				LoadImageIntoTexture(t);
				return t;
			}
		}
		public void LoadImageIntoTexture(Texture2D tex) {
			if (!tex.LoadImage(bytes)) {
				tex.Resize(8, 8);
				Color[] c = new Color[64];
				for (int i = 0; i < 64; i++) c[i] = new Color(1f, 0f, 0f, 1f);
				tex.SetPixels(c);
			}
		}

		/// <summary>
		/// Always logs an error and returns null in this stub, unlike Unity, which loads the bundle
		/// from the downloaded bytes.
		/// </summary>
		public AssetBundle assetBundle {
			get { Debug.LogError("The AssetBundle '" + url + "' can't be loaded because it was not built with the right version or build target."); return null; }
		}

		public AudioClip audioClip { get { return GetAudioClip(true); } }
		public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(threeD, false); }
		public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD, stream, AudioType.UNKNOWN); }
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) {
			byte[] b = bytes;
			if (b.Length == 0) return null;
			if (audioType == AudioType.UNKNOWN) {
				string ext = Path.GetExtension(new Uri(url).AbsolutePath).ToLowerInvariant();
				audioType = ext == ".ogg" ? AudioType.OGGVORBIS : ext == ".wav" ? AudioType.WAV : AudioType.UNKNOWN;
			}
			try {
				if (audioType == AudioType.OGGVORBIS) return DecodeOgg(b);
				if (audioType == AudioType.WAV) return DecodeWav(b);
			} catch (Exception e) { Debug.LogError("Error decoding audio from " + url + ": " + e.Message); return null; }
			Debug.LogError("Audio type " + audioType + " is not supported by this player: " + url);
			return null;
		}

		static AudioClip DecodeOgg(byte[] b) {
			using (NVorbis.VorbisReader r = new NVorbis.VorbisReader(new MemoryStream(b), true)) {
				int ch = r.Channels, freq = r.SampleRate;
				var all = new System.Collections.Generic.List<float>();
				float[] buf = new float[4096 * ch];
				int n;
				while ((n = r.ReadSamples(buf, 0, buf.Length)) > 0) for (int i = 0; i < n; i++) all.Add(buf[i]);
				int samples = all.Count / ch;
				if (samples == 0) return null;
				AudioClip c = AudioClip.Create("", samples, ch, freq, false);
				c.SetData(all.ToArray(), 0);
				return c;
			}
		}

		// PCM WAV, 8/16/24/32-bit integer or 32-bit float.
		static AudioClip DecodeWav(byte[] b) {
			if (b.Length < 12 || System.Text.Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || System.Text.Encoding.ASCII.GetString(b, 8, 4) != "WAVE") throw new InvalidDataException("not a WAV file");
			int pos = 12, format = 1, ch = 0, freq = 0, bits = 0;
			while (pos + 8 <= b.Length) {
				string id = System.Text.Encoding.ASCII.GetString(b, pos, 4);
				int size = BitConverter.ToInt32(b, pos + 4);
				int body = pos + 8;
				if (id == "fmt ") { format = BitConverter.ToInt16(b, body); ch = BitConverter.ToInt16(b, body + 2); freq = BitConverter.ToInt32(b, body + 4); bits = BitConverter.ToInt16(b, body + 14); }
				else if (id == "data") {
					if (ch <= 0 || bits <= 0) throw new InvalidDataException("WAV data before format");
					int bytesPer = bits / 8, count = Math.Min(size, b.Length - body) / bytesPer;
					float[] s = new float[count];
					for (int i = 0; i < count; i++) {
						int o = body + i * bytesPer;
						if (format == 3 && bits == 32) s[i] = BitConverter.ToSingle(b, o);
						else if (bits == 8) s[i] = (b[o] - 128) / 128f;
						else if (bits == 16) s[i] = BitConverter.ToInt16(b, o) / 32768f;
						else if (bits == 24) s[i] = ((b[o] << 8 | b[o + 1] << 16 | b[o + 2] << 24) >> 8) / 8388608f;
						else s[i] = BitConverter.ToInt32(b, o) / 2147483648f;
					}
					if (count / ch == 0) return null;
					AudioClip c = AudioClip.Create("", count / ch, ch, freq, false);
					c.SetData(s, 0);
					return c;
				}
				pos = body + size + (size & 1);
			}
			throw new InvalidDataException("WAV without data");
		}

		/// <summary>
		/// Does nothing here, while Unity aborts a running download.
		/// </summary>
		public void Dispose() { }

		public static string EscapeURL(string s) { return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+"); }
		public static string UnEscapeURL(string s) { return s == null ? null : Uri.UnescapeDataString(s.Replace("+", " ")); }
	}
}
