// Stand-in for Unity's UnityEngine.Rendering.SortingGroup (Unity engine): keeps its sorting layer and order; sorts nothing.
namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        private int m_SortingLayerID;

        public int sortingOrder { get; set; }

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
    }
}
