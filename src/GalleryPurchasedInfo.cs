/// <summary>
/// My Images lets the first FREE_GAMES pictures be played; more needs the My Images purchase.
/// </summary>
public static class GalleryPurchasedInfo
{
    public const int FREE_GAMES = 1;

    public static bool isNewGameAllowed(int gamesCount)
    {
        return gamesCount <= FREE_GAMES || DLC.Purchases.GoodOldPuzzlesStore.IsMyImagesPurchased();
    }
}
