// Stand-in for Unity's UnityEngine.Renderer, MeshRenderer and SkinnedMeshRenderer (Unity engine): keep the values set, draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool m_Enabled = true;
        private Material[] m_Materials;
        private int m_SortingLayerID;
        private int m_SortingOrder;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        // The material a renderer has before one is set (Unity gives new renderers its built-in default).
        internal virtual string DefaultMaterialName => "Default-Material";

        private Material[] Materials
        {
            get
            {
                if (m_Materials == null) m_Materials = new[] { new Material(DefaultMaterialName) };
                return m_Materials;
            }
        }

        public Material sharedMaterial
        {
            get { var m = Materials; return m.Length > 0 ? m[0] : null; }
            set
            {
                var m = (Material[])Materials.Clone();
                if (m.Length == 0) m = new Material[1];
                m[0] = value;
                m_Materials = m;
            }
        }

        // Like Unity: reading .material gives this renderer its own copy of the shared material the first time.
        public Material material
        {
            get
            {
                var m = Materials;
                if (m.Length == 0 || m[0] == null) return null;
                if (m[0].m_InstanceOwner != this)
                {
                    var copy = (Material[])m.Clone();
                    copy[0] = Instance(m[0]);
                    m_Materials = copy;
                }
                return m_Materials[0];
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                var m = (Material[])Materials.Clone();
                bool changed = false;
                for (int i = 0; i < m.Length; i++)
                {
                    if (m[i] != null && m[i].m_InstanceOwner != this) { m[i] = Instance(m[i]); changed = true; }
                }
                if (changed) m_Materials = m;
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        private Material Instance(Material shared)
        {
            var inst = new Material(shared);
            inst.name = shared.name.EndsWith(" (Instance)") ? shared.name : shared.name + " (Instance)";
            inst.m_InstanceOwner = this;
            return inst;
        }

        // Draw order among renderers of the same sorting layer and order (higher draws later).
        public int rendererPriority { get; set; }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public int sortingLayerID
        {
            get { return m_SortingLayerID; }
            set { m_SortingLayerID = value; }
        }

        public string sortingLayerName
        {
            get { return SortingLayer.IDToName(m_SortingLayerID); }
            set { m_SortingLayerID = SortingLayer.NameToID(value); }
        }

        // World-space box of what the renderer would draw; a renderer with no shape is a point at its position.
        public Bounds bounds
        {
            get
            {
                Bounds local;
                if (!TryGetLocalBounds(out local)) return new Bounds(transform.position, Vector3.zero);
                return WorldBounds(transform, local);
            }
        }

        internal virtual bool TryGetLocalBounds(out Bounds local)
        {
            local = default(Bounds);
            return false;
        }

        internal static Bounds WorldBounds(Transform t, Bounds local)
        {
            Vector3 min = local.min, max = local.max;
            Bounds result = new Bounds(t.TransformPoint(min), Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                var corner = new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z);
                result.Encapsulate(t.TransformPoint(corner));
            }
            return result;
        }
    }

    public class MeshRenderer : Renderer
    {
        // A mesh renderer shows the mesh of the MeshFilter beside it; with no mesh data, a unit cube (the usual placeholder).
        internal override bool TryGetLocalBounds(out Bounds local)
        {
            local = new Bounds(Vector3.zero, Vector3.one);
            return true;
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        private List<float> m_BlendShapeWeights = new List<float>();

        public void SetBlendShapeWeight(int index, float value)
        {
            if (index < 0) return;
            while (m_BlendShapeWeights.Count <= index) m_BlendShapeWeights.Add(0f);
            m_BlendShapeWeights[index] = value;
        }
    }
}
