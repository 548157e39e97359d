// Stand-in for UnityEngine.Sprite (engine): a region of a texture with pivot and border.
namespace UnityEngine {
	public enum SpriteMeshType { FullRect = 0, Tight = 1 }

	public class Sprite : Object {
		// Public as in the engine version src was written for: CreateSprite(null) hands back such an empty sprite.
		public Sprite() { }
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect { get { return rect; } }
		public Vector2 pivot { get; private set; }
		public Vector4 border { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f, 0u, SpriteMeshType.Tight, Vector4.zero); }
		// pivot is given relative to the rect (0..1) and kept in pixels, as the engine does.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border) {
			if (texture == null) return null;
			Sprite s = new Sprite();
			s.texture = texture; s.rect = rect; s.border = border;
			s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			return s;
		}
	}
}
