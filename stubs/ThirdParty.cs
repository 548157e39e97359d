// Stand-in for third-party namespaces that src only imports (RTL text service, SimpleJSON, PlayMaker): no member is used.
// A namespace of a referenced assembly exists only through a type in it, so each holds one internal marker.
namespace RTLService { internal static class NamespaceMarker { } }
namespace SimpleJSON { internal static class NamespaceMarker { } }
namespace HutongGames.PlayMaker { internal static class NamespaceMarker { } }
