// Stand-in for UnityEngine.Object (engine): name, destroyed-as-null, Instantiate, Destroy, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		static int nextInstanceId = 1;
		internal int instanceId = nextInstanceId++;
		internal bool destroyed;
		internal bool destroyPending;
		string _name = "";
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Object> looseObjects = new List<Object>();

		public virtual string name { get { return _name; } set { _name = value ?? ""; } }

		public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return instanceId; }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		// Destroy takes effect at the end of the frame (PlayerLoop), DestroyImmediate at once.
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) {
			if (IsNull(obj)) return;
			if (t > 0f) { PlayerLoop.AddDelayedDestroy(obj, Time.time + t); return; }
			if (obj.destroyPending) return;
			obj.destroyPending = true;
			pendingDestroy.Add(obj);
		}
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// allowDestroyingAssets is ignored in this stub, while Unity refuses to destroy an asset
		/// unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) {
			if (IsNull(obj)) return;
			if (obj is GameObject go) go.DestroyNow();
			else if (obj is Component c) c.DestroyNow();
			else { obj.destroyed = true; looseObjects.Remove(obj); }
		}
		internal static void FlushPendingDestroys() {
			while (pendingDestroy.Count > 0) {
				var list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (var o in list) DestroyImmediate(o);
			}
		}

		public static Object FindObjectOfType(Type type) {
			var all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) {
			var result = new List<Object>();
			foreach (var go in GameObject.live.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) result.Add(go);
				foreach (var c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) result.Add(c);
			}
			foreach (var o in looseObjects) if (!o.destroyed && type.IsInstanceOfType(o)) result.Add(o);
			if (!typeof(Object).IsAssignableFrom(type)) return result.ToArray();
			// As in the engine, the array is of the asked type, so callers may cast it to that array type.
			var typed = (Object[])Array.CreateInstance(type, result.Count);
			result.CopyTo(typed);
			return typed;
		}
		public static T[] FindObjectsOfType<T>() where T : Object {
			var all = FindObjectsOfType(typeof(T));
			var result = new T[all.Length];
			for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
			return result;
		}

		public static Object Instantiate(Object original) { return Clone(original, null, false, default(Vector3), default(Quaternion)); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, default(Vector3), default(Quaternion)); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, default(Vector3), default(Quaternion)); }

		static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation) {
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is GameObject) && !(original is Component)) {
				var copy = (Object)original.MemberwiseClone();
				copy.instanceId = nextInstanceId++;
				copy.destroyPending = false;
				copy.name = original.name + "(Clone)";
				if (looseObjects.Contains(original)) looseObjects.Add(copy);
				return copy;
			}
			var srcRoot = original is GameObject g ? g : ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var newRoot = CloneTree(srcRoot, map);
			newRoot.name = srcRoot.name + "(Clone)";
			foreach (var pair in map) CopyFields(pair.Key, pair.Value, map);
			var t = newRoot.transform;
			if (parent != null) t.SetParent(parent, false);
			if (placed) { t.position = position; t.rotation = rotation; }
			newRoot.Register();
			return original is GameObject ? newRoot : map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map) {
			var go = new GameObject(src.name, src.transform.GetType(), true);
			go.layer = src.layer;
			go.tag = src.tag;
			go.activeSelfValue = src.activeSelfValue;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.CopyLocalFrom(src.transform);
			foreach (var c in src.components) {
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)CreateBlank(c.GetType());
				nc.gameObject = go;
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform) {
				var nchild = CloneTree(child.gameObject, map);
				nchild.transform.SetParentRaw(go.transform);
			}
			return go;
		}

		// As the engine's serializer does for a new script, serialized fields left null get an empty value
		// (strings, arrays, lists, serializable classes), so that scripts may use them at once.
		internal static void InitSerializedFields(object o, int depth) {
			if (depth > 7) return;
			for (var t = o.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!IsSerialized(f) || f.GetValue(o) != null) continue;
					var ft = f.FieldType;
					object v = null;
					if (ft == typeof(string)) v = string.Empty;
					else if (ft.IsArray && ft.GetArrayRank() == 1) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
					else if (ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && ft.Assembly != typeof(object).Assembly
						&& (ft.IsDefined(typeof(SerializableAttribute), false) || ft == typeof(RectOffset) || ft == typeof(GUIStyle) || ft == typeof(AnimationCurve))) {
						v = CreateBlank(ft);
						InitSerializedFields(v, depth + 1);
					}
					if (v != null) f.SetValue(o, v);
				}
		}

		internal static object CreateBlank(Type type) {
			try { return Activator.CreateInstance(type, true); } catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
		}

		// Engine-side fields are copied whole; a script's fields only when serialized (public or [SerializeField], not [NonSerialized]).
		static readonly Dictionary<Type, List<FieldInfo>> copyFieldCache = new Dictionary<Type, List<FieldInfo>>();
		static List<FieldInfo> FieldsToCopy(Type type) {
			if (copyFieldCache.TryGetValue(type, out var list)) return list;
			list = new List<FieldInfo>();
			var engine = typeof(Object).Assembly;
			for (var t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Transform) && t != typeof(GameObject); t = t.BaseType) {
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (t == typeof(Behaviour) || t == typeof(MonoBehaviour)) { if (f.Name == "enabledValue") list.Add(f); continue; }
					if (t.Assembly == engine || IsSerialized(f)) list.Add(f);
				}
			}
			copyFieldCache[type] = list;
			return list;
		}
		static bool IsSerialized(FieldInfo f) {
			if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField));
		}
		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map) {
			if (src is GameObject) return;
			foreach (var f in FieldsToCopy(src.GetType())) f.SetValue(dst, CloneValue(f.GetValue(src), map, 0));
		}
		static object CloneValue(object v, Dictionary<Object, Object> map, int depth) {
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
			if (v is string || depth > 7) return v;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum) return v;
			if (v is Array a) {
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) nl.Add(CloneValue(e, map, depth + 1));
				return nl;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsValueType && t.Assembly != typeof(Object).Assembly && !(v is Delegate)) {
				var nv = CreateBlank(t);
				for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (IsSerialized(f)) f.SetValue(nv, CloneValue(f.GetValue(v), map, depth + 1));
				return nv;
			}
			// A serializable struct is returned as it stands here, so lists or arrays inside it
			// stay shared with the original, where Unity's serializer would copy them. A public
			// field of a type Unity does not serialize, such as a dictionary, also gets the
			// original's instance here, where Unity would leave the clone with its own constructed
			// value.
			return v;
		}
	}
}
