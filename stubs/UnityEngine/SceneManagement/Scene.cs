// Stand-in for Unity's UnityEngine.SceneManagement.Scene (Unity engine): a handle on a loaded scene and its root objects.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal SceneData m_Data;

        internal Scene(SceneData data) { m_Data = data; }

        public int handle => m_Data?.handle ?? 0;
        public string name => m_Data?.name;
        /// <summary>
        /// This stub builds the path from the scene name under Assets/Scenes, unlike Unity, which
        /// returns the scene asset's real path in the project.
        /// </summary>
        public string path => m_Data == null ? "" : "Assets/Scenes/" + m_Data.name + ".unity";
        public int buildIndex => m_Data?.buildIndex ?? -1;
        public bool isLoaded => m_Data != null && m_Data.isLoaded;
        public bool IsValid() => m_Data != null;
        public int rootCount => GetRootGameObjects().Length;

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> list = new List<GameObject>();
            GetRootGameObjects(list);
            return list.ToArray();
        }

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            if (m_Data == null) return;
            foreach (GameObject go in Registry.GameObjects)
                if (!go.m_Destroyed && go.m_Transform != null && go.m_Transform.m_Parent == null && go.m_Scene == m_Data && !go.m_IsPrefab)
                    rootGameObjects.Add(go);
        }

        public static bool operator ==(Scene lhs, Scene rhs) => lhs.m_Data == rhs.m_Data;
        public static bool operator !=(Scene lhs, Scene rhs) => lhs.m_Data != rhs.m_Data;
        public override bool Equals(object other) => other is Scene s && s.m_Data == m_Data;
        public override int GetHashCode() => handle;
    }
}
