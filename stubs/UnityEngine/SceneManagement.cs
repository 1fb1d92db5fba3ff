// Stand-in for the Unity engine: scenes. With no scene files, a builder registered under a scene's
// name makes its objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }

        public GameObject[] GetRootGameObjects()
        {
            return GameObject.all.Where(go => go.transform.parent == null).ToArray();
        }
    }

    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static bool building;
        static string active = "", pending;

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        // The scene changes at the end of the frame.
        public static void LoadScene(string sceneName) { pending = sceneName; }

        // The old scene's objects are destroyed, the new one built, then its active objects wake.
        internal static void FinishLoad()
        {
            if (pending == null) return;
            active = pending;
            pending = null;
            foreach (var go in GetActiveScene().GetRootGameObjects()) go.DestroyTree();
            building = true;
            builders[active]();
            building = false;
            foreach (var go in GetActiveScene().GetRootGameObjects()) go.Wake();
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}
