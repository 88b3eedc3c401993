using DLC;
using DLC.Downloader;

namespace Game.UI
{
    /// <summary>
    /// Covers of the image-of-the-day packs: Dispose stops those still downloading when the menu
    /// goes away.
    /// </summary>
    public static class IOTDCoversLoader
    {
        public static void Dispose()
        {
            foreach (PictureSet set in Content.Instance.PictureSets)
            {
                if (!set.IsImageOfTheDay)
                {
                    continue;
                }
                foreach (Picture picture in set.Pictures)
                {
                    DownloaderTask task = MonoDownloader.Instance.GetTask(picture.ExternalCoverPath);
                    if (task != null)
                    {
                        MonoDownloader.Instance.StopDownload(task);
                    }
                }
            }
        }
    }
}
