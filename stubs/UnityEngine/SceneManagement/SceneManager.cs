// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager (Unity engine): a scene is loaded by running the builder the host registered under its name.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    internal sealed class SceneData
    {
        static int s_NextHandle;
        internal readonly int handle = ++s_NextHandle;
        internal string name;
        internal int buildIndex = -1;
        internal bool isLoaded;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        static readonly Dictionary<int, string> s_IndexToName = new Dictionary<int, string>();
        static readonly Dictionary<string, int> s_NameToIndex = new Dictionary<string, int>();
        static readonly List<SceneData> s_Loaded = new List<SceneData>();
        static readonly List<(string name, LoadSceneMode mode)> s_PendingLoads = new List<(string, LoadSceneMode)>();
        static SceneData s_Active;
        static SceneData s_Building;
        static SceneData s_DontDestroy;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        // ---- host side ----

        /// <summary>Registers the code that builds a scene: LoadScene(sceneName) runs it (scene indices follow registration order).</summary>
        public static void RegisterBuilder(string sceneName, Action build)
        {
            s_Builders[sceneName] = build;
            if (!s_NameToIndex.ContainsKey(sceneName))
            {
                int i = 0;
                while (s_IndexToName.ContainsKey(i)) i++;
                RegisterBuildIndex(i, sceneName);
            }
        }

        /// <summary>Sets the build-settings index of a scene name (for LoadScene(int) and Scene.buildIndex).</summary>
        public static void RegisterBuildIndex(int buildIndex, string sceneName)
        {
            if (s_NameToIndex.TryGetValue(sceneName, out int old)) s_IndexToName.Remove(old);
            if (s_IndexToName.TryGetValue(buildIndex, out string oldName)) s_NameToIndex.Remove(oldName);
            s_IndexToName[buildIndex] = sceneName;
            s_NameToIndex[sceneName] = buildIndex;
        }

        // ---- internal ----
        static SceneData Active
        {
            get
            {
                if (s_Active == null)
                {
                    s_Active = new SceneData { name = "", isLoaded = true };
                    s_Loaded.Add(s_Active);
                }
                return s_Active;
            }
        }

        internal static SceneData SceneForNewObjects => s_Building ?? Active;

        internal static SceneData DontDestroyScene => s_DontDestroy ??= new SceneData { name = "DontDestroyOnLoad", isLoaded = true };

        // ---- Unity API ----
        public static int sceneCount => s_Loaded.Count == 0 ? 1 : s_Loaded.Count;
        public static int sceneCountInBuildSettings => s_IndexToName.Count;

        public static Scene GetActiveScene() => new Scene(Active);

        public static bool SetActiveScene(Scene scene)
        {
            if (scene.m_Data == null || !scene.m_Data.isLoaded || !s_Loaded.Contains(scene.m_Data)) return false;
            Scene old = GetActiveScene();
            s_Active = scene.m_Data;
            activeSceneChanged?.Invoke(old, scene);
            return true;
        }

        public static Scene GetSceneAt(int index)
        {
            if (s_Loaded.Count == 0 && index == 0) return GetActiveScene();
            if (index < 0 || index >= s_Loaded.Count) throw new ArgumentException("Invalid scene index");
            return new Scene(s_Loaded[index]);
        }

        public static Scene GetSceneByName(string name)
        {
            // Scenes are matched by name only, while Unity's GetSceneByName also accepts a scene
            // path.
            foreach (SceneData s in s_Loaded)
                if (s.name == name) return new Scene(s);
            return default;
        }

        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            foreach (SceneData s in s_Loaded)
                if (s.buildIndex == buildIndex) return new Scene(s);
            return default;
        }

        static string NameOf(int index) => s_IndexToName.TryGetValue(index, out string n) ? n : null;

        static bool Check(string name)
        {
            if (name != null && s_Builders.ContainsKey(name)) return true;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return false;
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // Only names given to RegisterBuilder pass this check, while Unity's LoadScene also
            // accepts a scene path.
            if (!Check(sceneName)) return;
            if (Frames.InFrame) s_PendingLoads.Add((sceneName, mode));
            else Load(sceneName, mode);
        }

        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            string n = NameOf(sceneBuildIndex);
            if (n == null)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            LoadScene(n, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Check(sceneName)) return null;
            return new AsyncOperation(() => Load(sceneName, mode));
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            string n = NameOf(sceneBuildIndex);
            if (n == null)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            return LoadSceneAsync(n, mode);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            SceneData s = scene.m_Data;
            if (s == null || !s.isLoaded || !s_Loaded.Contains(s) || s_Loaded.Count <= 1)
                throw new ArgumentException("Scene to unload is invalid");
            return new AsyncOperation(() => Unload(s));
        }

        // ---- loading ----
        internal static bool HasBuilder(string name) => name != null && s_Builders.ContainsKey(name);

        static void Unload(SceneData s)
        {
            foreach (GameObject go in Registry.GameObjects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && go.m_Scene == s && !go.m_IsPrefab) Lifecycle.DestroyNow(go);
            s.isLoaded = false;
            s_Loaded.Remove(s);
            if (s_Active == s)
            {
                s_Active = s_Loaded.Count > 0 ? s_Loaded[0] : null;
                activeSceneChanged?.Invoke(new Scene(s), GetActiveScene());
            }
            sceneUnloaded?.Invoke(new Scene(s));
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in s_Loaded.ToArray()) Unload(old);
                s_Active = null;
            }
            SceneData s = new SceneData { name = sceneName, isLoaded = true };
            s.buildIndex = s_NameToIndex.TryGetValue(sceneName, out int i) ? i : -1;
            s_Loaded.Add(s);
            Scene previous = s_Active != null ? new Scene(s_Active) : default;
            if (mode == LoadSceneMode.Single || s_Active == null)
            {
                s_Active = s;
                Time.s_LevelLoadTime = Time.s_Time;
            }
            SceneData prevBuilding = s_Building;
            s_Building = s;
            Lifecycle.s_Suspend++;
            try
            {
                s_Builders[sceneName]?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                Lifecycle.s_Suspend--;
                s_Building = prevBuilding;
            }
            if (Lifecycle.s_Suspend == 0) Lifecycle.ActivateAll();
            if (s_Active == s && mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(previous, new Scene(s));
            sceneLoaded?.Invoke(new Scene(s), mode);
        }

        /// <summary>LoadScene calls made during a frame take effect at its end.</summary>
        internal static void ProcessPendingLoads()
        {
            while (s_PendingLoads.Count > 0)
            {
                (string name, LoadSceneMode mode) = s_PendingLoads[0];
                s_PendingLoads.RemoveAt(0);
                Load(name, mode);
            }
        }

        internal static void Reset()
        {
            s_Loaded.Clear();
            s_PendingLoads.Clear();
            s_Active = null;
            s_Building = null;
            s_DontDestroy = null;
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }
    }
}
