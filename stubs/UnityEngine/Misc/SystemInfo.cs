// Stand-in for Unity's UnityEngine.SystemInfo (Unity engine): facts about this machine (its memory; no graphics device, as Unity reports when run without graphics).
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
    }
}
