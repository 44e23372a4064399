// Stand-in for Unity's UnityEngine.UI.VertexHelper (Unity UI): a list of vertices and triangles that a Graphic fills.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// Keeps only position, colour and one UV per vertex; Unity's VertexHelper also holds normals,
    /// tangents and extra UVs.
    /// </summary>
    public class VertexHelper
    {
        private readonly List<Vector3> m_Positions = new List<Vector3>();
        private readonly List<Color> m_Colors = new List<Color>();
        private readonly List<Vector2> m_Uv0S = new List<Vector2>();
        private readonly List<int> m_Indices = new List<int>();

        public int currentVertCount => m_Positions.Count;

        public int currentIndexCount => m_Indices.Count;

        public void Clear()
        {
            m_Positions.Clear();
            m_Colors.Clear();
            m_Uv0S.Clear();
            m_Indices.Clear();
        }

        public void AddVert(Vector3 position, Color color, Vector2 uv0)
        {
            m_Positions.Add(position);
            m_Colors.Add(color);
            m_Uv0S.Add(uv0);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
        }
    }
}
