// Stand-in for the UnityEngine.SceneManagement namespace (engine): src only imports it.
// A namespace of a referenced assembly exists only through a type in it, so it holds one internal marker.
namespace UnityEngine.SceneManagement { internal static class NamespaceMarker { } }
