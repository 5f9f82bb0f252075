// Stand-in for Unity's UnityEngine.SceneManagement: a load asked for now takes effect at the next
// frame (Engine.Step), then sceneLoaded is raised so that the start can build the scene.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }

        // The roots of the loaded scene: the objects that DontDestroyOnLoad did not keep.
        public GameObject[] GetRootGameObjects()
        {
            return Engine.roots.FindAll(root => !root.keptOnLoad).ToArray();
        }
    }

    public static class SceneManager
    {
        public static UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.activeScene);
        }
    }
}
