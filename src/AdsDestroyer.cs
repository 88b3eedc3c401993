using DLC.Purchases;

/// <summary>
/// Tells the menu whether its ads are to be removed: they are once no-ads is bought.
/// </summary>
public static class AdsDestroyer
{
    public static bool isNoAdsPurchased()
    {
        return GoodOldPuzzlesStore.isItemPurchased(GoodOldPuzzlesStore.NO_ADS.ItemId);
    }
}
