/*
 * Drives the full-screen picture from a pack's preview: OpenPack goes from the start page back to
 * the packs and into one pack, TapSecondTile presses and releases a tile a tenth of a second
 * apart, and the tests check the download, pinch zoom, dragging, purchase and a pack whose tiles
 * open nothing.
 */
using System.IO;
using DLC;
using DLC.Purchases;
using Soomla.Store;
using UnityEngine;
using Xunit;

// Full-screen picture: a tile of a paid pack's preview opens its picture full screen, downloading it first.
public class FullscreenPictureTests
{
    static void OpenPack(string alias)
    {
        GameRun.Start();
        GameRun.Click("Back Button");
        FrameLoop.Run(2);
        GameRun.Click("Package " + alias);
        FrameLoop.Run(2);
    }

    // A tap on the second picture tile of the open preview, without the frame after the release.
    static void TapSecondTile()
    {
        GameObject tile = GameObject.Find("Preview Scroller Content").transform.GetChild(1).gameObject;
        UICamera.Press(tile);
        FrameLoop.Step(0.1f);
        UICamera.Release(tile);
    }

    static FullscreenDisplayPicture Display { get { return GameObject.Find("FullscreenDisplayPicture").GetComponent<FullscreenDisplayPicture>(); } }

    [Fact]
    public void TileOpensPictureFullScreenAfterDownloadingItAndCloses()
    {
        OpenPack("Gardens");
        string picture = Content.GetPictureSet("Gardens").GetAvailablePicture(1).TexturePath;
        // The picture is not on disk yet, so the first tap has to download it.
        Assert.False(File.Exists(picture));

        TapSecondTile();
        string downloading = GameRun.Screen;
        // While it downloads, an icon sprite is shown instead of the picture holder.
        Assert.Contains("Icon Holder/Icon (sprite)", downloading);
        Assert.DoesNotContain("Picture Holder", downloading);

        FrameLoop.Run(0.5f);
        string shown = GameRun.Screen;
        Assert.True(File.Exists(picture));
        Assert.DoesNotContain("Icon Holder", shown);
        // Half a second later the file is on disk and the 1024x768 image has replaced the icon.
        Assert.Contains("Image <1 1024x768>", shown);
        Assert.Contains("FullscreenDisplayPicture", shown);

        GameRun.Click("FullscreenDisplayPicture/Close");
        FrameLoop.Run(0.5f);
        Assert.DoesNotContain("FullscreenDisplayPicture", GameRun.Screen);

        // Present on disk now: the second opening shows it at once.
        TapSecondTile();
        Assert.Contains("Picture Holder/Panel", GameRun.Screen);
        Assert.DoesNotContain("Icon Holder", GameRun.Screen);
    }

    [Fact]
    public void PinchZoomStaysWithinLimitsAndDragFollowsZoom()
    {
        OpenPack("Gardens");
        TapSecondTile();
        FrameLoop.Run(0.5f);
        FullscreenDisplayPicture display = Display;
        UITexture image = display.Image;
        int min = image.height;
        Vector3 start = image.transform.position;

        GameRun.Pinch(Image, 1.05f);                            // 2 px further apart in each of 5 frames
        // Each of the five pinch frames adds 60 px of height, 300 in all; once zoomed in, the
        // image can be dragged.
        Assert.Equal(min + 5 * 60, image.height);
        Assert.True(image.GetComponent<UIDragObject>().enabled);
        GameRun.Pinch(Image, 10f);
        // A tenfold pinch stops at the upper limit of 1916 px.
        Assert.Equal(1916, image.height);

        GameRun.Drag(Image, 50f, 20f);
        // World units times half the screen height give pixels, so the image moved exactly the 50
        // by 20 px dragged.
        Vector3 moved = (image.transform.position - start) * (Screen.height / 2f);     // in screen pixels
        Assert.Equal((50f, 20f), ((float)System.Math.Round(moved.x, 3), (float)System.Math.Round(moved.y, 3)));
        GameRun.Pinch(Image, 0.01f);
        // Pinching far in stops at the starting height, turns dragging off and puts the image back
        // where it began, so the next drag moves nothing.
        Assert.Equal(min, image.height);
        Assert.False(image.GetComponent<UIDragObject>().enabled);
        Assert.Equal(start, image.transform.position);
        GameRun.Drag(Image, 50f, 20f);
        Assert.Equal(start, image.transform.position);
    }

    const string Image = "FullscreenDisplayPicture/Picture Holder/Panel/Image";

    [Fact]
    public void PurchaseButtonBuysPackAndCloses()
    {
        OpenPack("Gardens");
        TapSecondTile();
        FrameLoop.Run(0.5f);
        // Gardens costs 500 coins: the player is given them, whatever the first-run gift was.
        StoreInventory.GiveItem(GoodOldPuzzlesStore.COIN_CURRENCY.ItemId, 500);
        int coins = StoreInventory.GetItemBalance(GoodOldPuzzlesStore.COIN_CURRENCY.ItemId);

        GameRun.Click("FullscreenDisplayPicture/Purchase");
        FrameLoop.Run(1);

        string screen = GameRun.Screen;
        Assert.DoesNotContain("FullscreenDisplayPicture", screen);
        // Purchase takes the 500 coins, updates the coins label, closes the full-screen view and
        // turns the pack's preview to a Download option.
        Assert.Equal(coins - 500, StoreInventory.GetItemBalance(GoodOldPuzzlesStore.COIN_CURRENCY.ItemId));
        Assert.Contains("Coins \"" + (coins - 500) + "\"", screen);
        Assert.False(Content.GetPictureSet("Gardens").CouldBePurchased);
        Assert.Contains("Preview Options/Download *", screen);
    }

    [Fact]
    public void TilesOfPackWithFreePictureOpenNothing()
    {
        // Unlike Gardens, half a second after the tap still no full-screen view is shown.
        OpenPack("Castles");
        TapSecondTile();
        FrameLoop.Run(0.5f);
        Assert.DoesNotContain("FullscreenDisplayPicture", GameRun.Screen);
    }
}
