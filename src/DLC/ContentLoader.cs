// content.json, read from Location.Server (a folder path or URL; keys as in DLC/Background.cs):
// { "version": 1,                       // store lists below are taken unless this is lower than the local copy's
//   "special_offer": "special_offer.json", "obsolete_versions": ["1.0"],
//   "packs": [ { "alias", "name", "description", "type": "regular"|"image_of_the_day", "version",
//       "url_location": folder on the server holding <archive>, <cover>, <filename> and covers/<filename>,
//       "archive": "pack.zip" (the pictures, unpacked into Location.Local/<alias>), "cover": "cover.jpg",
//       "paid", "item_id", "cost", "hide_locked", "suppress_status_paid", "favorite", "hidden",
//       "date_from", "date_to" (image of the day: "yyyy-MM-dd", to exclusive),
//       "ribbon": { "image_url", "x", "y", "color": "RRGGBB[AA]" },
//       "pictures": [ { "filename", "description", "free", "date_from", "date_to" } ] } ],
//   "sections": [ { "name", "ui_name", "order", "type": "picture_set"|"banners_set", "always_show",
//       "packs": [alias], "banners": [ { "item_id", "text", "fullscreen_image", "intercepts": [item_id] } ] } ],
//   "trading_items": [ { "item_id", "product_id", "name", "market", "price" } ],
//   "offers": [ { "for_item", "text", "button": "BUY"|"UNLOCK", "type": "purchase"|"unlock_active_picture_vungle", "item_id", "pack" } ],
//   "bundles": [ { "item_id", "items": [item_id] } ],
//   "tracks": [ { "id", "filename", "url_location", "length": the file's size in bytes (a track plays only when its file has it) } ],
//   "backgrounds": [ { "name", "filename", "url_location", "cover_url_location", "version" } ] }
// A pack's "version" must grow for a change to replace the local copy's entry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using DLC.Downloader;
using SimpleJSON;
using UnityEngine;

namespace DLC
{
    /// <summary>
    /// Keeps the local copy of the content (XmlSerializer, Location.Local/content.xml), fetches the
    /// server's content.json and downloads pack archives and covers.
    /// </summary>
    public static class ContentLoader
    {
        private const double EXPIRATION_HOURS = 1;

        public static event Action<bool> OnFetchCompleted;

        private static bool _fetching;
        private static readonly Dictionary<string, DownloaderTask> _archives = new Dictionary<string, DownloaderTask>();

        private static string LocalCopyPath
        {
            get { return FileUtils.CombinePath(Location.Local, "content.xml"); }
        }

        public static bool IsExpired
        {
            get { return (DateTime.UtcNow - Content.Instance.LastFetch).TotalHours >= EXPIRATION_HOURS; }
        }

