// Stand-in for UnityEngine.AnimationCurve and Keyframe (engine): keyed curves with Hermite interpolation.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct Keyframe {
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }

		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
	}

	[Serializable]
	public class AnimationCurve {
		readonly List<Keyframe> list = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
			float slope = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
		}

		// A copy, sorted by time; setting it replaces all keys.
		public Keyframe[] keys {
			get { return list.ToArray(); }
			set {
				list.Clear();
				if (value != null) list.AddRange(value);
				list.Sort((a, b) => a.time.CompareTo(b.time));
			}
		}
		public int length { get { return list.Count; } }
		public Keyframe this[int index] { get { return list[index]; } }

		// Returns the new key's index, or -1 when a key already sits at that time.
		public int AddKey(Keyframe key) {
			int i = 0;
			while (i < list.Count && list[i].time < key.time) i++;
			if (i < list.Count && list[i].time == key.time) return -1;
			list.Insert(i, key);
			return i;
		}
		// The new key gets the slope between its neighbours as tangents (flat at either end).
		public int AddKey(float time, float value) {
			int i = AddKey(new Keyframe(time, value));
			if (i < 0) return i;
			if (i > 0 && i < list.Count - 1) {
				Keyframe prev = list[i - 1], next = list[i + 1];
				float slope = (next.value - prev.value) / (next.time - prev.time);
				list[i] = new Keyframe(time, value, slope, slope);
			}
			return i;
		}
		public void RemoveKey(int index) { list.RemoveAt(index); }

		public float Evaluate(float time) {
			int n = list.Count;
			if (n == 0) return 0f;
			if (n == 1 || time <= list[0].time) return list[0].value;
			if (time >= list[n - 1].time) return list[n - 1].value;
			int i = 1;
			while (list[i].time < time) i++;
			Keyframe k0 = list[i - 1], k1 = list[i];
			float dt = k1.time - k0.time;
			if (dt <= 0f) return k1.value;
			// An infinite tangent makes a step: the value holds until the next key.
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
			float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f, h10 = s3 - 2f * s2 + s, h01 = -2f * s3 + 3f * s2, h11 = s3 - s2;
			return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
		}
	}
}
