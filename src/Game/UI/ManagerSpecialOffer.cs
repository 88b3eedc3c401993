/*
 * Lazily creates one shared instance that reports whether content.json named a special-offer file.
 * It copies that file from the server location to the same relative path under the local location.
 * Subscribers learn of completion through OnOfferJSONDownloaded, which carries no result.
 */
using System;
using DLC;
using DLC.Downloader;

namespace Game.UI
{
    /// <summary>
    /// The special offer file that content.json may name ("special_offer"); it is downloaded next
    /// to the local content copy.
    /// </summary>
    public class ManagerSpecialOffer
    {
        private static ManagerSpecialOffer _instance;

        public event Action OnOfferJSONDownloaded;

        public static ManagerSpecialOffer Instance
        {
            // The instance is created on first access and reused afterwards.
            get { return _instance ?? (_instance = new ManagerSpecialOffer()); }
        }

        public bool isSpecialOfferExistInServer()
        {
            // True only when Content holds a non-empty special-offer file name.
            return !string.IsNullOrEmpty(Content.Instance.SpecialOffer);
        }

        public void LoadJsonSpecialOffer()
        {
            string file = Content.Instance.SpecialOffer;
            // The same relative file name is joined to both the server and the local root.
            MonoDownloader.Instance.StartDownload(FileUtils.CombinePath(Location.Server, file), FileUtils.CombinePath(Location.Local, file), delegate(DownloaderTask task)
            {
                // The callback does not inspect the task; it only notifies subscribers, if any.
                if (OnOfferJSONDownloaded != null)
                {
                    OnOfferJSONDownloaded();
                }
            });
        }
    }
}
