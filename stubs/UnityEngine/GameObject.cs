// Stand-in for UnityEngine.GameObject (engine): active state, components, Find, messages by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object {
		// Every registered (scene) object; prefabs kept by Resources are not in it.
		internal static readonly List<GameObject> live = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool registered;
		internal bool isAsset;
		public int layer;
		string _tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components) {
			this.name = name;
			Type transformType = typeof(Transform);
			foreach (var t in components) if (typeof(Transform).IsAssignableFrom(t)) transformType = t;
			AddTransform(transformType);
			Register();
			foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}
		internal GameObject(string name, Type transformType, bool unregistered) {
			this.name = name;
			AddTransform(transformType);
		}
		void AddTransform(Type transformType) {
			var t = (Transform)CreateBlank(transformType);
			t.gameObject = this;
			components.Add(t);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any tag string is accepted here. Unity throws when the tag is not defined in the
		/// project's tag list.
		/// </summary>
		public string tag { get { return _tag; } set { _tag = value; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy {
			get {
				for (var t = transform; t != null; t = t.parent) if (!t.gameObject.activeSelfValue) return false;
				return true;
			}
		}
		// Legacy shortcuts that src uses; the types are the media helper's.
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		// Registers this object and its children as scene objects and wakes them when active.
		internal void Register() {
			var all = new List<GameObject>();
			CollectTree(all);
			foreach (var go in all) if (!go.registered) { go.registered = true; go.isAsset = false; live.Add(go); }
			if (activeInHierarchy) foreach (var go in all) if (go.activeInHierarchy) go.WakeComponents();
		}
		// Takes this object (and its children) out of the scene, as an asset that gets no messages.
		internal void MakeAsset() {
			var all = new List<GameObject>();
			CollectTree(all);
			foreach (var go in all) { go.registered = false; go.isAsset = true; live.Remove(go); }
		}
		internal void CollectTree(List<GameObject> list) {
			list.Add(this);
			foreach (var child in transform.children) child.gameObject.CollectTree(list);
		}
		internal void WakeComponents() {
			foreach (var c in components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) mb.OnBecameActive();
		}

		public void SetActive(bool value) {
			if (activeSelfValue == value) return;
			var all = new List<GameObject>();
			CollectTree(all);
			var before = new bool[all.Count];
			for (int i = 0; i < all.Count; i++) before[i] = all[i].activeInHierarchy;
			activeSelfValue = value;
			if (!registered) return;
			for (int i = 0; i < all.Count; i++) {
				var go = all[i];
				bool now = go.activeInHierarchy;
				if (now == before[i]) continue;
				if (now) go.WakeComponents();
				else foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) mb.OnBecameInactive();
			}
		}
		// Called by Transform when a reparent may change which objects are active in the hierarchy.
		internal static void ApplyActivationChange(List<GameObject> all, bool[] before) {
			for (int i = 0; i < all.Count; i++) {
				var go = all[i];
				if (!go.registered) continue;
				bool now = go.activeInHierarchy;
				if (now == before[i]) continue;
				if (now) go.WakeComponents();
				else foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) mb.OnBecameInactive();
			}
		}

		public Component AddComponent(Type componentType) {
			if (typeof(Transform).IsAssignableFrom(componentType)) {
				if (componentType == transform.GetType() || !typeof(Transform).IsAssignableFrom(componentType) || componentType == typeof(Transform)) return null;
				var nt = (Transform)CreateBlank(componentType);
				nt.gameObject = this;
				nt.TakeOver(transform);
				components[0] = nt;
				return nt;
			}
			var c = (Component)CreateBlank(componentType);
			if (c is MonoBehaviour) InitSerializedFields(c, 0);
			c.gameObject = this;
			components.Add(c);
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (rt != null && GetComponent(rt) == null) AddComponent(rt);
			if (registered && activeInHierarchy && c is MonoBehaviour mb) mb.OnBecameActive();
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) {
			var t = Component.FindTypeByName(className);
			if (t == null) { Debug.LogError("AddComponent: no component class named " + className); return null; }
			return AddComponent(t);
		}

		public Component GetComponent(Type type) {
			foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) {
			foreach (var c in components) if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public Component[] GetComponents(Type type) {
			var r = new List<Component>();
			foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) r.Add(c);
			return Typed(type, r);
		}
		// As in the engine, the array is of the asked type, so callers may cast it to that array type.
		internal static Component[] Typed(Type type, List<Component> r) {
			if (!typeof(Component).IsAssignableFrom(type)) return r.ToArray();
			var a = (Component[])Array.CreateInstance(type, r.Count);
			r.CopyTo(a);
			return a;
		}
		public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) {
			var r = new List<Component>();
			CollectInChildren(type, includeInactive, r);
			return Typed(type, r);
		}
		void CollectInChildren(Type type, bool includeInactive, List<Component> r) {
			if (!includeInactive && !activeInHierarchy) return;
			foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) r.Add(c);
			foreach (var child in transform.children) child.gameObject.CollectInChildren(type, includeInactive, r);
		}
		public Component GetComponentInParent(Type type) {
			for (var t = transform; t != null; t = t.parent) {
				if (!t.gameObject.activeInHierarchy) continue;
				var c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		internal static T[] Cast<T>(Component[] a) {
			var r = new T[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = (T)(object)a[i];
			return r;
		}

		public static GameObject Find(string name) {
			if (string.IsNullOrEmpty(name)) return null;
			if (name.Contains("/")) {
				bool rooted = name.StartsWith("/");
				var path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				if (slash < 0) {
					foreach (var go in live.ToArray()) if (!go.destroyed && go.name == path && go.activeInHierarchy && go.transform.parent == null) return go;
					return null;
				}
				var first = path.Substring(0, slash);
				foreach (var go in live.ToArray()) {
					if (go.destroyed || !go.activeInHierarchy || go.name != first) continue;
					if (rooted && go.transform.parent != null) continue;
					var t = go.transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (var go in live.ToArray()) if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public void SendMessage(string methodName) { Send(methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Send(methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, true, options); }
		void Send(string methodName, object value, bool withValue, SendMessageOptions options) {
			bool received = DeliverMessage(methodName, value, withValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		// Calls the named method on every behaviour of this object: with an argument, the overload whose
		// one parameter takes it, else the parameterless one; a method returning IEnumerator starts a coroutine.
		internal bool DeliverMessage(string methodName, object value, bool withValue) {
			bool received = false;
			foreach (var c in components.ToArray()) {
				if (c.destroyed || !(c is MonoBehaviour mb)) continue;
				if (!PlayerLoop.GetsMessages(mb)) continue;
				var m = withValue ? MessageCache.FindForValue(c.GetType(), methodName, value) : MessageCache.Parameterless(c.GetType(), methodName) ?? MessageCache.FindForValue(c.GetType(), methodName, null);
				if (m == null) continue;
				received = true;
				var ps = m.GetParameters();
				object result = MessageCache.Call(m, mb, ps.Length == 0 ? null : new object[] { value });
				if (result is IEnumerator e) mb.StartCoroutine(e);
			}
			return received;
		}

		internal void DestroyNow() {
			if (destroyed) return;
			foreach (var child in transform.children.ToArray()) child.gameObject.DestroyNow();
			bool wasActive = registered && activeInHierarchy;
			foreach (var c in components.ToArray()) c.DestroyNow(wasActive);
			destroyed = true;
			var p = transform.parent;
			if (p != null) p.children.Remove(transform);
			live.Remove(this);
			registered = false;
		}
	}

	// Reflection lookup of message methods (any visibility, exact name), cached per type.
	internal static class MessageCache {
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
		internal static MethodInfo[] All(Type type, string name) {
			if (cache.TryGetValue((type, name), out var ms)) return ms;
			var list = new List<MethodInfo>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
			ms = list.ToArray();
			cache[(type, name)] = ms;
			return ms;
		}
		internal static MethodInfo Parameterless(Type type, string name) {
			foreach (var m in All(type, name)) if (m.GetParameters().Length == 0) return m;
			return null;
		}
		internal static MethodInfo FindForValue(Type type, string name, object value) {
			foreach (var m in All(type, name)) {
				var ps = m.GetParameters();
				if (ps.Length != 1) continue;
				var pt = ps[0].ParameterType;
				if (value == null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsInstanceOfType(value)) return m;
			}
			return Parameterless(type, name);
		}
		internal static object Call(MethodInfo m, object target, object[] args) {
			try { return m.Invoke(target, args); } catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}
	}
}
