// Stand-in for Unity's Android Java bridge (UnityEngine.AndroidJavaObject/AndroidJavaClass, Unity engine): this machine has no Java VM, so the bridge is a device stand-in: it records each call and returns the type's default (for a Java object, a new stand-in object named after the call), and runs a Runnable handed to Java as the phone's UI thread would.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        static readonly List<string> s_Calls = new List<string>();

        static AndroidJavaObject()
        {
            Frames.ResetHooks += () => { lock (s_Calls) s_Calls.Clear(); };
        }

        /// <summary>Every call made through the bridge, in order, as "new Class(args)", "object.method(args)" or "Class.field".</summary>
        public static IReadOnlyList<string> Calls
        {
            get { lock (s_Calls) return s_Calls.ToArray(); }
        }

        private readonly string m_Name;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_Name = className;
            Record("new " + className, args);
        }

        // A Java class, or an object that a call returned, named after it.
        internal AndroidJavaObject(string name, bool _)
        {
            m_Name = name;
        }

        public void Call(string methodName, params object[] args) => Record(m_Name + "." + methodName, args);

        public ReturnType Call<ReturnType>(string methodName, params object[] args) => Default<ReturnType>(Record(m_Name + "." + methodName, args));

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => Default<ReturnType>(Record(m_Name + "." + methodName, args));

        public FieldType GetStatic<FieldType>(string fieldName) => Default<FieldType>(Record(m_Name + "." + fieldName, null));

        public override string ToString() => m_Name;

        private static string Record(string call, object[] args)
        {
            if (args != null) call += "(" + string.Join(", ", args.Select(a => a is AndroidJavaRunnable ? "Runnable" : a?.ToString() ?? "null")) + ")";
            lock (s_Calls) s_Calls.Add(call);
            if (args != null)
                foreach (AndroidJavaRunnable runnable in args.OfType<AndroidJavaRunnable>()) runnable();
            return call;
        }

        private static T Default<T>(string call) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(call, true) : default(T);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
        }
    }
}
