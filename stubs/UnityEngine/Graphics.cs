// Stand-in for UnityEngine.Graphics (engine): drawing calls that draw nothing.
namespace UnityEngine {
	public static class Graphics {
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}
}
