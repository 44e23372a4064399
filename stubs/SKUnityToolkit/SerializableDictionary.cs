// Stand-in for SKUnityToolkit's SerializableDictionary (SKUnityToolkit, the studio's Unity toolkit): a plain Dictionary that the inspector could show.
using System;
using System.Collections.Generic;

namespace SKUnityToolkit.SerializableDictionary
{
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}

namespace SKUnityToolkit.SerializableDictionary.Runtime
{
    [Serializable]
    public class SerializableDictionaryStringInt : SKUnityToolkit.SerializableDictionary.SerializableDictionary<string, int>
    {
    }
}
