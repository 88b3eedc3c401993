using UnityEngine;

/// <summary>
/// Aspect (width over height) of the main camera's picture.
/// </summary>
public static class CameraHelper
{
    public static float getAspect()
    {
        return Camera.main.aspect;
    }
}
