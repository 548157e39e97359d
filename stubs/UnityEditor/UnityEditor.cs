// Stand-in for the UnityEditor namespace: src only imports it (CreateTools.cs) and calls no editor member.
// A namespace of a referenced assembly exists only through a type in it, so it holds one internal marker.
namespace UnityEditor { internal static class NamespaceMarker { } }
