using SimpleJSON;

namespace DLC
{
    /// <summary>
    /// A store item as the content names it: Soomla item id, market product id, name, price (market
    /// money, or coins when not sold on the market).
    /// </summary>
    public class TradingItem
    {
        public string ItemID;
        public string ProductID;
        public string Name;
        public bool Market;
        public double Price;

        public TradingItem()
        {
        }

        public TradingItem(JSONNode node)
        {
            ItemID = node["item_id"];
            ProductID = node["product_id"];
            Name = node["name"];
            Market = node["market"].AsBool;
            Price = node["price"].AsFloat;
        }

        public bool IsPurchasedWithMarket
        {
            get { return Market; }
        }
    }
}
