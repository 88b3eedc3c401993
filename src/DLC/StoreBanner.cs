using System.Collections.Generic;
using SimpleJSON;

namespace DLC
{
    /// <summary>
    /// A banner of a BANNERS_SET section; it sells ItemID and may stand in (Intercepts) when
    /// another item is bought. Its image path is relative to Location.Local, fetched from the server
    /// when missing.
    /// </summary>
    public class StoreBanner
    {
        public string ItemID;
        public string Text;
        public string FullscreenImage;
        public List<string> Intercepts = new List<string>();

        public StoreBanner()
        {
        }

        public StoreBanner(JSONNode node)
        {
            ItemID = node["item_id"];
            Text = node["text"];
            FullscreenImage = node["fullscreen_image"];
            Intercepts = Content.ReadList(node["intercepts"], item => (string)item);
        }

        public string LocalFullscreenImagePath
        {
            get { return FullscreenImage; }
        }

        public TradingItem TradingItem
        {
            get { return Content.GetTradingItemByItemID(ItemID); }
        }
    }
}
