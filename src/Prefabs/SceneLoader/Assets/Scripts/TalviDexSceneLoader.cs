using UnityEngine;
using UnityEngine.SceneManagement;

using CalveNor.Shared.Cache;
using CalveNor.Shared.Login;
using CalveNor.Shared.Models;
using CalveNor.Shared.Requests;
using CalveNor.Shared.Theme;
using CalveNor.Shared.Tracking;
using CalveNor.Shared.Tracking.Analytics;
using CalveNor.Shared.Tracking.AdsLogger;
using CalveNor.Shared.Localization;
using CalveNor.Shared.Loader;
using CalveNor.Shared.Wiki;

namespace CalveNor.TalviDex.Loader
{
    public class TalviDexSceneLoader : SceneLoader
    {
        public static readonly string[] GAME_ALL_SCENES = { "Title", "Game", "Game_level_inside", "Editor", "Nodesp" };

        public enum SceneName {
            Loader,
            Gioco
        }
    }

}
