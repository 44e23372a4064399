using CalveNor.Shared.Models;
using System;
using System.Collections.Generic;

namespace CalveNor.TalviDex.Model
{
    internal class GameUser : ModelBase
    {
        private static Dictionary<string, GameUser> gameUserByStorageId = new Dictionary<string, GameUser>();

        internal event Action OnSaved = delegate { };

        internal string gameId { get; }

        internal const string LEVEL_NUMBER_PREF = "levelNumber";

        internal int levelNumber;

        internal static GameUser FindOrInitialize(string gameId)
        {
            return null;
        }

        internal void IncreaseLevelNumber()
        {
            levelNumber++;
        }
        internal override void Load()
        {
        }

        internal override void Save()
        {
            OnSaved?.Invoke();
        }
    }
}
