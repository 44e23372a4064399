using UnityEngine;

namespace CalveNor.Shared.Loaders
{
    /// <summary>
    /// The prefabs of the Resources, instantiated
    /// </summary>
    internal static class PrefabLoader
    {
        internal static GameObject AddChild(string path, Transform parent)
        {
            return Object.Instantiate(Resources.Load<GameObject>(path), parent);
        }

        internal static T LoadComponent<T>(string path) where T : Component
        {
            return Object.Instantiate(Resources.Load<GameObject>(path)).GetComponent<T>();
        }
    }
}

namespace CalveNor.TalviDex.TapMatch.Utils
{
    /// <summary>
    /// How the app is built: its prefabs come from the Resources, not from asset bundles
    /// </summary>
    internal static class Program
    {
        internal static bool useAssetBundles;
    }
}
