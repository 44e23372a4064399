/*
 * Builds app-wide singletons lazily: each type maps to a factory, and Get runs that factory once
 * and caches its result. The constructor registers itself in ServiceLocator, so a Container must
 * exist before GetByType is called.
 */
using System;
using System.Collections.Generic;

namespace CalveNor.Shared.Loader
{
    /// <summary>
    /// Contenitore dei singleton dell'app: ognuno viene creato la prima volta che viene chiesto.
    /// </summary>
    internal class Container
    {
        private readonly Dictionary<Type, Func<Container, object>> creatori = new Dictionary<Type, Func<Container, object>>();
        private readonly Dictionary<Type, object> istanze = new Dictionary<Type, object>();

        internal Container()
        {
            ServiceLocator.container = this;
        }

        internal void RegisterDynamicSingleton<T>(Func<Container, T> creatore)
        {
            creatori[typeof(T)] = c => creatore(c);
            // Re-registering a type drops any cached instance, so the next Get builds it with the
            // new factory.
            istanze.Remove(typeof(T));
        }

        internal T Get<T>()
        {
            if (!istanze.TryGetValue(typeof(T), out var istanza))
            {
                // An unregistered type yields default (null for classes) and nothing is cached.
                if (!creatori.TryGetValue(typeof(T), out var creatore)) return default;
                istanza = creatore(this);
                istanze[typeof(T)] = istanza;
            }
            return (T)istanza;
        }
    }

    /// <summary>
    /// Trova i singleton registrati nel contenitore dell'app.
    /// </summary>
    internal static class ServiceLocator
    {
        internal static Container container;

        internal static T GetByType<T>()
        {
            return container.Get<T>();
        }
    }
}
