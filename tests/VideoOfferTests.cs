using DLC;
using UnityEngine;
using Xunit;

// Video offer: UNLOCK_ACTIVE_PICTURE_VUNGLE plays a rewarded video; with no ad the "no video ad" dialog shows;
// a completed video (raised by the test on the Vungle stand-in) frees the picture and keeps the scroll position.
public class VideoOfferTests
{
    const string NoVideo = "Text \"Sorry, no video ad available for your country at this moment. Try again later.\"";

    static void Wait(float s) { FrameLoop.Run(s); }

    // Castles downloaded (its first picture is free), the second picture centred, Unlock, then the video offer.
    static void WatchVideoForSecondCastlesPicture()
    {
        // Its own Content object: the reward changes the picture in it (see GameRun.StartEdited).
        GameRun.StartEdited(json => json);
        GameRun.Click("Back Button");
        Wait(2);
        GameRun.Click("Package Castles");
        Wait(2);
        GameRun.Click("Try/Download");
        Wait(5);
        GameRun.Click("Preview Grid Button");
        Wait(2);
        GameRun.Click("Preview Image#2");
        Wait(2);
        GameRun.Click("Unlock");
        Wait(1);
        Assert.Contains("Text \"Watch a video to unlock this picture\"", PurchaseTests.Part("1 Intercept"));
        GameRun.Click("1 Intercept/Unlock");
        Wait(1);
    }

    [Fact]
    public void WithNoAdTheNoVideoDialogShowsAndThePictureStaysLocked()
    {
        WatchVideoForSecondCastlesPicture();
        Assert.Contains("LoadingScreen", GameRun.Screen);
        Wait(5);
        string screen = GameRun.Screen;
        Assert.Contains(NoVideo, screen);
        Assert.DoesNotContain("LoadingScreen", screen);
        Assert.Contains("Unlock *", PurchaseTests.Part("Image Options"));
        Assert.False(Content.GetPictureSet("Castles").GetAvailablePicture(1).IsStrictlyFree);
    }

    [Fact]
    public void CompletedVideoFreesThePictureAndKeepsTheScrollPosition()
    {
        WatchVideoForSecondCastlesPicture();
        // Before the helper's 5 s wait for an ad ends (after it, the stand-in's "no ad" answer comes too).
        Vungle.SimulateAdFinishedForTests(true);
        Wait(2);
        string screen = GameRun.Screen;
        Assert.True(Content.GetPictureSet("Castles").GetAvailablePicture(1).IsStrictlyFree);
        Assert.False(Content.GetPictureSet("Castles").GetAvailablePicture(2).IsStrictlyFree);
        Assert.Equal(1, GameState.GetIndex());
        Assert.Contains("New Game *", PurchaseTests.Part("Image Options"));
        Assert.DoesNotContain("Unlock", PurchaseTests.Part("Image Options"));
        Assert.DoesNotContain(NoVideo, screen);
        Assert.DoesNotContain("LoadingScreen", screen);
    }
}
