// Stand-in for SKUnityToolkit's screen helpers (SKUnityToolkit, the studio's Unity toolkit): the screen's corners in the world.
using UnityEngine;

namespace SKUnityToolkit
{
    public static class SKScreen
    {
        // The world points of the screen's bottom-left and top-right corners, as the main camera sees them.
        public static (Vector2 bl, Vector2 tr) getScreenWorldBounds()
        {
            var camera = Camera.main;
            return (camera.ScreenToWorldPoint(Vector3.zero), camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)));
        }
    }
}
