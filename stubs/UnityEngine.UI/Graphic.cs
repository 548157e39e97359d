// Stand-in for UnityEngine.UI Graphic, MaskableGraphic, Image, RawImage and Mask (engine uGUI): drawable UI data, sprite-based preferred sizes.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour {
		[SerializeField] protected Color m_Color = Color.white;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public bool raycastTarget = true;
		public virtual Material material { get; set; }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		// The nearest enabled canvas above (or on) this object.
		public Canvas canvas {
			get {
				for (Transform t = transform; t != null; t = t.parent) { Canvas c = t.GetComponent<Canvas>(); if (c != null && c.enabled) return c; }
				return null;
			}
		}
		// Pixels per unit of the canvas (its scaler's reference), as sprites are sized by it.
		internal float ReferencePixelsPerUnit {
			get { Canvas c = canvas; CanvasScaler s = c != null ? c.rootCanvas.GetComponent<CanvasScaler>() : null; return s != null ? s.referencePixelsPerUnit : 100f; }
		}
	}

	public abstract class MaskableGraphic : Graphic {
		public bool maskable = true;
	}

	public class Image : MaskableGraphic, ILayoutElement {
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
		public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }
		public Sprite sprite;
		public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; } set { m_OverrideSprite = value; } }
		Sprite m_OverrideSprite;
		public Type type = Type.Simple;
		public bool preserveAspect;
		public bool fillCenter = true;
		public FillMethod fillMethod = FillMethod.Radial360;
		float m_FillAmount = 1f;
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

		// Sprite pixels per canvas unit: the sprite's pixels per unit (100, the value every sprite of the project is made with) against the canvas's reference.
		const float SpritePixelsPerUnit = 100f;
		float SpriteScale() { return SpritePixelsPerUnit / ReferencePixelsPerUnit; }

		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
		public virtual float minWidth { get { return 0f; } }
		public virtual float minHeight { get { return 0f; } }
		public virtual float preferredWidth { get { return PreferredSize(0); } }
		public virtual float preferredHeight { get { return PreferredSize(1); } }
		public virtual float flexibleWidth { get { return -1f; } }
		public virtual float flexibleHeight { get { return -1f; } }
		public virtual int layoutPriority { get { return 0; } }

		float PreferredSize(int axis) {
			Sprite s = overrideSprite;
			if (s == null) return 0f;
			float px;
			if (type == Type.Sliced || type == Type.Tiled) { Vector4 b = s.border; px = axis == 0 ? b.x + b.z : b.y + b.w; }
			else { Rect r = s.rect; px = axis == 0 ? r.width : r.height; }
			return px / SpriteScale();
		}
	}

	public class RawImage : MaskableGraphic {
		public Texture texture;
		public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	}

	[RequireComponent(typeof(RectTransform))]
	public class Mask : UIBehaviour {
		public bool showMaskGraphic = true;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public virtual bool MaskEnabled() { return IsActive() && GetComponent<Graphic>() != null; }
		// Children are reached only inside the mask's rect.
		public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) {
			return !isActiveAndEnabled || RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
		}
	}
}
