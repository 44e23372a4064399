/*
 * Gives each derived view type T one static instance that persists across scene loads. Awake
 * registers the first instance and throws for any later one, and OnDestroy clears the slot only
 * for the registered object.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace CalveNor.Shared.Views
{
    public abstract class SingletonBaseView<T> : MonoBehaviour where T : SingletonBaseView<T>
    {
        internal static T instance { get; private set; }

        internal virtual void Awake()
        {
            if (instance == null)
            {
                instance = this as T;
            }
            else
            {
                // The throw comes before DontDestroyOnLoad, so the duplicate is never marked
                // persistent.
                throw new Exception($"More than one instance of {typeof(SingletonBaseView<T>)} exists");
            }

            DontDestroyOnLoad(gameObject);
        }

        // a component of the child at that path
        private protected TC LoadComponent<TC>(string path) where TC : Component
        {
            // Find returns null for an unknown path, so a wrong path fails here with a
            // NullReferenceException.
            return transform.Find(path).GetComponent<TC>();
        }

        internal virtual void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
