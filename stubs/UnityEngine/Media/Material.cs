// Stand-in for Unity's UnityEngine.Material and Shader (Unity engine): named shader properties kept in memory, no GPU.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
    }

    public class Material : Object
    {
        private Properties<Color> m_Colors = new Properties<Color>();
        private Properties<Texture> m_Textures = new Properties<Texture>();
        private Properties<float> m_Floats = new Properties<float>();
        private Properties<Vector2> m_TextureOffsets = new Properties<Vector2>();

        // The renderer that made this material as its own copy (Renderer.material), if any.
        [System.NonSerialized]
        internal Renderer m_InstanceOwner;

        private Material() { }

        // A placeholder material with the properties of Unity's default shaders: _Color (white) and _MainTex.
        internal Material(string name)
        {
            this.name = name;
            m_Colors.Set("_Color", Color.white);
            m_Textures.Set("_MainTex", null);
        }

        public Material(Shader shader) : this(shader != null ? shader.name : "")
        {
        }

        public Material(Material source)
        {
            name = source.name;
            m_Colors = source.m_Colors.Copy();
            m_Textures = source.m_Textures.Copy();
            m_Floats = source.m_Floats.Copy();
            m_TextureOffsets = source.m_TextureOffsets.Copy();
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public bool HasProperty(string name)
        {
            return m_Colors.Has(name) || m_Textures.Has(name) || m_Floats.Has(name);
        }

        public void SetColor(string name, Color value)
        {
            m_Colors.Set(name, value);
        }

        // An unknown property reads as (0, 0, 0, 0), as in Unity.
        public Color GetColor(string name)
        {
            Color c;
            return m_Colors.TryGet(name, out c) ? c : new Color(0f, 0f, 0f, 0f);
        }

        public void SetFloat(string name, float value)
        {
            m_Floats.Set(name, value);
        }

        public float GetFloat(string name)
        {
            float f;
            return m_Floats.TryGet(name, out f) ? f : 0f;
        }

        public void SetTexture(string name, Texture value)
        {
            m_Textures.Set(name, value);
        }

        public Texture GetTexture(string name)
        {
            Texture t;
            return m_Textures.TryGet(name, out t) ? t : null;
        }

        // True when the material has a texture property of that name (set or not).
        public bool HasTexture(string name)
        {
            return m_Textures.Has(name);
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            m_TextureOffsets.Set(name, value);
        }

        public Vector2 GetTextureOffset(string name)
        {
            Vector2 v;
            return m_TextureOffsets.TryGet(name, out v) ? v : Vector2.zero;
        }

        // Named values in two lists, so that copies of the material (Instantiate) get their own.
        private sealed class Properties<T>
        {
            private List<string> m_Names = new List<string>();
            private List<T> m_Values = new List<T>();

            public bool Has(string name) => name != null && m_Names.IndexOf(name) >= 0;

            public bool TryGet(string name, out T value)
            {
                int i = name != null ? m_Names.IndexOf(name) : -1;
                value = i >= 0 ? m_Values[i] : default(T);
                return i >= 0;
            }

            public void Set(string name, T value)
            {
                if (name == null) return;
                int i = m_Names.IndexOf(name);
                if (i >= 0) m_Values[i] = value;
                else { m_Names.Add(name); m_Values.Add(value); }
            }

            public Properties<T> Copy()
            {
                var copy = new Properties<T>();
                copy.m_Names.AddRange(m_Names);
                copy.m_Values.AddRange(m_Values);
                return copy;
            }
        }
    }
}
