using System.Xml.Serialization;
using SimpleJSON;

namespace DLC
{
    /// <summary>
    /// One puzzle picture of a pack. Its file is FileName in the pack's local folder, its cover the
    /// same name under "covers". Mode statuses and rotations come from the saves, so they are not
    /// kept in the local copy; IsStrictlyFree (free in content or earned) is.
    /// </summary>
    public class Picture
    {
        public string PictureSetAlias;
        public int IndexInPictureSet;
        public int ImageFileIndex;
        public string FileName;
        public string Description;
        public bool IsStrictlyFree;
        public DateFrame DateFrame = new DateFrame();

        private SerializableDictionary<int, PictureStatusState> _status = new SerializableDictionary<int, PictureStatusState>();

        public Picture()
        {
        }

        /// <summary>
        /// A My Images picture: its file is "index.jpg" in the pack's folder.
        /// </summary>
        public Picture(string pictureSetAlias, int index)
        {
            PictureSetAlias = pictureSetAlias;
            ImageFileIndex = index;
            FileName = index + ".jpg";
            Description = string.Empty;
        }

        public Picture(string pictureSetAlias, int index, JSONNode node)
        {
            PictureSetAlias = pictureSetAlias;
            IndexInPictureSet = index;
            ImageFileIndex = index;
            FileName = node["filename"];
            Description = node["description"];
            IsStrictlyFree = node["free"].AsBool;
            DateFrame = new DateFrame(node);
        }

        [XmlIgnore]
        public SerializableDictionary<int, bool> PieceRotation { get; set; }

        public PictureSet PictureSet
        {
            get { return Content.GetPictureSet(PictureSetAlias); }
        }

        private bool IsMyImage
        {
            get { return PictureSetAlias == Content.MY_IMAGES; }
        }

        public string TexturePath
        {
            get { return FileUtils.CombinePath(Location.Local, PictureSetAlias, FileName); }
        }

        public string SpritePath
        {
            get { return TexturePath; }
        }

        public string CoverPath
        {
            get { return IsMyImage ? TexturePath : FileUtils.CombinePath(Location.Local, PictureSetAlias, "covers", FileName); }
        }

        public string ExternalTexturePath
        {
            get { return FileUtils.CombinePath(Location.Server, PictureSet.Url, FileName); }
        }

        public string ExternalCoverPath
        {
            get { return FileUtils.CombinePath(Location.Server, PictureSet.Url, "covers", FileName); }
        }

        /// <summary>
        /// Free to play without buying the pack: strictly free, a picture of a pack that is not
        /// paid, or an image of the day inside its date window.
        /// </summary>
        public bool IsFree
        {
            get
            {
                if (IsStrictlyFree)
                {
                    return true;
                }
                PictureSet set = PictureSet;
                if (set == null)
                {
                    return false;
                }
                return set.IsImageOfTheDay ? DateFrame.IsActive : !set.IsPaid;
            }
        }

        public bool IsActiveTodayForImageOFTheDay
        {
            get
            {
                PictureSet set = PictureSet;
                return set != null && set.IsImageOfTheDay && DateFrame.IsActive;
            }
        }

        public PictureStatusState GetStatus(int mode)
        {
            PictureStatusState state;
            return _status.TryGetValue(mode, out state) ? state : PictureStatusState.DEFAULT;
        }

        public void SetStatus(int mode, PictureStatusState state)
        {
            _status[mode] = state;
        }

        public bool GetRotationState(int mode)
        {
            bool rotation;
            return PieceRotation != null && PieceRotation.TryGetValue(mode, out rotation) && rotation;
        }

        public void SetRotationState(int mode, bool rotation)
        {
            PieceRotation[mode] = rotation;
        }
    }
}
