using System.IO;
using System.Linq;
using DLC;
using UnityEngine;
using Xunit;

// Download a pack: the preview's Download button fetches and unpacks the archive and the page comes back as a showcase.
public class DownloadTests
{
    static PictureSet Juicy { get { return Content.GetPictureSet("JuicyFruits"); } }

    // The screen with each line trimmed and joined by '|', so a tile's lines read the same at any depth.
    static string Flat { get { return string.Join("|", GameRun.Screen.Split('\n').Select(l => l.Trim())); } }

    static string ServerArchive { get { return Path.Combine(GameRun.Folder, "server", "packs", "JuicyFruits", "pack.zip"); } }

    static bool Flying;

    // The menu reopens JuicyFruits, not yet downloaded, as a preview; its Download button starts the download.
    // Returns the screen right after the tap; Flying tells whether the icon's fly clip was playing then.
    static string Download()
    {
        Assert.Contains("Page_JuicyFruits/Preview Scroller", GameRun.Screen);
        GameRun.Click("Preview Options/Download");
        string during = Flat;
        Flying = GameObject.Find("Preview Options/Download Icon").GetComponent<Animation>()["DownloadIconFly"].enabled;
        FrameLoop.Run(2);
        return during;
    }

    [Fact]
    public void DownloadUnpacksPackAndRebuildsPageAsShowcase()
    {
        GameRun.Start();
        Assert.Equal(PictureSetStatus.NOT_DOWNLOADED, Juicy.Status);
        // The widget keeps the count of the covers' downloads at start; cleared so only this download's count shows.
        GameObject.Find("Download Widget/Count").GetComponent<UILabel>().text = "";

        string during = Download();

        Assert.True(Flying);
        Assert.Contains("Download Widget|Count \"1\"", during);
        Assert.Contains("Download (disabled)", during);
        Assert.Equal(PictureSetStatus.AVAILABLE, Juicy.Status);
        Assert.True(File.Exists(Juicy.GetAvailablePicture(2).TexturePath));
        Assert.False(File.Exists(Juicy.ArchivePath));
        string screen = GameRun.Screen;
        Assert.Contains("Page_JuicyFruits/Page Scroller/Page Scroller Content", screen);
        Assert.Contains("Image <2 1024x768>", screen);
        Assert.DoesNotContain("Preview Scroller", screen);
        Assert.Contains("Package JuicyFruits *|Name \"Juicy Fruits\"|Cover <JuicyFruits_cover 256x256>|Border (sprite)|Package Flashes", Flat);
    }

    [Fact]
    public void FailedDownloadLeavesPackNotDownloadedAndButtonBack()
    {
        GameRun.Start();
        File.Delete(ServerArchive);

        Download();

        Assert.Equal(PictureSetStatus.NOT_DOWNLOADED, Juicy.Status);
        string screen = GameRun.Screen;
        Assert.Contains("Page_JuicyFruits/Preview Scroller", screen);
        Assert.Contains("Preview Options/Download *", screen);
        Assert.Contains("Package JuicyFruits *|Name \"Juicy Fruits\"|Cover <JuicyFruits_cover 256x256>|Border (sprite)|Status/Download Icon (sprite)", Flat);
    }

    [Fact]
    public void CorruptArchiveIsReportedNotMarkedAvailable()
    {
        GameRun.Start();
        File.WriteAllText(ServerArchive, "not a zip");
        ContentLoaderEvent reported = null;
        GameObject.Find("Package JuicyFruits").AddComponent<ArchiveListener>().Heard = e => reported = e;

        Download();

        Assert.Equal(PictureSetStatus.NOT_UNPACKED, reported.Status);
        Assert.Equal(PictureSetStatus.NOT_UNPACKED, Juicy.Status);
        Assert.False(Juicy.FilesFound);
        string screen = GameRun.Screen;
        Assert.Contains("Page_JuicyFruits/Preview Scroller", screen);
        Assert.Contains("Preview Options/Download *", screen);
        Assert.Contains("Package JuicyFruits *|Name \"Juicy Fruits\"|Cover <JuicyFruits_cover 256x256>|Border (sprite)|Status/Download Icon (sprite)", Flat);

        // A good archive on the next tap replaces the corrupt one.
        Host.SampleContent.Write(Path.Combine(GameRun.Folder, "server"));
        Download();
        Assert.Equal(PictureSetStatus.AVAILABLE, Juicy.Status);
        Assert.Contains("Page_JuicyFruits/Page Scroller", GameRun.Screen);
    }

    // Hears the "ArchiveProcessed" message that the menu broadcasts to the pack tiles.
    class ArchiveListener : MonoBehaviour
    {
        public System.Action<ContentLoaderEvent> Heard;
        void ArchiveProcessed(ContentLoaderEvent e) { Heard(e); }
    }
}
