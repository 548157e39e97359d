// Stand-in for UnityEngine.MonoBehaviour (engine): lifecycle messages, coroutines, Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		/// <summary>
		/// The awoken flag is set once and never cleared. The onEnableDelivered flag pairs the
		/// messages: OnDisable is sent only after an OnEnable, and a second activation without a
		/// deactivation between them sends no second OnEnable.
		/// </summary>
		internal bool awoken, onEnableDelivered, started;
		internal int startFrame = -1;

		// The object became active in the hierarchy (or this was added to an active object): Awake, then OnEnable.
		internal void OnBecameActive() {
			if (destroyed || !gameObjectValue.registered || !gameObjectValue.activeInHierarchy) return;
			if (!PlayerLoop.GetsMessages(this)) return;
			if (PlayerLoop.sceneLoading != null) {
				if (!PlayerLoop.sceneLoading.Contains(this)) PlayerLoop.sceneLoading.Add(this);
				return;
			}
			if (!awoken) {
				awoken = true;
				PlayerLoop.behaviours.Add(this);
				CallMessage("Awake");
				if (destroyed || !gameObjectValue.activeInHierarchy) return;
			}
			if (enabledValue && !onEnableDelivered) {
				onEnableDelivered = true;
				CallMessage("OnEnable");
			}
		}
		internal void OnBecameInactive() {
			PlayerLoop.StopCoroutinesOf(this);
			if (onEnableDelivered) {
				onEnableDelivered = false;
				CallMessage("OnDisable");
			}
		}
		internal override void OnEnabledChanged() {
			if (destroyed || !gameObjectValue.registered || !gameObjectValue.activeInHierarchy) return;
			if (enabledValue) OnBecameActive();
			else if (onEnableDelivered) {
				onEnableDelivered = false;
				CallMessage("OnDisable");
			}
		}
		internal void OnDestroying(bool objectWasActive) {
			if (onEnableDelivered) {
				onEnableDelivered = false;
				CallMessage("OnDisable");
			}
			if (awoken) CallMessage("OnDestroy");
			PlayerLoop.StopCoroutinesOf(this);
			PlayerLoop.CancelInvokes(this);
			PlayerLoop.behaviours.Remove(this);
		}
		internal bool RunsInLoop { get { return !destroyed && awoken && PlayerLoop.GetsMessages(this) && enabledValue && gameObjectValue.registered && gameObjectValue.activeInHierarchy; } }

		// Invokes the named parameterless method by reflection if this class declares it; the IMGUI pass calls OnGUI through it.
		internal void CallMessage(string name) {
			var m = MessageCache.Parameterless(GetType(), name);
			if (m == null) return;
			var result = MessageCache.Call(m, this, null);
			// Any message that returns an IEnumerator is started as a coroutine here, Awake
			// included, unlike Unity, which refuses an Awake that is a coroutine.
			if (result is IEnumerator e) StartCoroutine(e);
		}
		internal bool HasMessage(string name) { return MessageCache.Parameterless(GetType(), name) != null; }

		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

		public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { PlayerLoop.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { PlayerLoop.CancelInvokes(this); }
		public bool IsInvoking(string methodName) { return PlayerLoop.IsInvoking(this, methodName); }
	}
}
