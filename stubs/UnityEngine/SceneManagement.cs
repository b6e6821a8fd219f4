// Stand-in for Unity's scene management. Scene files are not written: the host registers each of
// the build's scenes with the code that lays it out, and loads run at the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        public string name;
        public bool isLoaded = true;
    }

    public struct Scene
    {
        internal readonly SceneData data;

        internal Scene(SceneData data) { this.data = data; }

        public string name { get { return data == null ? null : data.name; } }

        public GameObject[] GetRootGameObjects()
        {
            var roots = new List<GameObject>();
            foreach (GameObject go in Engine.gameObjects)
            {
                if (go.sceneData == data && go.transform.parent == null && !go.destroyed) roots.Add(go);
            }
            return roots.ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
        public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
        public override bool Equals(object other) { return other is Scene && ((Scene)other).data == data; }
        public override int GetHashCode() { return data == null ? 0 : data.GetHashCode(); }
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> build = new List<KeyValuePair<string, Action>>();
        static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly List<Action> pending = new List<Action>();
        internal static SceneData active;
        internal static SceneData layingOut;

        static SceneManager() { Reset(); }

        public static event Action<Scene, Scene> activeSceneChanged;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        public static int sceneCount { get { return loaded.Count; } }
        public static Scene GetSceneAt(int index) { return new Scene(loaded[index]); }
        public static Scene GetActiveScene() { return new Scene(active); }

        public static Scene GetSceneByName(string name)
        {
            return new Scene(loaded.Find(s => s.name == name));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            int index = build.FindIndex(s => s.Key == sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it is not in the build's list of scenes");
                return null;
            }
            QueueLoad(index, mode);
            return new AsyncOperation();
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            SceneData scene = loaded.Find(s => s.name == sceneName);
            if (scene == null)
            {
                Debug.LogError("Scene '" + sceneName + "' is not loaded and can't be unloaded");
                return null;
            }
            // The unload is queued even when this is the only loaded scene, after which UnloadNow
            // leaves active null. Unity refuses to unload the last loaded scene and returns null.
            pending.Add(() => UnloadNow(scene));
            return new AsyncOperation();
        }

        internal static void QueueLoad(int index, LoadSceneMode mode)
        {
            if (index < 0 || index >= build.Count)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded: the build has " + build.Count + " scenes");
                return;
            }
            pending.Add(() => LoadNow(index, mode));
        }

        internal static void RunPending()
        {
            Action[] due = pending.ToArray();
            pending.Clear();
            foreach (Action operation in due) operation();
        }

        // Lays the scene out; its objects wake once the whole scene is there, then sceneLoaded.
        internal static void LoadNow(int index, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in loaded.ToArray()) UnloadNow(old);
            }
            var scene = new SceneData { name = build[index].Key };
            loaded.Add(scene);
            SceneData previous = active;
            if (mode == LoadSceneMode.Single || active == null) active = scene;
            layingOut = scene;
            try
            {
                build[index].Value();
            }
            finally
            {
                layingOut = null;
            }
            foreach (GameObject root in new Scene(scene).GetRootGameObjects())
            {
                if (root.activeSelf) Engine.Activate(root);
            }
            if (sceneLoaded != null) sceneLoaded(new Scene(scene), mode);
            if (active != previous && activeSceneChanged != null) activeSceneChanged(new Scene(previous), new Scene(active));
        }

        static void UnloadNow(SceneData scene)
        {
            foreach (GameObject root in new Scene(scene).GetRootGameObjects()) Engine.DestroyNow(root);
            loaded.Remove(scene);
            scene.isLoaded = false;
            if (active == scene) active = loaded.Count > 0 ? loaded[0] : null;
            if (sceneUnloaded != null) sceneUnloaded(new Scene(scene));
        }

        internal static void AddToBuild(string name, Action layout) { build.Add(new KeyValuePair<string, Action>(name, layout)); }

        internal static void Reset()
        {
            build.Clear();
            loaded.Clear();
            pending.Clear();
            activeSceneChanged = null;
            sceneLoaded = null;
            sceneUnloaded = null;
            layingOut = null;
            active = new SceneData { name = "Untitled" };
            loaded.Add(active);
        }
    }
}
