using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Shared.View
{
    public class AnimationController : MonoBehaviour
    {
        internal GameObject PlayPrefab(GameObject gameObject)
        {
            return gameObject;
        }

        internal GameObject PlayPrefabDetached(GameObject gameObject)
        {
            return gameObject;
        }

        // a state of the animator played once at a point of the world, whatever its parent does
        internal void PlayOnceDetached(string stateName, Vector3 position)
        {
            // Position is set before Play so the state starts at the given world point.
            transform.position = position;
            GetComponent<Animator>().Play(stateName);
        }

        internal void PlayLoopedAnimation(string stateName)
        {
            // Whether the state repeats is set by the animator state itself, not by this call.
            GetComponent<Animator>().Play(stateName);
        }
    }
}
