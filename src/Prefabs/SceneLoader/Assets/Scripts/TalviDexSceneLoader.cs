/*
 * Configures the shared SceneLoader, passing the Gioco scene name for both constructor arguments.
 * GAME_ALL_SCENES lists the game's scene names.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using CalveNor.Shared.Models;
using CalveNor.Shared.Loader;

namespace CalveNor.TalviDex.Loader
{
    public class TalviDexSceneLoader : SceneLoader
    {
        public static readonly string[] GAME_ALL_SCENES = { "Title", "Game", "Game_level_inside", "Editor", "Nodesp" };

        public TalviDexSceneLoader() : base(new[] { SceneName.Gioco.ToString() }, new[] { SceneName.Gioco.ToString() })
        {
        }

        public enum SceneName {
            Loader,
            Gioco
        }
    }

}
