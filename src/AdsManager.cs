using System;
using DLC;
using DLC.Purchases;
using UnityEngine;

/// <summary>
/// Ads state of the game scene: ads are off with no-ads bought, in a bought paid pack or in bought My Images.
/// No interstitial SDK is present, so no full-screen ad is ever loaded.
/// </summary>
public static class AdsManager
{
    // Raised when no-ads is bought, with whether ads still show.
    public static event Action<bool> OnNoAdsPurchasedAction;

    public static bool isNoAdsPurchased
    {
        get { return IsOnlyNoAdsPurchased || IsMyImages || IsEmbededPackage; }
    }

    public static bool IsOnlyNoAdsPurchased
    {
        get { return GoodOldPuzzlesStore.isItemPurchased(GoodOldPuzzlesStore.NO_ADS.ItemId); }
    }

    public static bool IsMyImages
    {
        get
        {
            PictureSet set = Content.GetActivePictureSet();
            return set != null && set.IsMyImages && GoodOldPuzzlesStore.IsMyImagesPurchased();
        }
    }

    public static bool IsEmbededPackage
    {
        get
        {
            PictureSet set = Content.GetActivePictureSet();
            return set != null && set.IsPaid && !set.CouldBePurchased;
        }
    }

    public static bool IsFullscreenLoaded()
    {
        return false;
    }

    public static void ShowInterstitial()
    {
        Debug.Log("AdsManager: interstitial requested, none loaded");
    }

    internal static void NoAdsPurchased()
    {
        if (OnNoAdsPurchasedAction != null)
        {
            OnNoAdsPurchasedAction(!isNoAdsPurchased);
        }
        RectTransformChanger.СhangePosition();
    }
}
