// Stand-in for the engine's player loop: one call runs one frame in the engine's message order.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public static class PlayerLoop {
		// Settings of the stand-in: the time one frame advances, and an edit-mode run (only [ExecuteInEditMode] scripts get messages).
		public static float frameStep = 1f / 30f;
		public static bool editMode;
		public static bool quitRequested;

		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		sealed class Timer { public MonoBehaviour owner; public string method; public float at, repeat; public bool cancelled; }
		static readonly List<Timer> timers = new List<Timer>();
		static readonly List<KeyValuePair<Object, float>> delayedDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Type, bool> editModeTypes = new Dictionary<Type, bool>();

		internal static bool GetsMessages(MonoBehaviour mb) {
			if (!editMode) return true;
			var t = mb.GetType();
			if (!editModeTypes.TryGetValue(t, out var yes)) editModeTypes[t] = yes = t.IsDefined(typeof(ExecuteInEditMode), false);
			return yes;
		}

		internal static List<MonoBehaviour> sceneLoading;

		// A scene load: the objects that build makes all exist (and are found) before any of them wakes;
		// then Awake and OnEnable run in the order their components were added.
		public static void LoadScene(Action build) {
			sceneLoading = new List<MonoBehaviour>();
			try {
				build();
			} finally {
				var pending = sceneLoading;
				sceneLoading = null;
				foreach (var mb in pending) mb.OnBecameActive();
			}
		}

		public static void RunFrame() {
			Input.BeginFrame();
			Time.Advance(frameStep);
			var snapshot = behaviours.ToArray();
			foreach (var mb in snapshot) {
				if (!mb.RunsInLoop || mb.started) continue;
				mb.started = true;
				mb.CallMessage("Start");
			}
			// FixedUpdate runs exactly once per frame here, whatever frameStep is. Unity runs it
			// as many times as Time.fixedDeltaTime fits into the time that has passed, which can
			// be zero or several.
			foreach (var mb in snapshot) if (mb.RunsInLoop && mb.started) mb.CallMessage("FixedUpdate");
			foreach (var mb in snapshot) if (mb.RunsInLoop && mb.started) mb.CallMessage("Update");
			RunCoroutines(false);
			RunTimers();
			Animation.UpdateAll();
			foreach (var mb in snapshot) if (mb.RunsInLoop && mb.started) mb.CallMessage("LateUpdate");
			Canvas.ForceUpdateCanvases();
			var withOnGUI = new List<MonoBehaviour>();
			foreach (var mb in behaviours.ToArray()) if (mb.RunsInLoop && mb.started && mb.HasMessage("OnGUI")) withOnGUI.Add(mb);
			GUI.RunFrame(withOnGUI);
			// In edit mode the scene view draws the gizmos of every enabled script, edit-mode or not.
			if (editMode) {
				Gizmos.icons.Clear();
				foreach (MonoBehaviour mb in Object.FindObjectsOfType(typeof(MonoBehaviour))) if (mb.isActiveAndEnabled) mb.CallMessage("OnDrawGizmos");
			}
			RunCoroutines(true);
			for (int i = delayedDestroys.Count - 1; i >= 0; i--) {
				if (delayedDestroys[i].Value > Time.time) continue;
				var o = delayedDestroys[i].Key;
				delayedDestroys.RemoveAt(i);
				Object.Destroy(o);
			}
			Object.FlushPendingDestroys();
			Input.EndFrame();
		}

		internal static void AddDelayedDestroy(Object o, float at) { delayedDestroys.Add(new KeyValuePair<Object, float>(o, at)); }

		// Coroutines.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (routine == null) return null;
			if (owner.destroyed || !owner.gameObject.registered || !owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(owner, routine);
			coroutines.Add(c);
			c.Advance();
			if (c.done) coroutines.Remove(c);
			return c;
		}
		static void RunCoroutines(bool endOfFrame) {
			foreach (var c in coroutines.ToArray()) {
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.Stop(); continue; }
				if (c.Ready(endOfFrame)) c.Advance();
			}
			// A coroutine waiting on one that finished in this pass goes on at once.
			for (bool progress = !endOfFrame; progress; ) {
				progress = false;
				foreach (var c in coroutines.ToArray())
					if (!c.done && c.WaitsOnFinished && c.Ready(false)) { c.Advance(); progress = true; }
			}
			coroutines.RemoveAll(c => c.done);
		}
		internal static void StopCoroutinesOf(MonoBehaviour owner) {
			foreach (var c in coroutines) if (ReferenceEquals(c.owner, owner)) c.Stop();
		}

		// Invoke timers (by Time.time).
		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat) {
			timers.Add(new Timer { owner = owner, method = method, at = Time.time + Math.Max(0f, delay), repeat = repeat });
		}
		internal static void CancelInvokes(MonoBehaviour owner) {
			foreach (var t in timers) if (ReferenceEquals(t.owner, owner)) t.cancelled = true;
			timers.RemoveAll(t => t.cancelled);
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method) {
			foreach (var t in timers) if (!t.cancelled && ReferenceEquals(t.owner, owner) && t.method == method) return true;
			return false;
		}
		static void RunTimers() {
			foreach (var t in timers.ToArray()) {
				if (t.cancelled) continue;
				if (t.owner.destroyed) { t.cancelled = true; continue; }
				if (Time.time < t.at) continue;
				if (t.repeat > 0f) t.at += t.repeat; else t.cancelled = true;
				if (!GetsMessages(t.owner)) continue;
				var m = MessageCache.Parameterless(t.owner.GetType(), t.method);
				if (m == null) { Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called."); continue; }
				var result = MessageCache.Call(m, t.owner, null);
				if (result is IEnumerator e) t.owner.StartCoroutine(e);
			}
			timers.RemoveAll(t => t.cancelled);
		}
	}
}
