using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Shared.View
{
    public class AnimationControllerScripts : MonoBehaviour
    {
        internal GameObject PlayPrefab(GameObject gameObject)
        {
            return gameObject;
        }

        internal GameObject PlayPrefabDetached(GameObject gameObject)
        {
            return gameObject;
        }
    }
}
