/*
 * Keeps a player's level number for each game, with one cached object per game id, read from
 * PlayerPrefs on first request. Callers get the object through FindOrInitialize, change
 * levelNumber in memory, then call Save to store it and notify OnSaved listeners.
 */
using CalveNor.Shared.Models;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.Model
{
    internal class GameUser : ModelBase
    {
        /// <summary>
        /// Process-wide cache keyed by game id. Nothing removes an entry, so every later lookup
        /// returns the same object, including its unsaved changes.
        /// </summary>
        private static Dictionary<string, GameUser> gameUserByStorageId = new Dictionary<string, GameUser>();

        internal event Action OnSaved = delegate { };

        internal string gameId { get; }

        internal const string LEVEL_NUMBER_PREF = "levelNumber";

        internal int levelNumber;

        private GameUser(string gameId)
        {
            this.gameId = gameId;
        }

        // La chiave del livello del gioco nei PlayerPrefs
        private string LevelNumberKey => RemoteConfigs.prefsStoragePrefix + storageName + "@" + gameId + "@" + LEVEL_NUMBER_PREF;

        /// <summary>
        /// I progressi del giocatore in un gioco, caricati dai PlayerPrefs la prima volta che servono
        /// </summary>
        internal static GameUser FindOrInitialize(string gameId)
        {
            if (!gameUserByStorageId.ContainsKey(gameId))
            {
                GameUser gameUser = new GameUser(gameId);
                // Loaded before caching, so no caller ever gets an object without its stored
                // level.
                gameUser.Load();

                gameUserByStorageId[gameId] = gameUser;
            }

            return gameUserByStorageId[gameId];
        }

        internal void IncreaseLevelNumber()
        {
            // Changes memory only; nothing is stored until Save is called.
            levelNumber++;
        }
        internal override void Load()
        {
            // Si comincia dal primo livello
            levelNumber = PlayerPrefs.GetInt(LevelNumberKey, 1);
        }

        internal override void Save()
        {
            PlayerPrefs.SetInt(LevelNumberKey, levelNumber);
            base.Save();
            OnSaved?.Invoke();
        }
    }
}
