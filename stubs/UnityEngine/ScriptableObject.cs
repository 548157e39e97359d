// Stand-in for UnityEngine.ScriptableObject (engine): a data object outside the scene, found by FindObjectsOfType.
namespace UnityEngine {
	public class ScriptableObject : Object {
		public ScriptableObject() { looseObjects.Add(this); }
	}
}
