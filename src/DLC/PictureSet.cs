/*
 * Describes one pack of pictures and derives its paths, purchase state, shown pictures and status
 * from its fields, the store and the files on disk. Packs are read from a JSON entry or made from
 * an alias and type. UpdateFrom copies a newer entry over every public field by reflection while
 * keeping some local flags. Available is a cached list of the shown pictures;
 * UpdatePicturesAvailability rebuilds it, and it is dropped whenever Pictures changes.
 * UpdateStatus picks one status by checks in a fixed order, so refreshing availability first keeps
 * its free-picture check current.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using SimpleJSON;
using SmartLocalization;

namespace DLC
{
    /// <summary>
    /// One pack. Content packs (REGULAR, IMAGE_OF_THE_DAY) live in Location.Local/alias once their
    /// archive is unpacked; MY_IMAGES, STARTED and COMPLETED are built by the menu and show their
    /// first picture's cover.
    /// A paid pack counts as bought only when the store says so.
    /// </summary>
    public class PictureSet
    {
        public string Alias;
        public string Name;
        public string Description;
        public PictureSetType PictureSetType;
        public int Version;
        public string Url;
        public string Cover;
        public string Archive;
        public bool Paid;
        public string ItemID;
        public string Cost;
        public bool HideLocked;
        public bool SuppressStatusPaid;
        public bool PackageFavorite;
        public bool Hidden;
        public bool Autoload;
        public bool UpdateCover;
        public DateFrame DateFrame = new DateFrame();
        public StoreCoverRibbon CoverRibbon;
        public Picture[] Pictures = new Picture[0];

        /// <summary>
        /// Not saved; UpdateStatus recomputes it.
        /// </summary>
        [XmlIgnore]
        public PictureSetStatus Status;

        /// <summary>
        /// Not saved, so a loaded pack starts false until Content.Merge sets it.
        /// </summary>
        [XmlIgnore]
        public bool FromServer;

        /// <summary>
        /// Cache for Available, where null means rebuild on the next read. Being private, the
        /// reflection copy in UpdateFrom skips it, so it is cleared by hand there.
        /// </summary>
        private List<Picture> _available;

        public PictureSet()
        {
        }

        /// <summary>
        /// For menu-built packs, the alias doubles as name and URL and the status starts as
        /// AVAILABLE. The cover.jpg name is used only while the pack has no pictures.
        /// </summary>
        public PictureSet(string alias, PictureSetType type)
        {
            Alias = alias;
            Name = alias;
            Url = alias;
            Cover = "cover.jpg";
            PictureSetType = type;
            Status = PictureSetStatus.AVAILABLE;
        }

        /// <summary>
        /// Fields from the keys of a "packs" entry (see ContentLoader).
        /// </summary>
        public PictureSet(JSONNode node)
        {
            Alias = node["alias"];
            Name = node["name"];
            Description = node["description"];
            // Any type other than image_of_the_day, including a missing type, becomes REGULAR.
            PictureSetType = (string)node["type"] == "image_of_the_day" ? PictureSetType.IMAGE_OF_THE_DAY : PictureSetType.REGULAR;
            Version = node["version"].AsInt;
            Url = node["url_location"];
            Cover = node["cover"];
            Archive = node["archive"];
            Paid = node["paid"].AsBool;
            ItemID = node["item_id"];
            Cost = node["cost"];
            HideLocked = node["hide_locked"].AsBool;
            SuppressStatusPaid = node["suppress_status_paid"].AsBool;
            PackageFavorite = node["favorite"].AsBool;
            Hidden = node["hidden"].AsBool;
            DateFrame = new DateFrame(node);
            // A ribbon is built only when it has an image URL; otherwise CoverRibbon stays null.
            if (!string.IsNullOrEmpty(node["ribbon"]["image_url"]))
            {
                CoverRibbon = new StoreCoverRibbon(node["ribbon"]);
            }
            // The lambda increments this captured counter, so pictures get indices 0, 1, 2 in
            // array order under the alias set above.
            int index = 0;
            Pictures = Content.ReadList(node["pictures"], item => new Picture(Alias, index++, item)).ToArray();
        }

        /// <summary>
        /// Takes the other entry's data only when its version is higher; the local flags (Autoload,
        /// pictures made free) are kept and the cover is marked for a new download.
        /// </summary>
        public void UpdateFrom(PictureSet other)
        {
            // Example: local version 3 against 4 copies the data, while an equal or lower version
            // leaves this pack untouched.
            if (Version < other.Version)
            {
                // Free marks carry over by position, only for indices both lists have, so a
                // picture made free locally stays free in the new list.
                for (int i = 0; i < Pictures.Length && i < other.Pictures.Length; i++)
                {
                    other.Pictures[i].IsStrictlyFree |= Pictures[i].IsStrictlyFree;
                }
                // Set on the other entry first, because the field copy below overwrites this pack
                // with all of its public fields.
                other.Autoload = Autoload;
                other.UpdateCover = true;
                // Copies every public field, including Status and FromServer. Reference-type
                // fields such as Pictures and DateFrame end up shared with the other entry, not
                // duplicated.
                foreach (var field in typeof(PictureSet).GetFields())
                {
                    field.SetValue(this, field.GetValue(other));
                }
                _available = null;
            }
        }

        public string TranslatedName
        {
            get
            {
                // Uses Name as the localization key and falls back to Name when no text is found.
                string text = LanguageManager.Instance.GetTextValue(Name);
                return string.IsNullOrEmpty(text) ? Name : text;
            }
        }

        public string LocalFolder
        {
            get { return FileUtils.CombinePath(Location.Local, Alias); }
        }

        public string CoverPath
        {
            // Content packs and empty packs use their own cover file under Covers, named
            // alias_cover; other packs borrow the first picture's cover. Example: alias animals
            // with cover.jpg gives Covers/animals_cover.jpg under Location.Local.
            get { return IsContentPack || Pictures.Length == 0 ? FileUtils.CombinePath(Location.Local, "Covers", Alias + "_" + Cover) : Pictures[0].CoverPath; }
        }

        public string ExternalCoverPath
        {
            get { return IsContentPack || Pictures.Length == 0 ? FileUtils.CombinePath(Location.Server, Url, Cover) : Pictures[0].ExternalCoverPath; }
        }

        public string ArchivePath
        {
            get { return FileUtils.CombinePath(Location.Local, Alias + ".zip"); }
        }

        public string ExternalArchivePath
        {
            get { return FileUtils.CombinePath(Location.Server, Url, Archive); }
        }

        public bool isCoverAvailable
        {
            get { return File.Exists(CoverPath); }
        }

        public bool IsImageOfTheDay
        {
            get { return PictureSetType == PictureSetType.IMAGE_OF_THE_DAY; }
        }

        public bool IsMyImages
        {
            get { return PictureSetType == PictureSetType.MY_IMAGES; }
        }

        private bool IsContentPack
        {
            get { return PictureSetType == PictureSetType.REGULAR || IsImageOfTheDay; }
        }

        public TradingItem TradingItem
        {
            get { return Content.GetTradingItemByItemID(ItemID); }
        }

        public string ProductID
        {
            get { return TradingItem != null ? TradingItem.ProductID : null; }
        }

        public int Size
        {
            get { return Pictures.Length; }
        }

        public bool IsPaid
        {
            get { return Paid; }
        }

        /// <summary>
        /// Paid and not yet bought; without a trading item a paid pack can never count as bought.
        /// </summary>
        public bool CouldBePurchased
        {
            get { return Paid && !(TradingItem != null && Purchases.GoodOldPuzzlesStore.isItemPurchased(TradingItem.ItemID)); }
        }

        public bool CouldBeDownloaded
        {
            // A content pack can be downloaded when it is not waiting to be bought, when some
            // shown picture is free, or when the paid status is suppressed.
            get { return IsContentPack && (!CouldBePurchased || HasFreePictures || SuppressStatusPaid); }
        }

        public bool HasFreePictures
        {
            get { return Available.Exists(p => p.IsFree); }
        }

        public bool ShouldBeDisplayed
        {
            // Hidden packs never show, and an image of the day shows only while its date frame is
            // active.
            get { return !Hidden && (!IsImageOfTheDay || DateFrame.IsActive); }
        }

        public bool FilesFound
        {
            // An empty pack counts as not found, so this check never makes it AVAILABLE.
            get { return Pictures.Length > 0 && Array.TrueForAll(Pictures, p => File.Exists(p.TexturePath)); }
        }

        /// <summary>
        /// The pictures shown: all of them, except that an image of the day appears only once its
        /// window has started.
        /// </summary>
        private List<Picture> Available
        {
            get
            {
                if (_available == null)
                {
                    UpdatePicturesAvailability();
                }
                return _available;
            }
        }

        public int AvailableSize
        {
            get { return Available.Count; }
        }

        public Picture GetAvailablePicture(int index)
        {
            // Indexes the shown pictures, not Pictures, and gives null outside their range.
            return index >= 0 && index < Available.Count ? Available[index] : null;
        }

        public int GetPictureIndexInAvailables(int indexInPictureSet)
        {
            // Returns -1 when that picture is not shown, such as an image of the day before its
            // start.
            return Available.FindIndex(p => p.IndexInPictureSet == indexInPictureSet);
        }

        public void AddPicture(Picture picture)
        {
            // Only a picture of this pack is renumbered to its new position; a picture from
            // another pack keeps its own index.
            if (picture.PictureSetAlias == Alias)
            {
                picture.IndexInPictureSet = Pictures.Length;
            }
            // Grows the array by one on each call by copying it.
            Array.Resize(ref Pictures, Pictures.Length + 1);
            Pictures[Pictures.Length - 1] = picture;
            _available = null;
        }

        public void UpdatePicturesAvailability()
        {
            DateTime now = DateTime.Now;
            // Packs that are not image-of-the-day show every picture. An image of the day shows
            // the pictures whose DateFrame.From is at or before the current local time.
            _available = new List<Picture>(Pictures).FindAll(p => !IsImageOfTheDay || p.DateFrame.From <= now);
        }

        public void UpdatePurchaseStatus()
        {
            UpdatePicturesAvailability();
            UpdateStatus();
        }

        public void UpdateStatus()
        {
            // Checks run in order. Menu-built packs are always AVAILABLE. A content pack is
            // NOT_PAID when it cannot be downloaded, then DOWNLOADING while its download runs,
            // then AVAILABLE when every texture exists. Otherwise it is NOT_UNPACKED if the
            // archive is on disk, or NOT_DOWNLOADED if not.
            if (!IsContentPack)
            {
                Status = PictureSetStatus.AVAILABLE;
            }
            else if (!CouldBeDownloaded)
            {
                Status = PictureSetStatus.NOT_PAID;
            }
            else if (ContentLoader.IsDownloading(Alias))
            {
                Status = PictureSetStatus.DOWNLOADING;
            }
            else if (FilesFound)
            {
                Status = PictureSetStatus.AVAILABLE;
            }
            else
            {
                Status = File.Exists(ArchivePath) ? PictureSetStatus.NOT_UNPACKED : PictureSetStatus.NOT_DOWNLOADED;
            }
        }

        public override string ToString()
        {
            return Alias;
        }
    }
}
