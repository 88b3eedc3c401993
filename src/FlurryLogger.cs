/*
 * Stands in for Flurry analytics by writing each tracked event to the Unity log. Package events
 * use the static currentAlias when no alias is passed, so callers set it before logging the
 * current package.
 */
using UnityEngine;

/// <summary>
/// Flurry analytics wrapper; the SDK is absent, so events are logged.
/// </summary>
public static class FlurryLogger
{
    public enum PackageEvent
    {
        DOWNLOAD,
        BACK,
        START_PUZZLE
    }

    /// <summary>
    /// Shared package alias, read by both package-logging methods.
    /// </summary>
    public static string currentAlias;
    public static bool isCheckedReturnScene;

    // A null alias stands for the current package.
    public static void LogPackageEventInFlurry(string alias, PackageEvent packageEvent)
    {
        Log("Package " + packageEvent + ": " + (alias ?? currentAlias));
    }

    public static void LogCurrentPackageInFlurry(bool initiatedByUser)
    {
        // The suffix " by user" appears only when initiatedByUser is true.
        Log("Package opened: " + currentAlias + (initiatedByUser ? " by user" : ""));
    }

    public static void TrackChangeStateGame(bool isGameClosed)
    {
        Log(isGameClosed ? "Game closed" : "Game opened");
    }

    public static void TrackNextPuzzleClick()
    {
        Log("Next puzzle");
    }

    public static void TrackRateUsButtonClick()
    {
        Log("Rate us");
    }

    public static void TrackSocialButtonClick(SocialNetworkType network)
    {
        Log("Social button " + network);
    }

    private static void Log(string message)
    {
        // Every message gets the "Flurry: " prefix, so these events can be picked out of the Unity
        // log.
        Debug.Log("Flurry: " + message);
    }
}
