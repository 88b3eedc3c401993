/*
 * Static holder for the chosen game's settings, read by the game scene. The picture is resolved
 * from the active picture set on every access.
 */
using DLC;

/// <summary>
/// The chosen game: pack, picture index in the active set, mode and rotation.
/// </summary>
public static class GameState
{
    public static int Mode;
    /// <summary>
    /// Number of game modes.
    /// </summary>
    public static int TotalModes = 10;
    public static bool isStartedNewGame;
    public static string PictureSetAlias = string.Empty;
    public static string PicturePackageAlias = string.Empty;

    private static int _index;
    private static bool _rotation;

    public static Picture CurrentPicture
    {
        // Resolved again on each read, so it follows any later change to the index or the active
        // set.
        get { return Content.GetActivePictureSet().GetAvailablePicture(_index); }
    }

    public static int GetIndex()
    {
        return _index;
    }

    public static void SetIndex(int index)
    {
        _index = index;
    }

    public static bool GetRotation()
    {
        return _rotation;
    }

    public static void SetRotation(bool rotation)
    {
        _rotation = rotation;
    }

    public static int _GetNumbersPiecesCount(int mode)
    {
        // Only forwards to PuzzleGrid.Count for the given mode.
        return PuzzleGrid.Count(mode);
    }

    public static void StartGame()
    {
        // Passes the new-game flag so the game manager knows whether to start fresh.
        Game.UI.GameManager.StartGame(isStartedNewGame);
    }
}
