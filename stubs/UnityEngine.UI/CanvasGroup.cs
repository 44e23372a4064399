// Stand-in for Unity's UnityEngine.CanvasGroup (Unity UI): alpha, interactable and blocksRaycasts for a UI subtree.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        private float m_Alpha = 1f;

        public float alpha
        {
            get => m_Alpha;
            set => m_Alpha = Mathf.Clamp01(value);
        }

        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return blocksRaycasts;
        }
    }
}
