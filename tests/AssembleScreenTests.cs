/*
 * Drives the assembly screen as a player would: GameRun clicks, drags and pinches named objects,
 * FrameLoop advances time, and each test reads the text dump in GameRun.Screen or a component's
 * state. InGame starts a game through the pack's page and drops pieces on their places, and
 * CompletionTests builds on it too. FrameLoop.Run's argument counts seconds of game time, as the
 * timer checks show: after Run(62) the label reads 01:0x. Store purchases go through only while
 * SoomlaStore.SimulateMarketPurchaseSuccess is true, so each test sets it around a single call and
 * clears it in finally.
 */
using System;
using System.IO;
using System.Reflection;
using Assets.Scripts.Shared.Statistics;
using UnityEngine;
using Xunit;

// A game started as a user starts one (the reopened pack's page: Download, New Game), and drops of pieces.
static class InGame
{
    public static void Start(int mode = -1)
    {
        GameRun.Start();
        GameRun.Click("Download");
        FrameLoop.Run(4);
        // The default of -1 keeps the current mode; a mode set here, after the pack's page has
        // loaded and before New Game, is in place when the new game is started, as mode 7 in the
        // pinch test relies on.
        if (mode >= 0) GameState.Mode = mode;
        GameRun.Click("New Game");
        FrameLoop.Run(4);
    }

    // A drag by the way to the target; a piece taken from its tray enters the field at PuzzleGrid.Entry.
    public static void Drop(PuzzlePiece piece, Vector3 target)
    {
        GameObject go = piece.draggable.gameObject;
        // A piece still in its tray is dragged from PuzzleGrid.Entry and one already on the field
        // from its local position, so either way the drag ends on the target.
        Vector3 way = target - (piece.onField ? go.transform.localPosition : PuzzleGrid.Entry);
        GameRun.Drag(go.name, way.x, way.y);
    }

    public static void Solve()
    {
        // Pieces with ContainerLocked set are left where they are; every other piece goes to the
        // place of its own index.
        foreach (PuzzlePiece piece in Puzzle.Instance.Pieces) if (!piece.ContainerLocked) Drop(piece, PuzzleGrid.Place(piece.index));
        FrameLoop.Run(1);
    }

    public static float HintAlpha { get { return GameObject.Find("HintImage").GetComponent<UITexture>().alpha; } }
}

public class AssembleScreenTests
{
    [Fact]
    public void TimerButtonPausesTheGameUntilAnyTap()
    {
        InGame.Start();
        string screen = GameRun.Screen;
        Assert.Contains("texturePreview", screen);
        Assert.DoesNotContain("btnNoAds", screen);
        Assert.Contains("adsInfoLabel \"Ads keep the game free\"", screen);

        GameRun.Click("btnTimer");
        // The pause view is up now, so the duration read here must not grow in the 5 seconds that
        // follow.
        int paused = Statistics.GetGameDuration();
        FrameLoop.Run(5);
        Assert.Contains("labelCountPieces \"20\"", GameRun.Screen);
        Assert.Equal(paused, Statistics.GetGameDuration());
        GameRun.Click("GAME_PAUSED_VIEW/btnOverlay");
        FrameLoop.Run(3);
        Assert.DoesNotContain("GAME_PAUSED_VIEW", GameRun.Screen);
        // Three seconds run after the overlay tap, and at least two of them must count as game
        // time.
        Assert.True(Statistics.GetGameDuration() >= paused + 2);
    }

    [Fact]
    public void AfterFreeGameTimeNoAdsButtonTakesOverAndBuyingItRestartsWithoutAds()
    {
        InGame.Start();
        GameRun.Click("btnTimer");
        FrameLoop.Run(30);
        GameRun.Click("GAME_PAUSED_VIEW/btnOverlay");
        // 30 paused seconds plus 280 played: the preview is still there, so the free time has not
        // run out after 280 seconds of game time.
        FrameLoop.Run(280);
        Assert.Contains("texturePreview", GameRun.Screen);   // paused time is not game time

        FrameLoop.Run(20);
        // 20 more seconds bring game time to 300, and by then the no-ads button and loupe have
        // replaced the preview.
        string screen = GameRun.Screen;
        Assert.Contains("btnNoAds", screen);
        Assert.Contains("spriteLoupe", screen);
        Assert.DoesNotContain("texturePreview", screen);
        Assert.Contains("adsInfoLabel \"Preview free for the first minutes\"", screen);
        // After the free time the timer button no longer opens the pause view.
        GameRun.Click("btnTimer");
        Assert.DoesNotContain("GAME_PAUSED_VIEW", GameRun.Screen);

        Puzzle before = Puzzle.Instance;
        GameRun.Click("btnNoAds");                              // the market answers unpaid
        FrameLoop.Run(3);
        Assert.Same(before, Puzzle.Instance);
        Assert.Contains("btnNoAds", GameRun.Screen);

        // Cleared in finally, so a click that throws cannot leave later purchases in this or other
        // tests paid.
        Soomla.Store.SoomlaStore.SimulateMarketPurchaseSuccess = true;
        try { GameRun.Click("btnNoAds"); }
        finally { Soomla.Store.SoomlaStore.SimulateMarketPurchaseSuccess = false; }
        FrameLoop.Run(5);
        // The paid purchase replaces the Puzzle instance, which is the restart the test name
        // speaks of.
        Assert.NotSame(before, Puzzle.Instance);
        screen = GameRun.Screen;
        Assert.DoesNotContain("btnNoAds", screen);
        Assert.DoesNotContain("adsInfoLabel", screen);
        Assert.Equal(0.14f, GameObject.Find("Ads Frame").GetComponent<UIWidget>().bottomAnchor.relative);   // the ads' room is given back
        Assert.True(Statistics.GetGameDuration() >= 300);       // the saved game goes on
        GameRun.Click("btnTimer");
        Assert.Contains("GAME_PAUSED_VIEW", GameRun.Screen);
    }

