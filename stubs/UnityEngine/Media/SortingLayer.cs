// Stand-in for Unity's UnityEngine.SortingLayer (Unity engine): the project's sorting layers, "Default" first; a name is added as a layer the first time it is used, as if listed in the project settings.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct SortingLayer
    {
        private static readonly List<string> s_Names = new List<string> { "Default" };

        private int m_Id;

        public int id => m_Id;

        // Ids are the layers' positions here, so id and value agree ("Default" is 0, as in Unity).
        public static int NameToID(string name)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            int i = s_Names.IndexOf(name);
            if (i < 0) { s_Names.Add(name); i = s_Names.Count - 1; }
            return i;
        }

        // The layers in their order, as listed in the project settings.
        public static SortingLayer[] layers
        {
            get
            {
                var layers = new SortingLayer[s_Names.Count];
                for (int i = 0; i < layers.Length; i++) layers[i].m_Id = i;
                return layers;
            }
        }

        // An id that names no layer gives null, as in Unity.
        public static string IDToName(int id)
        {
            return id >= 0 && id < s_Names.Count ? s_Names[id] : null;
        }
    }
}
