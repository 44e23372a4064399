// Stand-in for Unity's UnityEngine.Behaviour (Unity engine): a component that can be enabled or disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_Awoken;
        internal bool m_Started;
        /// <summary>OnEnable was sent and OnDisable not yet.</summary>
        internal bool m_EnabledActive;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Lifecycle.BehaviourEnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
    }
}
