// Stand-in for Unity's UnityEngine.SystemInfo (Unity engine): facts about this machine (its memory, an id; no graphics device, as Unity reports when run without graphics).
using System;

namespace UnityEngine
{
    public sealed class SystemInfo
    {
        // Megabytes of memory available to this process on this machine.
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));

        // There is no GPU: the common texture limit of current devices.
        public static int maxTextureSize => 16384;

        // No graphics device, as Unity reports when it runs without graphics (-nographics).
        public static UnityEngine.Rendering.GraphicsDeviceType graphicsDeviceType => UnityEngine.Rendering.GraphicsDeviceType.Null;

        // An id of this device, the same at every start: here a hash of the machine's and the user's names.
        public static string deviceUniqueIdentifier =>
            Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
    }
}
