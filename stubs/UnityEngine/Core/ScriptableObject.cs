// Stand-in for Unity's UnityEngine.ScriptableObject (Unity engine): data objects made with CreateInstance, which get Awake and OnEnable.
using System;

namespace UnityEngine
{
    /// <summary>
    /// CreateInstance builds the object by reflection, fills serialized defaults, then sends Awake
    /// and, unless Awake destroyed it, OnEnable; null, abstract or unrelated types give null.
    /// </summary>
    public class ScriptableObject : Object
    {
        public ScriptableObject() { }

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            SerializedDefaults.Fill(so);
            so.SendCreated();
            return so;
        }

        public static ScriptableObject CreateInstance(string className)
        {
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t;
                try { t = a.GetType(className); } catch { t = null; }
                if (t != null && typeof(ScriptableObject).IsAssignableFrom(t)) return CreateInstance(t);
            }
            return null;
        }

        internal void SendCreated()
        {
            Messages.Call(this, "Awake");
            if (!m_Destroyed) Messages.Call(this, "OnEnable");
        }
    }
}
