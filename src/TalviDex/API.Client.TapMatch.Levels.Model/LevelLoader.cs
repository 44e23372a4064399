/*
 * builds Level objects from JSON level files kept as Unity text resources: each public LoadLevel
 * overload turns a number, a chapter and position, or a path into JSON and hands it to the private
 * overload, which fills the layers cell by cell, lets the level initialize itself and then raises
 * OnLevelLoaded. The levels index behind the number, chapter and tracking lookups is parsed on
 * first use and kept in a static field.
 */
using CalveNor.TalviDex.TapMatch.Levels.Model.Jsons;
using CalveNor.TalviDex.TapMatch.Game.Model;
using System;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Levels.Model {
    internal class LevelLoader {
        static LevelInitializer levelInitializer;
        internal static LevelConfigs _levelConfigs;

        internal static event Action<Level> OnLevelLoaded;

        // the levels index, a text asset: each level's chapter, position and file
        internal static LevelConfigs levelConfigs {
            get {
                // parsed once and cached; assigning null through the setter makes the next read
                // load the text asset again.
                if (_levelConfigs == null) {
                    var levelsJsonString = Resources.Load<TextAsset>(LevelConfigs.LEVELS_JSON_FILENAME).text;
                    _levelConfigs = new LevelConfigs(JsonUtility.FromJson<LevelsJson>(levelsJsonString));
                }
                return _levelConfigs;
            }
            set {
                _levelConfigs = value;
            }
        }

        internal static int GetLevelNumber(string path) {
            return levelConfigs.GetLevelNumber(path);
        }
        internal static LevelJson LoadLevelJson(string path) {
            return LoadLevelJsonString(Resources.Load<TextAsset>(path).text);
        }
        internal static LevelJson LoadLevelJsonString(string levelJsonString) {
            return JsonUtility.FromJson<LevelJson>(levelJsonString);
        }
        internal static Level LoadLevel(int levelNumber, LevelInitializer levelInitializer) {
            // the number is turned into a resource path by the index, so this and the path
            // overload load the same file.
            return LoadLevel(levelConfigs.GetLevelPath(levelNumber), levelInitializer);
        }
        internal static Level LoadLevel(int chapterNumber, int position, LevelInitializer levelInitializer) {
            // the index's entry for that chapter and position supplies the path.
            return LoadLevel(levelConfigs.FindOrInitialize(chapterNumber, position).path, levelInitializer);
        }
        internal static string GetTrackingName(string path) {
            return levelConfigs.GetTrackingName(path);
        }
        internal static int GetChapterNumber(string path) {
            return levelConfigs.GetChapterNumber(path);
        }
        internal static Level LoadLevel(string path, LevelInitializer levelInitializer) {
            var levelJson = LoadLevelJson(path);
            return LoadLevel(levelJson, levelInitializer, path);
        }

        internal static Level LoadLevel(LevelJson levelJson, LevelInitializer levelInitializer) {
            // a level given as JSON rather than as a resource has no path, so its path stays null.
            return LoadLevel(levelJson, levelInitializer, null);
        }

        static Level LoadLevel(LevelJson levelJson, LevelInitializer levelInitializer, string path) {
            LevelLoader.levelInitializer = levelInitializer;
            var level = new Level { path = path, levelJson = levelJson, levelInitializer = levelInitializer };
            // a layer's index is its position in the JSON layers array; within it a row's index
            // becomes y.
            for (var i = 0; i < levelJson.layers.Length; i++) {
                var layer = new Layer(level, i);
                var rows = levelJson.layers[i].rows;
                for (var y = 0; y < rows.Length; y++) {
                    SetRow(layer, y, rows[y]);
                }
                level.layers.Add(layer);
            }
            // called only once all layers and tiles are in place, and before the event, so
            // listeners get a level that is already initialized.
            level.Initialize();
            OnLevelLoaded?.Invoke(level);
            return level;
        }

        // a row of the layer's cells: "." is empty, another letter the short type of the tile whose corner is there
        static void SetRow(Layer layer, int y, string rowString) {
            for (var x = 0; x < rowString.Length; x++) {
                if (rowString[x] == '.') {
                    continue;
                }
                var tile = InstantiateTile(layer.level, rowString[x].ToString());
                tile.layer = layer;
                // coordinates are cell indices, e.g. the row "..A" at y = 2 gives one tile at x =
                // 2, y = 2.
                tile.x = x;
                tile.y = y;
                layer.AddTileToMatrix(tile);
            }
        }

        internal static Tile InstantiateTile(Level level, string tileString) {
            // the single character from the row picks the tile type through the factory.
            return TileFactory.NewInstanceByShortType(tileString);
        }
    }
}
