// Stand-in for UnityEngine.RenderTexture (engine): a render target that holds its size and settings; nothing is drawn into it.
namespace UnityEngine {
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, ARGBFloat = 11 }

	public class RenderTexture : Texture {
		bool created;
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public int antiAliasing { get; set; } = 1;
		public static RenderTexture active { get; set; }

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) {
			w = width; h = height; this.depth = depth; this.format = format;
		}
		/// <summary>
		/// This only sets a flag and returns true, while Unity allocates the texture's GPU memory
		/// here.
		/// </summary>
		public bool Create() { created = true; return true; }
		public void Release() { created = false; }
		public bool IsCreated() { return created; }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(width, height, depthBuffer, format); }
		public static void ReleaseTemporary(RenderTexture temp) { temp.Release(); }
	}
}
