// Stand-in for Unity (UnityEngine.SceneManagement): one loaded scene at a time, built by the
// host's function for it and replaced at the end of the frame in which a load is asked for.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static (string name, Action build)[] scenes;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool loading;
        private static Scene active;
        private static AsyncOperation pending;
        private static int pendingIndex;

        public static int sceneCount => 1;

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static Scene GetSceneAt(int index)
        {
            return active;
        }

        public static bool SetActiveScene(Scene scene)
        {
            return scene.buildIndex == active.buildIndex;
        }

        /// <summary>
        /// The loaded scene is always the only one, which Unity does not unload.
        /// </summary>
        public static bool UnloadScene(int sceneBuildIndex)
        {
            Debug.Log("Warning: unloading the last loaded scene (" + active.name + ") is not supported");
            return false;
        }

        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            pendingIndex = Array.FindIndex(scenes, s => s.name == sceneName);
            return pending = new AsyncOperation();
        }

        internal static void EndOfFrame()
        {
            var operation = pending;
            if (operation == null)
                return;
            Load(pendingIndex);
            operation.isDone = true;
        }

        /// <summary>
        /// Destroys the loaded scene's objects, builds the new scene and wakes its active objects.
        /// </summary>
        internal static void Load(int index)
        {
            pending = null;
            foreach (var gameObject in objects.Where(o => o.transform.parent == null).ToList())
                gameObject.DestroyNow();
            active = new Scene { name = scenes[index].name, buildIndex = index };
            loading = true;
            scenes[index].build();
            loading = false;
            foreach (var gameObject in objects.Where(o => o.transform.parent == null).ToList())
                gameObject.Wake();
        }
    }
}
