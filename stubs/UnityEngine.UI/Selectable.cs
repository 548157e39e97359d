// Stand-in for UnityEngine.UI Selectable, Button, Slider, Scrollbar and InputField (engine uGUI): interactive controls driven by pointer events.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	/// <summary>
	/// Pointer-driven controls: Selectable tracks hover, press and selection, and Button, Slider
	/// and Scrollbar map pointer position onto values and anchors. InputField only holds text and
	/// mirrors it to its labels.
	/// </summary>
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler {
		public enum Transition { None = 0, ColorTint = 1, SpriteSwap = 2, Animation = 3 }
		/// <summary>
		/// No tint, sprite swap or animation is ever applied here on state changes, unlike Unity,
		/// which drives targetGraphic by this setting.
		/// </summary>
		public Transition transition = Transition.ColorTint;
		public Graphic targetGraphic;
		[SerializeField] bool m_Interactable = true;
		/// <summary>
		/// Turning this off leaves the object selected here, unlike Unity, which clears the
		/// EventSystem selection when it is the selected object.
		/// </summary>
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
		internal bool isPointerInside, isPointerDown, hasSelection;

		// Interactable by itself and by the canvas groups above it.
		public virtual bool IsInteractable() { return m_Interactable && CanvasGroup.Allows(transform, true); }

		public virtual void OnPointerDown(PointerEventData eventData) {
			if (eventData.button != PointerEventData.InputButton.Left) return;
			if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
			isPointerDown = true;
		}
		public virtual void OnPointerUp(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) isPointerDown = false; }
		public virtual void OnPointerEnter(PointerEventData eventData) { isPointerInside = true; }
		public virtual void OnPointerExit(PointerEventData eventData) { isPointerInside = false; }
		public virtual void OnSelect(BaseEventData eventData) { hasSelection = true; }
		public virtual void OnDeselect(BaseEventData eventData) { hasSelection = false; }

		// The pointer's position along a rect's axis, 0..1 (for sliders and scrollbars).
		internal static bool PointerAlong(RectTransform area, int axis, bool reversed, PointerEventData eventData, out float t) {
			t = 0f;
			if (area == null) return false;
			Canvas c = area.GetComponentInParent<Canvas>();
			Camera cam = (c != null && c.rootCanvas.renderMode == RenderMode.WorldSpace) ? c.rootCanvas.worldCamera : null;
			Vector2 local;
			if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(area, eventData.position, cam, out local)) return false;
			Rect r = area.rect;
			float size = axis == 0 ? r.width : r.height;
			if (size <= 0f) return false;
			t = Mathf.Clamp01((axis == 0 ? local.x - r.x : local.y - r.y) / size);
			if (reversed) t = 1f - t;
			return true;
		}

		// Stretches a rect across the other axis and sets its span along the axis.
		internal static void Span(RectTransform rt, int axis, float from, float to) {
			if (rt == null) return;
			Vector2 min = Vector2.zero, max = new Vector2(1f, 1f);
			if (axis == 0) { min.x = from; max.x = to; } else { min.y = from; max.y = to; }
			rt.anchorMin = min; rt.anchorMax = max;
		}
	}

	/// <summary>
	/// Only a left click invokes onClick here, unlike Unity, where a Submit event on the selected
	/// button also does.
	/// </summary>
	public class Button : Selectable, IPointerClickHandler {
		[System.Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
		public virtual void OnPointerClick(PointerEventData eventData) {
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) return;
			onClick.Invoke();
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class Slider : Selectable, IInitializePotentialDragHandler, IDragHandler {
		public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }
		[System.Serializable] public class SliderEvent : UnityEvent<float> { }
		public RectTransform fillRect;
		public RectTransform handleRect;
		public Direction direction = Direction.LeftToRight;
		public float minValue = 0f;
		public float maxValue = 1f;
		public bool wholeNumbers;
		float m_Value;
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();

		public virtual float value {
			get { return wholeNumbers ? Mathf.Round(m_Value) : m_Value; }
			set { Set(value, true); }
		}
		public float normalizedValue {
			get { return minValue == maxValue ? 0f : Mathf.Clamp01((value - minValue) / (maxValue - minValue)); }
			set { this.value = Mathf.Lerp(minValue, maxValue, value); }
		}
		public virtual void SetValueWithoutNotify(float input) { Set(input, false); }

		void Set(float input, bool notify) {
			float v = Mathf.Clamp(input, Mathf.Min(minValue, maxValue), Mathf.Max(minValue, maxValue));
			if (wholeNumbers) v = Mathf.Round(v);
			if (m_Value == v) { UpdateVisuals(); return; }
			m_Value = v;
			UpdateVisuals();
			if (notify) onValueChanged.Invoke(v);
		}

		int Axis { get { return (direction == Direction.LeftToRight || direction == Direction.RightToLeft) ? 0 : 1; } }
		bool Reversed { get { return direction == Direction.RightToLeft || direction == Direction.TopToBottom; } }
		RectTransform DragArea {
			get { RectTransform h = handleRect != null ? handleRect : fillRect; return h != null ? h.parent as RectTransform : transform as RectTransform; }
		}
		void SetFromPointer(float t) { normalizedValue = t; }

		/// <summary>
		/// The value jumps to the pointer even when the press lands on the handle, unlike Unity,
		/// which keeps the grabbed point of the handle under the pointer.
		/// </summary>
		public override void OnPointerDown(PointerEventData eventData) {
			base.OnPointerDown(eventData);
			float t;
			if (PointerValue(eventData, out t)) SetFromPointer(t);
		}
		bool PointerValue(PointerEventData eventData, out float t) {
			t = 0f;
			return eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable() && PointerAlong(DragArea, Axis, Reversed, eventData, out t);
		}
		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { eventData.useDragThreshold = false; }
		public virtual void OnDrag(PointerEventData eventData) { float t; if (PointerValue(eventData, out t)) SetFromPointer(t); }


		void UpdateVisuals() {
			float n = normalizedValue;
			if (fillRect != null) { if (Reversed) Span(fillRect, Axis, 1f - n, 1f); else Span(fillRect, Axis, 0f, n); }
			if (handleRect != null) { float p = Reversed ? 1f - n : n; Span(handleRect, Axis, p, p); }
		}
	}

	/// <summary>
	/// A press on the track outside the handle moves nothing here until a drag begins, unlike
	/// Unity, which pages the handle toward the pointer while held.
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	public class Scrollbar : Selectable, IInitializePotentialDragHandler, IDragHandler, IBeginDragHandler {
		public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }
		[System.Serializable] public class ScrollEvent : UnityEvent<float> { }
		public RectTransform handleRect;
		public Direction direction = Direction.LeftToRight;
		public int numberOfSteps;
		float m_Value, m_Size = 0.2f;
		public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();

		public float value {
			get { float v = m_Value; if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1); return v; }
			set { Set(value, true); }
		}
		public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); UpdateVisuals(); } }
		public virtual void SetValueWithoutNotify(float input) { Set(input, false); }

		void Set(float input, bool notify) {
			float before = value;
			m_Value = Mathf.Clamp01(input);
			UpdateVisuals();
			if (notify && before != value) onValueChanged.Invoke(value);
		}

		int Axis { get { return (direction == Direction.LeftToRight || direction == Direction.RightToLeft) ? 0 : 1; } }
		bool Reversed { get { return direction == Direction.RightToLeft || direction == Direction.TopToBottom; } }
		RectTransform DragArea { get { return handleRect != null ? handleRect.parent as RectTransform : transform as RectTransform; } }

		bool PointerValue(PointerEventData eventData, out float t) {
			t = 0f;
			return eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable() && PointerAlong(DragArea, Axis, Reversed, eventData, out t);
		}
		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { eventData.useDragThreshold = false; }
		public virtual void OnDrag(PointerEventData eventData) { float t; if (PointerValue(eventData, out t)) SetFromPointer(t); }
		float grab;
		// Keeps the grabbed point of the handle under the pointer.
		public virtual void OnBeginDrag(PointerEventData eventData) {
			float t;
			grab = 0f;
			if (PointerAlong(DragArea, Axis, Reversed, eventData, out t)) {
				float start = value * (1f - m_Size);
				if (t >= start && t <= start + m_Size) grab = t - start; else grab = m_Size * 0.5f;
			}
		}
		void SetFromPointer(float t) {
			float room = 1f - m_Size;
			value = room <= 0f ? 0f : Mathf.Clamp01((t - grab) / room);
		}

		void UpdateVisuals() {
			if (handleRect == null) return;
			float start = value * (1f - m_Size);
			if (Reversed) Span(handleRect, Axis, 1f - start - m_Size, 1f - start); else Span(handleRect, Axis, start, start + m_Size);
		}
	}

	public class InputField : Selectable {
		[System.Serializable] public class OnChangeEvent : UnityEvent<string> { }
		[System.Serializable] public class SubmitEvent : UnityEvent<string> { }
		public Text textComponent;
		public Graphic placeholder;
		string m_Text = string.Empty;
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		/// <summary>
		/// onEndEdit is never invoked here, since there is no typing or editing, unlike Unity,
		/// which fires it when editing ends.
		/// </summary>
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

		// The text shows in the text component; the placeholder shows while it is empty.
		public string text {
			get { return m_Text; }
			set {
				string v = value ?? string.Empty;
				bool changed = v != m_Text;
				m_Text = v;
				if (textComponent != null) textComponent.text = v;
				if (placeholder != null) placeholder.enabled = v.Length == 0;
				if (changed) onValueChanged.Invoke(v);
			}
		}
	}
}
