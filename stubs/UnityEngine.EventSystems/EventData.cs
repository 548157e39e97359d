// Stand-in for UnityEngine.EventSystems event data and handler interfaces (engine UI events).
namespace UnityEngine.EventSystems {
	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
	public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

	public enum EventTriggerType {
		PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, Scroll = 7,
		UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14, Submit = 15, Cancel = 16
	}

	public class BaseEventData {
		readonly EventSystem m_EventSystem;
		bool m_Used;
		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
		public bool used { get { return m_Used; } }
		public void Use() { m_Used = true; }
		internal void Reset() { m_Used = false; }
		public GameObject selectedObject {
			get { return m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null; }
			set { if (m_EventSystem != null) m_EventSystem.SetSelectedGameObject(value, this); }
		}
	}

	public class PointerEventData : BaseEventData {
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public int pointerId;
		public Vector2 position;
		public Vector2 delta;
		public Vector2 pressPosition;
		public Vector2 scrollDelta;
		public InputButton button;
		public int clickCount;
		public float clickTime;
		public bool eligibleForClick;
		public bool dragging;
		public bool useDragThreshold = true;
		public GameObject pointerEnter;
		// As in the engine, a change of the pressed object keeps the one before (for the click count).
		GameObject press;
		public GameObject pointerPress { get { return press; } set { if (press == value) return; lastPress = press; press = value; } }
		public GameObject lastPress { get; internal set; }
		public GameObject rawPointerPress;
		public GameObject pointerDrag;
		public RaycastResult pointerCurrentRaycast;
		public RaycastResult pointerPressRaycast;
		public bool IsPointerMoving() { return delta.x != 0f || delta.y != 0f; }
		public bool IsScrolling() { return scrollDelta.x != 0f || scrollDelta.y != 0f; }
	}

	public struct RaycastResult {
		public GameObject gameObject;
		public int depth;
		public int sortingOrder;
		public float distance;
		public Vector3 worldPosition;
		public Vector2 screenPosition;
		/// <summary>
		/// Valid here whenever gameObject is set, unlike Unity, which also requires a raycaster
		/// module.
		/// </summary>
		public bool isValid { get { return gameObject != null; } }
		public void Clear() { this = default(RaycastResult); }
	}
}
