// Stand-in for Unity's Android Java bridge (UnityEngine.AndroidJavaObject/AndroidJavaClass, Unity engine): this machine has no Java VM, so every Java object or call fails with an exception, as JNI does without one.
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw NoJavaVM(className);
        }

        // For AndroidJavaClass, which fails in its own constructor.
        internal AndroidJavaObject() { }

        internal static Exception NoJavaVM(string what) => new Exception("JNI: no Java VM on this device, cannot use " + what);

        public void Call(string methodName, params object[] args) => throw NoJavaVM(methodName);

        public ReturnType Call<ReturnType>(string methodName, params object[] args) => throw NoJavaVM(methodName);

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => throw NoJavaVM(methodName);

        public FieldType GetStatic<FieldType>(string fieldName) => throw NoJavaVM(fieldName);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            throw NoJavaVM(className);
        }
    }
}
