// Stand-in for UnityEngine.SceneManagement: one active scene ("Main" until one is loaded); loading destroys nothing.
using System.IO;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        private readonly string scenePath;

        internal Scene(string path)
        {
            scenePath = path;
        }

        // Without scene files a scene's path is what it was loaded by (its name, for the first scene).
        public string path => scenePath ?? "";
        public string name => Path.GetFileNameWithoutExtension(path);
    }

    // There are no scene files: loading a scene makes it the active one (Single) and tells sceneLoaded, at once.
    public static class SceneManager
    {
        private const string FirstScene = "Main";
        private static Scene active = new Scene(FirstScene);

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var scene = new Scene(sceneName);
            if (mode == LoadSceneMode.Single)
                active = scene;
            sceneLoaded?.Invoke(scene, mode);
        }

        // Loads at once: the operation it returns is already done.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadScene(sceneName, mode);
            return new AsyncOperation();
        }

        // For the player's reset between runs: back to the first scene, with nobody listening.
        internal static void Reset()
        {
            active = new Scene(FirstScene);
            sceneLoaded = null;
        }
    }
}
