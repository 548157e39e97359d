// Stand-in for the UnityEditor namespace: custom inspectors (Editor, CustomEditor) that the editor host draws.
using System;

namespace UnityEditor {
	// A custom inspector: the host draws OnInspectorGUI for the selected object's component of the inspected type.
	public class Editor : UnityEngine.ScriptableObject {
		public UnityEngine.Object target;
		public virtual void OnInspectorGUI() { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CustomEditor : Attribute {
		public Type inspectedType;
		public CustomEditor(Type inspectedType) { this.inspectedType = inspectedType; }
	}
}
