using CalveNor.TalviDex.TapMatch.Levels.Model.Jsons;
using System;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Levels.Model {
    internal class LevelLoader {
        static LevelInitializer levelInitializer;
        internal static LevelConfigs _levelConfigs;

        internal static event Action<Level> OnLevelLoaded;

        internal static LevelConfigs levelConfigs {
            get {
                return null;
            }
            set {
            }
        }

        internal static int GetLevelNumber(string path) {
            return 0;
        }
        internal static LevelJson LoadLevelJson(string path) {
            return null;
        }
        internal static LevelJson LoadLevelJsonString(string levelJsonString) {
            return null;
        }
        internal static Level LoadLevel(int levelNumber, LevelInitializer levelInitializer) {
            return null;
        }
        internal static Level LoadLevel(int chapterNumber, int position, LevelInitializer levelInitializer) {
            return null;
        }
        internal static string GetTrackingName(string path) {
            return null;
        }
        internal static int GetChapterNumber(string path) {
            return 0;
        }
        internal static Level LoadLevel(string path, LevelInitializer levelInitializer) {
            return null;
        }

        internal static Level LoadLevel(LevelJson levelJson, LevelInitializer levelInitializer) {
            return null;
        }

        static void SetRow(Layer layer, int y, string rowString) {
        }

        internal static Tile InstantiateTile(Level level, string tileString) {
            return null;
        }
    }
}
