// Stand-in for SKUnityToolkit's resource lookup (SKUnityToolkit, the studio's Unity toolkit): an asset found by its resource name.
using UnityEngine;

namespace SKUnityToolkit
{
    public static class SKResources
    {
        public static T FindObjectOfTypeWithSKResourceName<T>(string name) where T : Object => Resources.Load<T>(name);
    }
}
