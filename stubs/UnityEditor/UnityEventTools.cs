// Stand-in for Unity's UnityEditor.Events.UnityEventTools (Unity editor): links an event to an object's method as the inspector does.
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) => unityEvent.AddPersistentCall(call);

        public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument) => unityEvent.AddPersistentCall(call, argument);

        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) => unityEvent.AddPersistentCall(call);
    }
}
