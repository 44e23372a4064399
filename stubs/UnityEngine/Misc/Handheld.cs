// Stand-in for Unity's UnityEngine.Handheld (Unity engine): the device has no vibration motor here, so Vibrate does nothing.
namespace UnityEngine
{
    public class Handheld
    {
        public static void Vibrate() { }
    }
}
