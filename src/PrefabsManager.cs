using UnityEngine;

/// <summary>
/// Prefabs of the screens, kept in Resources at "Prefabs/" and the feature's name.
/// </summary>
public static class PrefabsManager
{
    public enum PREFABS_FEATURES
    {
        LOADING_VIEW,
        LOADING_OVERLAY_VIEW,
        GAME_MENU,
        GAME_PAUSED_VIEW,
        FINISH_GAME_VIEW,
        CONGRATULATIONS_VIEW,
        MAGNET_VIEW,
        FULLSCREEN_BANNER_VIEW,
        DOWNLOADING_PACKAGES_VIEW,
        FRIENDS_VIEW,
        FRIENDS_LIST_ITEM,
        CURRENCY_VIEW
    }

    public static GameObject LoadPrefab(PREFABS_FEATURES feature)
    {
        return Resources.Load("Prefabs/" + feature) as GameObject;
    }
}
