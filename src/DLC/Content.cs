/*
 * Holds the puzzle content: packs, store sections, trading items, offers, bundles, tracks and
 * backgrounds, either parsed from JSON by the node constructor or loaded by ContentLoader.
 * Instance loads once and calls Build, which rebuilds the alias lookup behind Regular and
 * refreshes every pack's availability and status. Merge and RemovePreCompiledContentFromInstance
 * call Build again after changing PictureSets. Merge must run before
 * RemovePreCompiledContentFromInstance, because only a merge sets the fetched flag and the
 * FromServer marks that removal relies on. Most static lookups reach Instance, so the first such
 * call triggers the load.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

namespace DLC
{
    /// <summary>
    /// The content model. The instance is what the local copy keeps (read at first use, see
    /// ContentLoader); the statics are the lookups the menu and game use.
    /// </summary>
    public class Content
    {
        /// <summary>
        /// GetPictureSet checks this alias only after the regular packs, so a regular pack using
        /// the same alias would win.
        /// </summary>
        public const string MY_IMAGES = "MyImages";

        public int Version;
        public DateTime LastFetch = DateTime.MinValue;
        public string SpecialOffer;
        public List<string> ObsoleteVersions = new List<string>();
        public List<PictureSet> PictureSets = new List<PictureSet>();
        public SerializableDictionary<string, StoreSection> StoreSections = new SerializableDictionary<string, StoreSection>();
        public List<TradingItem> TradingItems = new List<TradingItem>();
        public List<StoreOffer> Offers = new List<StoreOffer>();
        public List<StoreBundle> Bundles = new List<StoreBundle>();
        public SerializableDictionary<string, Soundtrack> TrackList = new SerializableDictionary<string, Soundtrack>();
        public List<Background> Backgrounds = new List<Background>();

        /// <summary>
        /// Alias index of PictureSets; it is stale until Build runs after any change to the list.
        /// </summary>
        private readonly Dictionary<string, PictureSet> _regular = new Dictionary<string, PictureSet>();
        /// <summary>
        /// Set only by Merge, and it gates RemovePreCompiledContentFromInstance.
        /// </summary>
        private bool _fetched;

        private static Content _instance;
        /// <summary>
        /// When this is null, the getter calls MyImagesGallery.CreateMyImagesPackage and then
        /// returns whatever is stored. The result is therefore null unless that call or the setter
        /// has assigned it.
        /// </summary>
        private static PictureSet _myImages;

        public Content()
        {
        }

        /// <summary>
        /// The server's content.json (schema in ContentLoader.cs).
        /// </summary>
        public Content(JSONNode node)
        {
            Version = node["version"].AsInt;
            SpecialOffer = node["special_offer"];
            ObsoleteVersions = ReadList(node["obsolete_versions"], item => (string)item);
            PictureSets = ReadList(node["packs"], item => new PictureSet(item));
            // Sections are keyed by name, so a later section with a duplicate name replaces the
            // earlier one.
            ReadList(node["sections"], item => new StoreSection(item)).ForEach(section => StoreSections[section.Name] = section);
            TradingItems = ReadList(node["trading_items"], item => new TradingItem(item));
            Offers = ReadList(node["offers"], item => new StoreOffer(item));
            Bundles = ReadList(node["bundles"], item => new StoreBundle(item));
            // Tracks are keyed by their numeric id as a string, so a duplicate id keeps the last
            // entry.
            ReadList(node["tracks"], item => item).ForEach(item => TrackList[item["id"].AsInt.ToString()] = new Soundtrack(item));
            Backgrounds = ReadList(node["backgrounds"], item => new Background(item));
        }

        /// <summary>
        /// Maps each element in array order; an array with Count 0 yields an empty list.
        /// </summary>
        internal static List<T> ReadList<T>(JSONNode array, Func<JSONNode, T> read)
        {
            var list = new List<T>();
            for (int i = 0; i < array.Count; i++)
            {
                list.Add(read(array[i]));
            }
            return list;
        }

        public static Content Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = ContentLoader.Load();
                    // Runs before the instance is returned, so Regular and the pack statuses are
                    // ready for the first caller.
                    _instance.Build();
                }
                return _instance;
            }
        }

        public static Dictionary<string, PictureSet> Regular
        {
            get { return Instance._regular; }
        }

        public static Dictionary<string, Soundtrack> Tracks
        {
            get { return Instance.TrackList; }
        }

        public static PictureSet MyImages
        {
            get
            {
                if (_myImages == null)
                {
                    MyImagesGallery.CreateMyImagesPackage();
                }
                return _myImages;
            }
            set { _myImages = value; }
        }

        public static PictureSet Started { get; set; }
        public static PictureSet Completed { get; set; }
        public static Picture LastUsed { get; set; }

        /// <summary>
        /// Packs are merged one by one by their version and keep their local state; the store
        /// lists, tracks and app settings are taken unless the server's content version is lower.
        /// Backgrounds merge as DLC.Background does.
        /// </summary>
        public void Merge(Content server)
        {
            // A pack new to the local copy is added as-is, and UpdateFrom on itself then does
            // nothing because the versions are equal. Either way the pack is marked as served.
            foreach (PictureSet set in server.PictureSets)
            {
                PictureSet local = PictureSets.Find(s => s.Alias == set.Alias);
                if (local == null)
                {
                    PictureSets.Add(local = set);
                }
                local.UpdateFrom(set);
                local.FromServer = true;
            }
            foreach (Background background in server.Backgrounds)
            {
                // Backgrounds match by Name: new ones are appended and existing ones update in
                // place.
                Background local = Backgrounds.Find(b => b.Name == background.Name);
                if (local == null)
                {
                    Backgrounds.Add(background);
                }
                else
                {
                    local.Update(background);
                }
            }
            // Example: local version 5 with server version 4 keeps the local lists, while server
            // version 5 or 6 replaces them, so equal versions also take the server's.
            if (Version <= server.Version)
            {
                Version = server.Version;
                SpecialOffer = server.SpecialOffer;
                ObsoleteVersions = server.ObsoleteVersions;
                StoreSections = server.StoreSections;
                TradingItems = server.TradingItems;
                Offers = server.Offers;
                Bundles = server.Bundles;
                TrackList = server.TrackList;
            }
            // When the local version is newer, its own sections are marked here as well, so
            // RemovePreCompiledContentFromInstance keeps them.
            foreach (StoreSection section in StoreSections.Values)
            {
                section.FromServer = true;
            }
            _fetched = true;
            Build();
        }

        private void Build()
        {
            // Cleared first so the aliases of removed packs disappear; a duplicate alias leaves
            // the later pack in the lookup.
            _regular.Clear();
            foreach (PictureSet set in PictureSets)
            {
                _regular[set.Alias] = set;
            }
            foreach (PictureSet set in PictureSets)
            {
                // Availability is refreshed before the status, so HasFreePictures, which
                // CouldBeDownloaded reads, reflects the current date.
                set.UpdatePicturesAvailability();
                set.UpdateStatus();
            }
        }

        /// <summary>
        /// Once the server's content has been merged, drops the packs and sections that only the
        /// earlier local copy held (the server no longer lists them).
        /// </summary>
        public void RemovePreCompiledContentFromInstance()
        {
            // FromServer is not saved, so before a merge every pack would count as local-only and
            // be removed; this flag prevents that.
            if (!_fetched)
            {
                return;
            }
            PictureSets.RemoveAll(set => !set.FromServer);
            // Iterates over a copy, because removing from the dictionary while enumerating its
            // values would throw.
            foreach (StoreSection section in new List<StoreSection>(StoreSections.Values))
            {
                if (!section.FromServer)
                {
                    StoreSections.Remove(section.Name);
                }
            }
            Build();
        }

        public static PictureSet GetActivePictureSet()
        {
            return GetPictureSet(GameState.PictureSetAlias);
        }

        public static PictureSet GetPictureSet(string alias)
        {
            PictureSet set;
            // Returns null for a null or empty alias before touching Regular, so no load happens.
            // Otherwise it checks regular packs, then My Images, then Started, then Completed.
            if (string.IsNullOrEmpty(alias))
            {
                return null;
            }
            if (Regular.TryGetValue(alias, out set))
            {
                return set;
            }
            if (alias == MY_IMAGES)
            {
                return MyImages;
            }
            if (Started != null && alias == Started.Alias)
            {
                return Started;
            }
            return Completed != null && alias == Completed.Alias ? Completed : null;
        }

        public static PictureSet GetPictureSetByProductID(string productId)
        {
            // A pack without a trading item has a null ProductID and never matches, even when
            // productId is null.
            return Instance.PictureSets.Find(set => set.ProductID != null && set.ProductID == productId);
        }

        public static Picture GetPictureByAliasAndIndex(string alias, int index)
        {
            PictureSet set = GetPictureSet(alias);
            // An unknown alias or an index outside the full Pictures array gives null.
            return set != null && index >= 0 && index < set.Pictures.Length ? set.Pictures[index] : null;
        }

        public static TradingItem GetTradingItemByItemID(string itemId)
        {
            return string.IsNullOrEmpty(itemId) ? null : Instance.TradingItems.Find(item => item.ItemID == itemId);
        }

        /// <summary>
        /// Matched by the bundle's item id or its product id (purchase events carry either).
        /// </summary>
        public static StoreBundle GetBundleByTradingItemID(string productId)
        {
            return Instance.Bundles.Find(bundle => bundle.ItemID == productId ||
                (bundle.TradingItem != null && bundle.TradingItem.ProductID == productId));
        }

        public static List<StoreOffer> GetOffersFor(string itemId)
        {
            return Instance.Offers.FindAll(offer => offer.ForItem == itemId);
        }

        public static List<StoreBanner> GetInterceptorsFor(string itemId)
        {
            var banners = new List<StoreBanner>();
            foreach (StoreSection section in Instance.StoreSections.Values)
            {
                // Collects matching banners from every section, so one item can gather
                // interceptors from several sections.
                banners.AddRange(section.Banners.FindAll(banner => banner.Intercepts.Contains(itemId)));
            }
            return banners;
        }

        public static bool IsSetRegular(string alias)
        {
            // True only for packs in PictureSets; My Images, Started and Completed are not in this
            // lookup.
            return Regular.ContainsKey(alias);
        }

        public static bool HasSetStatus(string alias, PictureSetStatus status)
        {
            PictureSet set = GetPictureSet(alias);
            return set != null && set.Status == status;
        }
    }
}