        public static Content Load()
        {
            if (File.Exists(LocalCopyPath))
            {
                try
                {
                    using (var stream = File.OpenRead(LocalCopyPath))
                    {
                        return (Content)new XmlSerializer(typeof(Content)).Deserialize(stream);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return new Content();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Location.Local);
            using (var stream = File.Create(LocalCopyPath))
            {
                new XmlSerializer(typeof(Content)).Serialize(stream, Content.Instance);
            }
        }

        /// <summary>
        /// Downloads content.json, merges it into the instance, saves the local copy and raises
        /// OnFetchCompleted(true); a failure leaves the local copy in use and raises false.
        /// </summary>
        public static void Fetch(bool force = false)
        {
            if (_fetching || !(force || IsExpired))
            {
                return;
            }
            _fetching = true;
            MonoDownloader.Instance.StartDownload(FileUtils.CombinePath(Location.Server, "content.json"),
                FileUtils.CombinePath(Location.Local, "content.json"), OnContentDownloaded);
        }

        private static void OnContentDownloaded(DownloaderTask task)
        {
            _fetching = false;
            bool isFetched = task.IsSuccesfull;
            if (isFetched)
            {
                try
                {
                    Content.Instance.Merge(new Content(JSONNode.Parse(File.ReadAllText(task.To))));
                    Content.Instance.LastFetch = DateTime.UtcNow;
                    Save();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    isFetched = false;
                }
            }
            if (OnFetchCompleted != null)
            {
                OnFetchCompleted(isFetched);
            }
            if (PackageSelectorBuilder.sharedInstance != null)
            {
                PackageSelectorBuilder.sharedInstance.ContentUpdateFetched();
            }
        }

        public static bool IsDownloading(string alias)
        {
            DownloaderTask task;
            return _archives.TryGetValue(alias, out task) && !task.IsDone;
        }

        public static void RequestArchive(string alias)
        {
            DownloadArchive(Content.GetPictureSet(alias), null);
        }

        /// <summary>
        /// Downloads and unpacks one pack for the bundle screen, reporting the download's progress;
        /// a pack already downloading calls onComplete when its running download ends.
        /// </summary>
        public static List<DownloaderTask> RequestPictureSet(string alias, Action<float> onProgress, Action onComplete)
        {
            var tasks = new List<DownloaderTask>();
            if (IsDownloading(alias))
            {
                _archives[alias].taskFinishedSucsess += delegate { onComplete(); };
            }
            DownloaderTask task = DownloadArchive(Content.GetPictureSet(alias), onComplete);
            if (task != null)
            {
                tasks.Add(task);
                MonoDownloader.Instance.StartCoroutine(ReportProgress(task, onProgress));
            }
            return tasks;
        }

        private static IEnumerator ReportProgress(DownloaderTask task, Action<float> onProgress)
        {
            while (!task.IsDone)
            {
                onProgress(task.Progress);
                yield return null;
            }
        }

        /// <summary>
        /// The archive goes to Location.Local/alias.zip and is unpacked into the pack's folder; the
        /// pack tiles hear of the start (StartDownloadingArchives) and of the end ("ArchiveProcessed").
        /// A pack that is paid and not bought is not downloaded unless it offers free pictures.
        /// </summary>
        private static DownloaderTask DownloadArchive(PictureSet set, Action onComplete)
        {
            if (set == null || !set.CouldBeDownloaded || IsDownloading(set.Alias))
            {
                return null;
            }
            set.Status = PictureSetStatus.DOWNLOADING;
            UIManager.StartDownloadingArchives(set.Alias);
            DownloaderTask task = MonoDownloader.Instance.StartDownload(set.ExternalArchivePath, set.ArchivePath, delegate(DownloaderTask done)
            {
                _archives.Remove(set.Alias);
                if (done.IsSuccesfull)
                {
                    UnZip.unZipFile(set.ArchivePath, set.LocalFolder, set.Alias, delegate(bool isCompleted, string alias)
                    {
                        if (isCompleted)
                        {
                            File.Delete(set.ArchivePath);
                        }
                    });
                }
                set.UpdateStatus();
                UIManager.TransmitMessage("ArchiveProcessed", new ContentLoaderEvent(set.Alias, set.Status));
                if (onComplete != null)
                {
                    onComplete();
                }
            });
            if (!task.IsDone)
            {
                _archives[set.Alias] = task;
            }
            return task;
        }

        /// <summary>
        /// Fetches the missing covers of a pack's pictures (for its preview page).
        /// </summary>
        public static void RequestAllCovers(PictureSet set)
        {
            if (set == null)
            {
                return;
            }
            for (int i = 0; i < set.AvailableSize; i++)
            {
                Picture picture = set.GetAvailablePicture(i);
                if (!File.Exists(picture.CoverPath))
                {
                    MonoDownloader.Instance.StartDownload(picture.ExternalCoverPath, picture.CoverPath, delegate(DownloaderTask task)
                    {
                        if (task.IsSuccesfull)
                        {
                            UIManager.OnPackageCoverReady(picture.CoverPath);
                        }
                    });
                }
            }
        }
    }
}
