using DLC;
using DLC.Downloader;

/// <summary>
/// Fetches the content's backgrounds and their covers into URLManager.BackgroundsRoot when they
/// are missing or their cover was updated.
/// </summary>
public static class BackgroundManager
{
    public static void Init()
    {
        foreach (Background item in Content.Instance.Backgrounds)
        {
            if (!item.isCoverAvailable || item.UpdateCover)
            {
                MonoDownloader.Instance.StartDownload(item.ExternalCoverPath, item.LocalCoverPath, delegate(DownloaderTask task)
                {
                    if (task.IsSuccesfull)
                    {
                        item.UpdateCover = false;
                    }
                });
            }
            if (!item.isBackgroundAvailable)
            {
                MonoDownloader.Instance.StartDownload(item.ExternalBackgroundPath, item.LocalBackgroundPath, null);
            }
        }
    }
}
