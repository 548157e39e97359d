// Stand-in for UnityEngine.EventSystems.EventSystem (engine UI events): selection, pointer raycast, mouse input processing and the device's clicks.
using System.Collections.Generic;

namespace UnityEngine.EventSystems {
	public class EventSystem : UIBehaviour {
		static EventSystem s_Current;
		public static EventSystem current { get { return s_Current; } set { s_Current = value; } }

		GameObject m_Selected;
		bool m_Selecting;
		public int pixelDragThreshold = 10;
		public GameObject firstSelectedGameObject;
		public GameObject currentSelectedGameObject { get { return m_Selected; } }

		protected virtual void OnEnable() { if (s_Current == null) s_Current = this; }
		protected virtual void OnDisable() { if (s_Current == this) s_Current = null; }
		protected virtual void Start() { if (firstSelectedGameObject != null && m_Selected == null) SetSelectedGameObject(firstSelectedGameObject); }

		public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) {
			if (m_Selecting || selected == m_Selected) return;
			m_Selecting = true;
			ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.deselectHandler);
			m_Selected = selected;
			ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.selectHandler);
			m_Selecting = false;
		}

		public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }
		public bool IsPointerOverGameObject(int pointerId) {
			Vector3 m = Input.mousePosition;
			return PointerTarget(new Vector2(m.x, m.y)) != null;
		}

		// Every raycast-target graphic under the point, topmost first.
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) {
			raycastResults.Clear();
			raycastResults.AddRange(UnityEngine.UI.GraphicRaycaster.RaycastScreen(eventData.position));
		}

		// The topmost UI object under a screen point, or null.
		public static GameObject PointerTarget(Vector2 screenPoint) {
			var hits = UnityEngine.UI.GraphicRaycaster.RaycastScreen(screenPoint);
			return hits.Count > 0 ? hits[0].gameObject : null;
		}

		// ---- mouse processing (the input module's part): hover, press, release, click, drag, scroll from Input each frame ----
		class ButtonState { public PointerEventData data; public bool down; }
		readonly ButtonState[] buttons = new ButtonState[3];
		GameObject hovered;
		Vector2 lastMouse;
		bool hasLastMouse;

		protected virtual void Update() {
			if (current != this) return;
			Vector3 m3 = Input.mousePosition;
			Vector2 pos = new Vector2(m3.x, m3.y);
			Vector2 delta = hasLastMouse ? pos - lastMouse : Vector2.zero;
			lastMouse = pos; hasLastMouse = true;
			var hits = UnityEngine.UI.GraphicRaycaster.RaycastScreen(pos);
			RaycastResult hit = hits.Count > 0 ? hits[0] : default(RaycastResult);
			for (int b = 0; b < 3; b++) {
				if (buttons[b] == null) buttons[b] = new ButtonState { data = new PointerEventData(this) { button = (PointerEventData.InputButton)b, pointerId = -1 - b } };
				PointerEventData d = buttons[b].data;
				d.Reset();
				d.position = pos; d.delta = delta; d.scrollDelta = Vector2.zero;
				d.pointerCurrentRaycast = hit;
			}
			PointerEventData left = buttons[0].data;
			SetHover(left, hit.gameObject);
			for (int b = 0; b < 3; b++) {
				// Edges, so a press and release within one frame still make a click.
				ButtonState s = buttons[b];
				bool pressed = Input.GetMouseButtonDown(b), released = Input.GetMouseButtonUp(b);
				if (pressed) { Press(s.data, hit.gameObject, pixelDragThreshold); s.down = true; }
				else if (s.down && Input.GetMouseButton(b)) Move(s.data, pixelDragThreshold);
				if (released && s.down) { Release(s.data, hit.gameObject); s.down = false; }
			}
			float wheel = Input.GetAxis("Mouse ScrollWheel");
			if (wheel != 0f && hit.gameObject != null) {
				left.scrollDelta = new Vector2(0f, wheel * 10f);
				ExecuteEvents.ExecuteHierarchy(hit.gameObject, left, ExecuteEvents.scrollHandler);
			}
		}

		void SetHover(PointerEventData d, GameObject target) {
			if (target == hovered) return;
			SendEnterExit(d, hovered, target);
			hovered = target;
		}

		// Exit to the old object and its parents, enter to the new one and its parents, below their common parent.
		static void SendEnterExit(PointerEventData d, GameObject from, GameObject to) {
			Transform common = null;
			if (from != null && to != null)
				for (Transform t = to.transform; t != null && common == null; t = t.parent)
					if (from.transform == t || from.transform.IsChildOf(t)) common = t;
			if (from != null)
				for (Transform t = from.transform; t != null && t != common; t = t.parent) ExecuteEvents.Execute(t.gameObject, d, ExecuteEvents.pointerExitHandler);
			d.pointerEnter = to;
			if (to != null)
				for (Transform t = to.transform; t != null && t != common; t = t.parent) ExecuteEvents.Execute(t.gameObject, d, ExecuteEvents.pointerEnterHandler);
		}

		static void Press(PointerEventData d, GameObject target, int threshold) {
			d.pressPosition = d.position;
			d.pointerPressRaycast = d.pointerCurrentRaycast;
			d.eligibleForClick = true;
			d.dragging = false;
			d.delta = Vector2.zero;
			GameObject press = ExecuteEvents.ExecuteHierarchy(target, d, ExecuteEvents.pointerDownHandler);
			if (press == null) press = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
			float now = Time.realtimeSinceStartup;
			if (press != null && press == d.lastPress && now - d.clickTime < 0.3f) d.clickCount++; else d.clickCount = 1;
			d.clickTime = now;
			d.pointerPress = press;
			d.rawPointerPress = target;
			d.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(target);
			if (d.pointerDrag != null) ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.initializePotentialDrag);
		}

		static float SqrDistance(Vector2 a, Vector2 b) { float x = a.x - b.x, y = a.y - b.y; return x * x + y * y; }

		static void Move(PointerEventData d, int threshold) {
			if (d.pointerDrag == null) return;
			if (!d.dragging) {
				if (d.useDragThreshold && SqrDistance(d.position, d.pressPosition) < threshold * threshold) return;
				ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.beginDragHandler);
				d.dragging = true;
				if (d.pointerPress != d.pointerDrag && d.pointerPress != null) {
					ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerUpHandler);
					d.eligibleForClick = false;
					d.pointerPress = null;
					d.rawPointerPress = null;
				}
			}
			if (d.delta.x != 0f || d.delta.y != 0f) ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.dragHandler);
		}

		static void Release(PointerEventData d, GameObject target) {
			ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerUpHandler);
			GameObject click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
			if (d.pointerPress != null && d.pointerPress == click && d.eligibleForClick) ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerClickHandler);
			else if (d.pointerDrag != null && d.dragging) ExecuteEvents.ExecuteHierarchy(target, d, ExecuteEvents.dropHandler);
			if (d.pointerDrag != null && d.dragging) ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.endDragHandler);
			d.eligibleForClick = false;
			d.pointerPress = null;
			d.rawPointerPress = null;
			d.dragging = false;
			d.pointerDrag = null;
		}

		// ---- the device stand-in's means: a pointer click or drag on a given or named UI object ----

		// The screen point at the centre of an object's rect.
		public static Vector2 ScreenCenter(GameObject go) {
			RectTransform rt = go.transform as RectTransform;
			if (rt == null) return Vector2.zero;
			Vector3[] c = new Vector3[4];
			rt.GetWorldCorners(c);
			Vector3 w = (c[0] + c[2]) * 0.5f;
			Canvas canvas = go.GetComponentInParent<Canvas>();
			Camera cam = (canvas != null && canvas.rootCanvas.renderMode == RenderMode.WorldSpace) ? canvas.rootCanvas.worldCamera : null;
			return RectTransformUtility.WorldToScreenPoint(cam, w);
		}

		// The active object of that name, preferring one that the pointer reaches at its centre.
		public static GameObject FindUIObject(string name) {
			GameObject first = null;
			foreach (RectTransform rt in Object.FindObjectsOfType<RectTransform>()) {
				GameObject go = rt.gameObject;
				if (!Named(go, name) || !go.activeInHierarchy) continue;
				if (first == null) first = go;
				GameObject top = PointerTarget(ScreenCenter(go));
				if (top != null && (top == go || top.transform.IsChildOf(go.transform))) return go;
			}
			return first;
		}

		// "Owner/child": the object named child below an object named Owner.
		static bool Named(GameObject go, string name) {
			int slash = name.IndexOf('/');
			if (slash < 0) return go.name == name;
			if (go.name != name.Substring(slash + 1)) return false;
			for (Transform t = go.transform.parent; t != null; t = t.parent) if (t.name == name.Substring(0, slash)) return true;
			return false;
		}

		// The device's clicks on named objects share one pointer, so two quick clicks on one object make a double click.
		static PointerEventData deviceData;
		static PointerEventData DeviceData(PointerEventData.InputButton button, Vector2 pos) {
			PointerEventData last = deviceData;
			deviceData = new PointerEventData(current) { button = button, pointerId = -1 - (int)button, position = pos };
			if (last != null && last.button == button) { deviceData.lastPress = last.lastPress; deviceData.clickTime = last.clickTime; deviceData.clickCount = last.clickCount; }
			return deviceData;
		}

		// Enter, down, up, click and exit on the object (and its parents, as a pointer does). True if something took the click or the press.
		public static bool SimulateClick(GameObject target, PointerEventData.InputButton button = PointerEventData.InputButton.Left) {
			if (target == null || !target.activeInHierarchy) return false;
			PointerEventData d = DeviceData(button, ScreenCenter(target));
			d.pointerCurrentRaycast = new RaycastResult { gameObject = target, screenPosition = d.position };
			SendEnterExit(d, null, target);
			Press(d, target, 0);
			GameObject press = d.pointerPress;
			GameObject click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
			Release(d, target);
			SendEnterExit(d, target, null);
			return press != null || click != null;
		}

		public static bool SimulateClick(string name, PointerEventData.InputButton button = PointerEventData.InputButton.Left) {
			GameObject target = FindUIObject(name);
			// As with a real pointer, the click lands on what is on top at the object's centre when that is a part of it.
			GameObject top = target != null ? PointerTarget(ScreenCenter(target)) : null;
			return SimulateClick(top != null && top.transform.IsChildOf(target.transform) ? top : target, button);
		}

		// Press on the object, drag in steps to a screen point, release there. True if something took the drag.
		public static bool SimulateDrag(GameObject target, Vector2 screenEnd, int steps = 5) {
			if (target == null || !target.activeInHierarchy) return false;
			Vector2 start = ScreenCenter(target);
			PointerEventData d = DeviceData(PointerEventData.InputButton.Left, start);
			SendEnterExit(d, null, target);
			Press(d, target, 0);
			// As on the device, the button is held over the frames of the drag (one after the press,
			// one after each move), so what polls the button (Input.GetButton) sees it down.
			Input.HoldMouseButton(0, true);
			PlayerLoop.RunFrame();
			d.useDragThreshold = false;
			Move(d, 0);
			bool took = d.pointerDrag != null;
			Vector2 last = start;
			steps = Mathf.Max(1, steps);
			for (int i = 1; i <= steps; i++) {
				float f = (float)i / steps;
				Vector2 p = new Vector2(start.x + (screenEnd.x - start.x) * f, start.y + (screenEnd.y - start.y) * f);
				d.position = p; d.delta = p - last; last = p;
				Move(d, 0);
				PlayerLoop.RunFrame();
			}
			Input.HoldMouseButton(0, false);
			GameObject under = PointerTarget(screenEnd);
			Release(d, under);
			SendEnterExit(d, target, null);
			return took;
		}
	}
}
