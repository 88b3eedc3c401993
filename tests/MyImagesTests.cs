/*
 * Covers adding pictures to MyImages from the photo picker, both on the page and in the preview
 * grid, and across restarts. Jpg builds a minimal file whose header holds the given size, and Pick
 * writes it and hands it to the host gallery command. Numbering continues from saved pictures: 1,
 * 2, then 3 after a restart.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MyImagesTests
{
    static byte[] Jpg(int w, int h)
    {
        // Height then width are written as two bytes each, high byte first; for example, 800 gives
        // 3 and 32.
        return new byte[] { 0xFF, 0xD8, 0xFF, 0xC0, 0, 17, 8, (byte)(h >> 8), (byte)h, (byte)(w >> 8), (byte)w, 3, 1, 0x22, 0, 2, 0x11, 1, 3, 0x11, 1, 0xFF, 0xD9 };
    }

    // A picture chosen in the device's photo picker (the host's gallery command).
    static void Pick(int w, int h)
    {
        string file = Path.Combine(GameRun.Folder, "picked.jpg");
        File.WriteAllBytes(file, Jpg(w, h));
        Assert.True(Host.Program.Gallery(file));
        FrameLoop.Run(2);
    }

    [Fact]
    public void ChosenPictureJoinsMyImagesPageAndPreviewGrid()
    {
        GameRun.Start();
        GameRun.Click("Back Button");
        FrameLoop.Run(2);
        GameRun.Click("Special Panel/Show Button");
        GameRun.Click("Special Panel/Special Grid/Package MyImages");
        FrameLoop.Run(2);
        Assert.True(GameObject.Find("Gallery Panel") != null);
        Pick(800, 600);
        // The gallery panel closes once a picture is chosen.
        Assert.Null(GameObject.Find("Gallery Panel"));
        Assert.Contains("Page_MyImages/Page Scroller/Page Scroller Content/Picture *\n    Image <1 800x600>", GameRun.Screen);
        Pick(640, 480);
        Assert.Contains("Image <2 640x480>", GameRun.Screen);

        GameRun.Restart();
        GameRun.Click("Back Button");
        FrameLoop.Run(2);
        GameRun.Click("Special Panel/Special Grid/Package MyImages");
        FrameLoop.Run(2);
        GameRun.Click("Preview Grid Button");
        FrameLoop.Run(2);
        Assert.Contains("Preview_MyImages/Preview Scroller/Preview Scroller Content", GameRun.Screen);
        Pick(320, 240);
        string screen = GameRun.Screen;
        // The new picture appears twice, in the page and in the preview grid, with the page copy
        // first in the dump.
        Assert.Equal(2, screen.Split("Image <3 320x240>").Length - 1);
        Assert.True(screen.IndexOf("Image <3 320x240>") < screen.IndexOf("Preview_MyImages"));
        Assert.True(File.Exists(Path.Combine(MyImagesGallery.Folder, "3.jpg")));

        // Sending false for the chosen flag must add nothing, so the count stays at 3.
        File.WriteAllBytes(MyImagesGallery.ChosenImagePath, Jpg(100, 100));
        GameObject.Find("UI Root/Menu").SendMessage("IsImageFromGalleryChosen", "false");
        FrameLoop.Run(1);
        Assert.Equal(3, DLC.Content.MyImages.Size);
    }
}
