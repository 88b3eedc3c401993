/*
 * Kinds of offer the store can present for an item.
 */
namespace DLC
{
    public enum StoreOfferType
    {
        PURCHASE,
        UNLOCK_ACTIVE_PICTURE_VUNGLE
    }
}
