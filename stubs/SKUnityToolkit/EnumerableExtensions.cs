// Stand-in for SKUnityToolkit's collection extensions (SKUnityToolkit, the studio's Unity toolkit): ForEach on any sequence, arrays included.
using System;
using System.Collections.Generic;

namespace SKUnityToolkit
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source) action(item);
        }
    }
}
