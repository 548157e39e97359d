// Stand-in for the legacy animation system (UnityEngine.Animation, AnimationState, AnimationClip): clip states whose time follows the frame clock, and clip curves applied to fields and properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object {
		internal class Binding { public string path; public Type type; public string property; public AnimationCurve curve; }
		internal List<Binding> bindings = new List<Binding>();
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }

		// The clip lasts as long as its latest key.
		public float length {
			get {
				float l = 0f;
				foreach (Binding b in bindings) { Keyframe[] k = b.curve.keys; if (k.Length > 0 && k[k.Length - 1].time > l) l = k[k.Length - 1].time; }
				return l;
			}
		}

		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) {
			bindings.RemoveAll(b => b.path == relativePath && b.type == type && b.property == propertyName);
			if (curve != null) bindings.Add(new Binding { path = relativePath ?? "", type = type, property = propertyName, curve = curve });
		}
		public void ClearCurves() { bindings.Clear(); }
		public void SampleAnimation(GameObject go, float time) {
			var acc = new Dictionary<Binding, float[]>();
			Accumulate(acc, time, 1f);
			Animation.Write(go, acc);
		}
		internal void Accumulate(Dictionary<Binding, float[]> acc, float time, float weight) {
			foreach (Binding b in bindings) {
				Binding key = null;
				foreach (Binding k in acc.Keys) if (k.path == b.path && k.type == b.type && k.property == b.property) { key = k; break; }
				float[] v;
				if (key == null) { v = new float[2]; acc[b] = v; } else v = acc[key];
				v[0] += b.curve.Evaluate(time) * weight; v[1] += weight;
			}
		}
	}

	// A TrackedReference in the engine: not an Object, but tests true when it exists.
	public class AnimationState {
		internal Animation owner;
		bool on;
		float t, anchor, spd = 1f;
		bool endPending;
		public AnimationClip clip { get; private set; }
		public string name { get; set; }
		public float weight { get; set; }
		public WrapMode wrapMode { get; set; }
		public int layer { get; set; }

		internal AnimationState(Animation owner, AnimationClip clip, string name) {
			this.owner = owner; this.clip = clip; this.name = name; wrapMode = clip.wrapMode;
		}
		internal AnimationState CopyFor(Animation a) { var s = (AnimationState)MemberwiseClone(); s.owner = a; return s; }

		public static implicit operator bool(AnimationState s) { return s != null; }

		internal WrapMode Effective {
			get {
				WrapMode m = wrapMode != WrapMode.Default ? wrapMode : (owner != null ? owner.wrapMode : WrapMode.Default);
				return m == WrapMode.Default ? WrapMode.Once : m;
			}
		}
		// Time is worked out from the frame clock when read; a Once clip that runs out stops and rewinds.
		internal void Advance() {
			float now = Time.time;
			if (on) {
				t += (now - anchor) * spd;
				float len = length;
				if (Effective == WrapMode.Once && ((spd > 0f && t >= len) || (spd < 0f && t <= 0f))) {
					endPending = true; on = false; t = 0f;
				}
				// A clamped clip that a script reads past its end gets its last frame applied, as the
				// engine's animation update has by then (its time moves on only when it samples).
				else if (Effective == WrapMode.ClampForever && ((spd > 0f && t >= len) || (spd < 0f && t <= 0f))) endPending = true;
			}
			anchor = now;
		}
		public float time { get { Advance(); return t; } set { Advance(); t = value; } }
		public float normalizedTime {
			get { float l = length; return l > 0f ? time / l : 0f; }
			set { time = value * length; }
		}
		public float speed { get { return spd; } set { Advance(); spd = value; } }
		public bool enabled { get { Advance(); return on; } set { Advance(); on = value; } }
		public float length { get { return clip != null ? clip.length : 0f; } }

		// The clip time to sample: wrapped or clamped into the clip by the wrap mode.
		internal float SampleTime {
			get {
				float l = length, x = t;
				if (l <= 0f) return 0f;
				switch (Effective) {
					case WrapMode.Loop: x %= l; return x < 0f ? x + l : x;
					case WrapMode.PingPong: x %= 2f * l; if (x < 0f) x += 2f * l; return x > l ? 2f * l - x : x;
					default: return Mathf.Clamp(x, 0f, l);
				}
			}
		}
		// True once after a Once clip ran out, so its last frame still gets applied.
		internal bool TakeEnd() { bool e = endPending; endPending = false; return e; }
	}

	public class Animation : Behaviour, IEnumerable {
		static readonly List<Animation> all = new List<Animation>();
		List<AnimationState> states = new List<AnimationState>();
		bool started;
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public AnimationCullingType cullingType { get; set; }

		public Animation() { all.Add(this); }

		// States are this component's own; a copy made by Instantiate gets its own states.
		List<AnimationState> States {
			get {
				if (states.Count > 0 && states[0].owner != this) {
					var copy = new List<AnimationState>();
					foreach (AnimationState s in states) copy.Add(s.CopyFor(this));
					states = copy;
					if (!all.Contains(this)) all.Add(this);
				}
				return states;
			}
		}

		public AnimationState this[string name] {
			get { foreach (AnimationState s in States) if (s.name == name) return s; return null; }
		}
		public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName) {
			if (clip == null) return;
			List<AnimationState> list = States;
			list.RemoveAll(s => s.name == newName);
			list.Add(new AnimationState(this, clip, newName));
		}
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }

		public bool isPlaying { get { foreach (AnimationState s in States) if (s.enabled) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) {
			if (clip == null) return false;
			return Play(clip.name, mode);
		}
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		// A state that is already playing goes on from where it is; the others of its layer stop.
		public bool Play(string animation, PlayMode mode) {
			AnimationState state = this[animation];
			if (state == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState s in States) if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer)) StopState(s);
			state.enabled = true;
			state.weight = 1f;
			return true;
		}
		// Without blending, a cross-fade is a switch to the new state.
		public void CrossFade(string animation) { CrossFade(animation, 0.3f, PlayMode.StopSameLayer); }
		public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
		public void Blend(string animation) { Blend(animation, 1f, 0.3f); }
		public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }
		public void Blend(string animation, float targetWeight, float fadeLength) {
			AnimationState state = this[animation];
			if (state == null) return;
			state.enabled = true;
			state.weight = targetWeight;
		}

		static void StopState(AnimationState s) { s.enabled = false; s.time = 0f; }
		public void Stop() { foreach (AnimationState s in States) StopState(s); }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) StopState(s); }
		public void Rewind() { foreach (AnimationState s in States) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }

		// Applies the clips of the enabled states at their current times.
		public void Sample() {
			var acc = new Dictionary<AnimationClip.Binding, float[]>();
			foreach (AnimationState s in States) {
				bool ended = s.TakeEnd();
				if (!s.enabled && !ended) continue;
				if (s.clip == null || (s.weight <= 0f && !ended)) continue;
				s.clip.Accumulate(acc, ended ? (s.speed < 0f ? 0f : s.length) : s.SampleTime, s.weight > 0f ? s.weight : 1f);
			}
			if (acc.Count > 0) Write(gameObject, acc);
		}

		// Called once a frame by the frame loop: plays the default clip on the first frame, then samples.
		internal static void UpdateAll() {
			foreach (Animation a in all.ToArray()) {
				if (a.destroyed) { all.Remove(a); continue; }
				if (a.gameObject == null || !a.gameObject.registered || !a.isActiveAndEnabled) continue;
				if (!a.started) { a.started = true; if (a.playAutomatically && a.clip != null && a[a.clip.name] != null) a.Play(); }
				a.Sample();
			}
		}

		// Writes each curve's value into the named field or property ("localPosition.x", "m_LocalPosition.x", "animatedPivot.y", "m_IsActive").
		internal static void Write(GameObject root, Dictionary<AnimationClip.Binding, float[]> acc) {
			foreach (KeyValuePair<AnimationClip.Binding, float[]> e in acc) {
				AnimationClip.Binding b = e.Key;
				if (e.Value[1] <= 0f) continue;
				float value = e.Value[0] / e.Value[1];
				GameObject go = root;
				if (!string.IsNullOrEmpty(b.path)) { Transform t = root.transform.Find(b.path); if (t == null) continue; go = t.gameObject; }
				if (b.type == typeof(GameObject)) { if (b.property == "m_IsActive") go.SetActive(value > 0.5f); continue; }
				Component c = go.GetComponent(b.type);
				if (c == null) continue;
				string[] parts = b.property.Split('.');
				string member = parts[0].StartsWith("m_") && parts[0].Length > 2 ? char.ToLowerInvariant(parts[0][2]) + parts[0].Substring(3) : parts[0];
				SetMember(c, c.GetType(), member, parts.Length > 1 ? parts[1] : null, value);
			}
		}
		static void SetMember(object target, Type type, string member, string sub, float value) {
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			FieldInfo f = null; PropertyInfo p = null;
			for (Type t = type; t != null && f == null && p == null; t = t.BaseType) {
				f = t.GetField(member, flags | BindingFlags.DeclaredOnly);
				if (f == null) { p = t.GetProperty(member, flags | BindingFlags.DeclaredOnly); if (p != null && (!p.CanRead || !p.CanWrite)) p = null; }
			}
			if (f == null && p == null) return;
			Type mt = f != null ? f.FieldType : p.PropertyType;
			object v = f != null ? f.GetValue(target) : p.GetValue(target);
			if (sub == null) v = Convert(value, mt);
			else {
				FieldInfo sf = mt.GetField(sub, BindingFlags.Instance | BindingFlags.Public);
				if (sf == null) return;
				sf.SetValue(v, Convert(value, sf.FieldType));
			}
			if (f != null) f.SetValue(target, v); else p.SetValue(target, v);
		}
		static object Convert(float value, Type t) {
			if (t == typeof(bool)) return value > 0.5f;
			if (t == typeof(int)) return (int)Math.Round(value);
			if (t == typeof(double)) return (double)value;
			return value;
		}
	}
}
