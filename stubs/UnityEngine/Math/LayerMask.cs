// Stand-in for Unity's UnityEngine.LayerMask (Unity engine): a 32-bit layer mask and the project's layer-name table, no engine.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        int m_Mask;

        // The project's layer names (Unity's built-in ones; the host may name more, as a project's Tags and Layers settings do).
        static readonly string[] layerNames = NewLayerTable();

        static string[] NewLayerTable()
        {
            var names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            return names;
        }

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        // Sets the name of a user layer (8..31), as in the project's Tags and Layers settings.
        public static void SetLayerName(int layer, string layerName)
        {
            if (layer < 0 || layer > 31) throw new ArgumentOutOfRangeException(nameof(layer));
            layerNames[layer] = layerName;
        }

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer > 31) return "";
            return layerNames[layer] ?? "";
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 0; i < 32; i++)
                if (layerNames[i] == layerName) return i;
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null) throw new ArgumentNullException(nameof(layerNames));
            int mask = 0;
            foreach (var name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
