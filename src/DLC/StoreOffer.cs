using SimpleJSON;

namespace DLC
{
    /// <summary>
    /// Shown instead of the plain purchase of ForItem: buy ItemID, or unlock the active picture of
    /// the pack Alias with a rewarded video.
    /// </summary>
    public class StoreOffer
    {
        public string ForItem;
        public string Text;
        public string Button;
        public StoreOfferType Type;
        public string ItemID;
        public string Alias;

        public StoreOffer()
        {
        }

        public StoreOffer(JSONNode node)
        {
            ForItem = node["for_item"];
            Text = node["text"];
            Button = node["button"];
            Type = (string)node["type"] == "unlock_active_picture_vungle" ? StoreOfferType.UNLOCK_ACTIVE_PICTURE_VUNGLE : StoreOfferType.PURCHASE;
            ItemID = node["item_id"];
            Alias = node["pack"];
        }

        public TradingItem TradingItem
        {
            get { return Content.GetTradingItemByItemID(ItemID); }
        }

        public PictureSet PictureSet
        {
            get { return Content.GetPictureSet(Alias); }
        }
    }
}
