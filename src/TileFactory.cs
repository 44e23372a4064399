/*
 * Maps tile type names to short type codes and back, and builds tiles by reflection from either.
 * Both static dictionaries are built together, from the single Symbol pair, on the first lookup in
 * either direction, and every caller shares them.
 */
using System;
using System.Collections.Generic;
using CalveNor.TalviDex.TapMatch;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.Game.Model;

namespace CalveNor.TalviDex.TapMatch.Game.Model
{
    class TileFactory
    {
        private static Dictionary<string, string> shortTypesByType;
        private static Dictionary<string, string> typesByShortType;

        /// <summary>
        /// An unknown short type makes the dictionary indexer throw KeyNotFoundException before any
        /// tile is built.
        /// </summary>
        internal static Tile NewInstanceByShortType(string shortType)
        {
            if (typesByShortType == null)
                InitializeTypeMappings();

            return NewInstance(typesByShortType[shortType]);
        }

        internal static Tile NewInstance(string name)
        {
            // Type.GetType is given a namespace-qualified name with no assembly, so it searches
            // only the calling assembly and mscorlib. If nothing matches, it returns null and
            // CreateInstance throws.
            Type type = Type.GetType("CalveNor.TalviDex.TapMatch.Game.Model." + name);
            return (Tile) Activator.CreateInstance(type);
        }

        internal static Tile NewInstance(Type type)
        {
            return (Tile) Activator.CreateInstance(type);
        }

        internal static string GetShortType(Tile tile)
        {
            if (shortTypesByType == null)
                InitializeTypeMappings();

            return shortTypesByType[tile.Type];
        }

        private static void InitializeTypeMappings()
        {
            shortTypesByType = new Dictionary<string, string>();
            typesByShortType = new Dictionary<string, string>();

            InitializeTypeMapping(Symbol.SHORT_TYPE, Symbol.TYPE);
        }

        private static void InitializeTypeMapping(string shortType, string type)
        {
            shortTypesByType.Add(type, shortType);
            typesByShortType.Add(shortType, type);
        }
    }
}
