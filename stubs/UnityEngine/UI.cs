// A plain stand-in for the Unity engine: UI text and scene loading.
namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // At the end of the frame the scene is emptied and built again.
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}
