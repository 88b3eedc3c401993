/*
 * Describes a store item that grants other items, read from JSON and resolved to trading items
 * through Content on each access.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using SimpleJSON;

namespace DLC
{
    /// <summary>
    /// A store item (ItemID) that grants several others (ItemIDs).
    /// </summary>
    public class StoreBundle
    {
        public string ItemID;
        public List<string> ItemIDs = new List<string>();

        public StoreBundle()
        {
        }

        public StoreBundle(JSONNode node)
        {
            ItemID = node["item_id"];
            // Each element of "items" is cast to its string form; the list keeps the JSON order.
            ItemIDs = Content.ReadList(node["items"], item => (string)item);
        }

        public TradingItem TradingItem
        {
            get { return Content.GetTradingItemByItemID(ItemID); }
        }

        [XmlIgnore]
        public List<TradingItem> TradingItems
        {
            // Item IDs that Content cannot resolve are dropped, so this list can be shorter than
            // ItemIDs.
            get { return ItemIDs.ConvertAll(id => Content.GetTradingItemByItemID(id)).FindAll(item => item != null); }
        }
    }
}
