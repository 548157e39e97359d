// Stand-in for the legacy 2D elements GUIElement, GUITexture, GUIText and GUILayer (engine): placed in viewport space, hit-tested by the camera's GUILayer.
namespace UnityEngine {
	public class GUIElement : Behaviour {
		// Screen pixels, y up.
		public virtual Rect GetScreenRect() { return new Rect(0f, 0f, 0f, 0f); }
	}

	public sealed class GUITexture : GUIElement {
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
		public Rect pixelInset;
		public RectOffset border = new RectOffset();

		// The transform's position is in viewport space, its scale a fraction of the screen, plus the pixel inset.
		public override Rect GetScreenRect() {
			float w = Screen.width, h = Screen.height;
			Vector3 p = transform.position, s = transform.localScale;
			return new Rect(p.x * w - s.x * w * 0.5f + pixelInset.x, p.y * h - s.y * h * 0.5f + pixelInset.y,
				s.x * w + pixelInset.width, s.y * h + pixelInset.height);
		}
	}

	public sealed class GUIText : GUIElement {
		public string text = string.Empty;
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAlignment alignment;
		public TextAnchor anchor;
		public float lineSpacing = 1f;
		public Color color = Color.white;
		Material mat;
		public Material material {
			get {
				if (mat == null) mat = font != null && font.material != null ? new Material(font.material) : new Material(Shader.Find("GUI/Text Shader"));
				return mat;
			}
			set { mat = value; }
		}

		// Size from the text rule (a character fontSize*0.6 wide, a line fontSize*1.2*lineSpacing high), placed by the anchor
		// at the transform's viewport position.
		public override Rect GetScreenRect() {
			int size = fontSize > 0 ? fontSize : font != null && font.fontSize > 0 ? font.fontSize : GUIStyle.DefaultFontSize;
			string[] lines = (text ?? string.Empty).Split('\n');
			int longest = 0;
			foreach (var l in lines) if (l.Length > longest) longest = l.Length;
			float tw = longest * size * 0.6f, th = lines.Length * size * 1.2f * lineSpacing;
			Vector3 p = transform.position;
			float x = p.x * Screen.width, y = p.y * Screen.height;
			int column = (int)anchor % 3, row = (int)anchor / 3;
			x -= column == 0 ? 0f : column == 1 ? tw * 0.5f : tw;
			y -= row == 0 ? th : row == 1 ? th * 0.5f : 0f;
			return new Rect(x, y, tw, th);
		}
	}

	public sealed class GUILayer : Behaviour {
		// The front-most enabled element (highest transform z) under the screen point that the camera's culling mask shows.
		public GUIElement HitTest(Vector3 screenPosition) {
			var camera = GetComponent<Camera>();
			GUIElement best = null;
			foreach (var e in Object.FindObjectsOfType<GUIElement>()) {
				if (!e.enabled) continue;
				if (camera != null && (camera.cullingMask & (1 << e.gameObject.layer)) == 0) continue;
				if (!e.GetScreenRect().Contains(new Vector2(screenPosition.x, screenPosition.y))) continue;
				if (best == null || e.transform.position.z > best.transform.position.z) best = e;
			}
			return best;
		}
	}
}
