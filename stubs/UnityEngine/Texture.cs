// Stand-in for UnityEngine.Texture and Texture2D (engine): real pixel storage, PNG/JPG decoding and PNG encoding.
using System;
using System.IO;

namespace UnityEngine {
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

	public class Texture : Object {
		protected int w, h;
		public virtual int width { get { return w; } }
		public virtual int height { get { return h; } }
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public class Texture2D : Texture {
		Color[] pixels;
		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// The mipmap flag is ignored and only one level of pixels is kept. Unity allocates a mip
		/// chain when the flag is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			Init(width, height);
			this.format = format;
		}

		void Init(int width, int height) {
			w = Math.Max(0, width); h = Math.Max(0, height);
			pixels = new Color[w * h];
		}

		int Wrap(int v, int size) {
			if (size <= 0) return 0;
			if (wrapMode == TextureWrapMode.Repeat) { v %= size; return v < 0 ? v + size : v; }
			return v < 0 ? 0 : (v >= size ? size - 1 : v);
		}

		public Color GetPixel(int x, int y) {
			if (pixels.Length == 0) return new Color(0, 0, 0, 0);
			return pixels[Wrap(y, h) * w + Wrap(x, w)];
		}
		public void SetPixel(int x, int y, Color color) {
			if (x < 0 || y < 0 || x >= w || y >= h) return;
			pixels[y * w + x] = color;
		}
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) {
			if (colors == null || colors.Length < pixels.Length) throw new ArgumentException("Texture2D.SetPixels: array size is too small");
			Array.Copy(colors, pixels, pixels.Length);
		}
		// Pixels live in memory already: nothing to upload.
		public void Apply() { }

		public bool Resize(int width, int height) { Init(width, height); return true; }

		// Nothing is rendered, so the screen is blank (opaque black).
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) {
			int sw = (int)source.width, sh = (int)source.height;
			for (int j = 0; j < sh; j++) for (int i = 0; i < sw; i++) SetPixel(destX + i, destY + j, new Color(0, 0, 0, 1));
		}

		// Rows run bottom-up as in the engine; image files store them top-down.
		public bool LoadImage(byte[] data) {
			if (data == null || data.Length == 0) return false;
			StbImageSharp.ImageResult img;
			try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			if (img == null) return false;
			Init(img.Width, img.Height);
			byte[] d = img.Data;
			for (int y = 0; y < h; y++) {
				int src = (h - 1 - y) * w * 4;
				for (int x = 0; x < w; x++, src += 4) pixels[y * w + x] = new Color32(d[src], d[src + 1], d[src + 2], d[src + 3]);
			}
			return true;
		}

		public byte[] EncodeToPNG() {
			byte[] d = new byte[w * h * 4];
			for (int y = 0; y < h; y++) {
				int dst = (h - 1 - y) * w * 4;
				for (int x = 0; x < w; x++, dst += 4) {
					Color32 c = pixels[y * w + x];
					d[dst] = c.r; d[dst + 1] = c.g; d[dst + 2] = c.b; d[dst + 3] = c.a;
				}
			}
			using (MemoryStream ms = new MemoryStream()) {
				new StbImageWriteSharp.ImageWriter().WritePng(d, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
				return ms.ToArray();
			}
		}
	}
}
