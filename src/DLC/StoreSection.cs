/*
 * Describes one store row read from JSON and resolves its pack aliases to picture sets through
 * Content. Sections sort by their Order value through CompareTo.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SimpleJSON;

namespace DLC
{
    /// <summary>
    /// A row of the store: packs (by alias) or banners, placed by Order.
    /// </summary>
    public class StoreSection : IComparable<StoreSection>
    {
        public string Name;
        public string SectionUIObjectName;
        public int Order;
        public StoreSectionContentType ContentType;
        public bool AlwaysShowInFilter;
        public List<string> PackAliases = new List<string>();
        public List<StoreBanner> Banners = new List<StoreBanner>();

        [XmlIgnore]
        public bool FromServer;

        public StoreSection()
        {
        }

        public StoreSection(JSONNode node)
        {
            Name = node["name"];
            SectionUIObjectName = node["ui_name"];
            Order = node["order"].AsInt;
            // Only the exact string "banners_set" selects banners; any other or missing type
            // becomes PICTURE_SET.
            ContentType = (string)node["type"] == "banners_set" ? StoreSectionContentType.BANNERS_SET : StoreSectionContentType.PICTURE_SET;
            AlwaysShowInFilter = node["always_show"].AsBool;
            PackAliases = Content.ReadList(node["packs"], item => (string)item);
            // Each element of "banners" is built into a StoreBanner, in JSON order.
            Banners = Content.ReadList(node["banners"], item => new StoreBanner(item));
        }

        [XmlIgnore]
        public List<PictureSet> PictureSets
        {
            // Nothing is filtered here, so the result has one entry per alias, in alias order,
            // whatever GetPictureSet returns for it.
            get { return PackAliases.ConvertAll(alias => Content.GetPictureSet(alias)); }
        }

        public int CompareTo(StoreSection other)
        {
            // Ascending by Order, so a section with Order 1 sorts before one with Order 3; equal
            // orders compare as equal.
            return Order.CompareTo(other.Order);
        }
    }
}
