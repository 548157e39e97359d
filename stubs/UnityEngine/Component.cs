// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (engine): owner object, lookups, enabled.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject gameObjectValue;

		public GameObject gameObject { get { return gameObjectValue; } internal set { gameObjectValue = value; } }
		public Transform transform { get { return gameObjectValue.transform; } }
		public override string name { get { return gameObjectValue.name; } set { gameObjectValue.name = value; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public string tag { get { return gameObjectValue.tag; } set { gameObjectValue.tag = value; } }

		public Component GetComponent(Type type) { return gameObjectValue.GetComponent(type); }
		public T GetComponent<T>() { return gameObjectValue.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObjectValue.GetComponent(type); }
		public Component[] GetComponents(Type type) { return gameObjectValue.GetComponents(type); }
		public T[] GetComponents<T>() { return gameObjectValue.GetComponents<T>(); }
		public Component[] GetComponentsInChildren(Type t) { return gameObjectValue.GetComponentsInChildren(t); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive) { return gameObjectValue.GetComponentsInChildren(t, includeInactive); }
		public Component GetComponentInParent(Type t) { return gameObjectValue.GetComponentInParent(t); }
		public T GetComponentInParent<T>() { return gameObjectValue.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { gameObjectValue.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObjectValue.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObjectValue.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectValue.SendMessage(methodName, value, options); }

		// Destroy of a component alone (not its object): OnDisable and OnDestroy, then it leaves the object.
		internal void DestroyNow() {
			if (destroyed) return;
			// In this stub, destroying a Transform destroys its whole object; Unity refuses to
			// destroy a Transform component on its own and logs an error instead.
			if (this is Transform) { gameObjectValue.DestroyNow(); return; }
			DestroyNow(gameObjectValue.registered && gameObjectValue.activeInHierarchy);
			gameObjectValue.components.Remove(this);
		}
		internal void DestroyNow(bool objectWasActive) {
			if (destroyed) return;
			if (this is MonoBehaviour mb) mb.OnDestroying(objectWasActive);
			destroyed = true;
		}

		static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();
		internal static Type FindTypeByName(string name) {
			if (typesByName.TryGetValue(name, out var found)) return found;
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies()) {
				Type[] types;
				try { types = asm.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
				foreach (var t in types) if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
				if (found != null) break;
			}
			typesByName[name] = found;
			return found;
		}
	}

	public class Behaviour : Component {
		internal bool enabledValue = true;
		public bool enabled {
			get { return enabledValue; }
			set {
				if (enabledValue == value) return;
				enabledValue = value;
				OnEnabledChanged();
			}
		}
		internal virtual void OnEnabledChanged() { }
		public bool isActiveAndEnabled { get { return enabledValue && !destroyed && gameObjectValue.activeInHierarchy; } }
	}
}
