// Stand-in for the UnityEngine.SceneManagement namespace (engine): src only imports it.
namespace UnityEngine.SceneManagement {
}
