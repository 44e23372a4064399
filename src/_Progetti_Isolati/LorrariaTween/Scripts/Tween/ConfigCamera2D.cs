using UnityEngine;

/// <summary>
/// Le telecamere della scena usate dagli effetti di LorrariaTween (CameraHitPOV).
/// </summary>
public class ConfigCamera2D : Singleton<ConfigCamera2D>
{
    public Camera mainCamera;
    public Camera cameraDelPov;
}
