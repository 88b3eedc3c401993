using UnityEngine;

/// <summary>
/// Menu interstitials; no ad SDK is present, so a request is only logged.
/// </summary>
public static class InterstitialUpdater
{
    public static void ShowInterstitial()
    {
        Debug.Log("InterstitialUpdater: interstitial requested, none loaded");
    }
}
