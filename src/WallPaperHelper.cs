using UnityEngine;
using DLC;

/// <summary>
/// Sets a picture as the device's wallpaper; here it is only logged.
/// </summary>
public static class WallPaperHelper
{
    public static void SetImgAsWallPaper(Picture picture)
    {
        Debug.Log("WallPaperHelper: wallpaper set to " + picture.TexturePath);
    }
}