    [Fact]
    public void WholePictureTogglesBoardAndHint()
    {
        InGame.Start();
        Transform field = Puzzle.Instance.containerField;
        Assert.True(field.gameObject.activeInHierarchy);
        GameRun.Click("Whole Picture");
        Assert.False(field.gameObject.activeInHierarchy);
        Assert.Equal(1f, InGame.HintAlpha);
        GameRun.Click("Whole Picture");
        Assert.True(field.gameObject.activeInHierarchy);
        Assert.Equal(0.2f, InGame.HintAlpha);
    }

    [Fact]
    public void PreviewWindowShowsThePictureAndCloses()
    {
        InGame.Start();
        Assert.DoesNotContain("Preview Window", GameRun.Screen);
        GameRun.Click("Preview Button");
        // The dump shows the preview's texture as 1024x768, and the widget keeps that 4:3 shape:
        // height is three quarters of width.
        Assert.Contains("_preview <0 1024x768>", GameRun.Screen);
        UITexture preview = GameObject.Find("_preview").GetComponent<UITexture>();
        Assert.Equal(preview.width * 3 / 4, preview.height);
        // Dragged by its frame; let go wholly off the screen, it comes back to the edge.
        Transform window = GameObject.Find("Preview Window").transform;
        // The expected 0.25 for a 96 px drag is 96 / 384, so 384 px make a unit; at that scale
        // -4/3 is 512 px left of centre, and the window is expected 0.4 beyond it after the far
        // drag.
        GameRun.Drag("Preview Window", 96f, 0f);
        Assert.Equal(0.25f, window.position.x, 3);
        GameRun.Drag("Preview Window", -2000f, 0f);
        Assert.Equal(-4f / 3f - 0.4f, window.position.x, 3);
        GameRun.Click("Close Preview");
        Assert.DoesNotContain("Preview Window", GameRun.Screen);
    }

    [Fact]
    public void ToolbarExpandsAndCollapsesIgnoringTapsWhileMoving()
    {
        InGame.Start();
        Transform toolbar = GameObject.Find("Toolbar").transform;
        // The tween's to value is the expanded position; the second tap comes while the toolbar is
        // still moving and is ignored, so two seconds later it rests expanded, not collapsed.
        Vector3 collapsed = toolbar.localPosition, expanded = toolbar.GetComponent<TweenPosition>().to;
        GameRun.Click("Toolbar Toggle");
        GameRun.Click("Toolbar Toggle");                        // while it moves
        FrameLoop.Run(2);
        Assert.Equal(expanded, toolbar.localPosition);
        GameRun.Click("Toolbar Toggle");
        FrameLoop.Run(2);
        Assert.Equal(collapsed, toolbar.localPosition);
    }

    [Fact]
    public void TimerLabelAndProgressReporterFollowTheGame()
    {
        GameRun.Start();
        GameRun.Click("Download");
        FrameLoop.Run(4);
        GameRun.Click("New Game");
        while (!Puzzle.IsPuzzlePlacing) FrameLoop.Step(0.1f);
        // One more 0.1 s step after placing starts shows the progress reporter part-filled; steps
        // this short catch a phase that is gone within 3 seconds.
        FrameLoop.Step(0.1f);
        Assert.Contains("Progress", GameRun.Screen);
        float fill = GameObject.Find("Progress/reporter").GetComponent<UI2DSprite>().fillAmount;
        Assert.InRange(fill, 0.3f, 0.99f);
        FrameLoop.Run(3);
        Assert.DoesNotContain("Progress", GameRun.Screen);
        FrameLoop.Run(62);
        Assert.StartsWith("01:0", GameObject.Find("Timer Label").GetComponent<UILabel>().text);
    }

    [Fact]
    public void PinchZoomAndPanOnlyInHighModesWithNoAds()
    {
        InGame.Start();
        // In the default mode a pinch and a drag leave the game camera at size 1 and at the
        // origin.
        GameRun.Pinch("Field", 1.2f);
        GameRun.Drag("Field", 10f, 0f);
        Transform game = GameObject.Find("GameCamera").transform;
        Assert.Equal(1f, game.GetComponent<Camera>().orthographicSize);
        Assert.Equal(Vector3.zero, game.localPosition);

        InGame.Start(7);
        Soomla.Store.SoomlaStore.SimulateMarketPurchaseSuccess = true;
        // The purchase goes straight through StoreEventHandler instead of a button; six seconds
        // later the game has restarted with a board size of 192.
        try { DLC.Purchases.StoreEventHandler.StartPurchase("puzzles.feature.noads"); }
        finally { Soomla.Store.SoomlaStore.SimulateMarketPurchaseSuccess = false; }
        FrameLoop.Run(6);
        Assert.Equal(192, Puzzle.Instance.Size);
        GameRun.Pinch("Field", 1.2f);                           // 40 px further apart
        game = GameObject.Find("GameCamera").transform;
        // The fingers end 40 px further apart and the size falls from 1 to 0.76, while the camera
        // is eased only part of the way toward the left finger.
        Assert.Equal(0.76f, game.GetComponent<Camera>().orthographicSize, 3);
        Assert.InRange(game.localPosition.x, -0.2f, -0.05f);   // eased toward the left finger, not onto it
        float x = game.localPosition.x;
        GameRun.Drag("Field", 10f, 0f);
        // A 10 px drag moves the camera 10 × 0.76 = 7.6 the other way, so panning scales with the
        // zoom.
        Assert.Equal(x - 7.6f, game.localPosition.x, 2);
    }
}
