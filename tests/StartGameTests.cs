/*
 * Starts games from the downloaded JuicyFruits showcase, reusing PackPageTests' Download, Save and
 * Open. It checks the switch from the "menu" scene to "game" and the GameState afterwards. Saves
 * carry a duration of 99, so a game that keeps that duration was continued, and one that loses it
 * was started anew.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Start a game.
public class StartGameTests
{
    /// <summary>
    /// This is the first picture of the showcase, which is centred after the download.
    /// </summary>
    const string Centred = "Page_JuicyFruits/Page Scroller/Page Scroller Content/Picture";

    [Fact]
    public void NewGameRunsPreloaderThenLoadsGameSceneWithProgressView()
    {
        GameRun.Start();
        PackPageTests.Download();
        // A third of the slider selects the Mode 4 toggle, whose label is 48, and the game later
        // shows 48 pieces.
        GameRun.Slide("Difficulty/Slider", 1f / 3f);
        Assert.Contains("Mode 4 \"48\" [x]", GameRun.Screen);
        GameRun.Click("New Game");
        // The click does not switch scenes at once. After 0.2 s a loading view with a non-empty
        // tip and a progress line must be shown, and within another second the "game" scene is
        // active.
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        FrameLoop.Run(0.2f);
        Assert.Matches("LOADING_VIEW\\n    tipsLabel \".+\"\\n(.*\\n)*    Progress =", GameRun.Screen);
        FrameLoop.Run(1f);
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        string screen = GameRun.Screen;
        Assert.Contains("btnTimer *", screen);
        Assert.True(GameState.isStartedNewGame);
        Assert.Equal("JuicyFruits", DLC.Content.LastUsed.PictureSetAlias);
        // Three more seconds let the game build its hint image from picture 0 and its piece count.
        FrameLoop.Run(3);
        screen = GameRun.Screen;
        Assert.Contains("HintImage <0 1024x768>", screen);
        Assert.Contains("labelPiecesCount \"48\"", screen);
    }

    [Fact]
    public void ContinueOnStartedPictureAsksContinueOrNew()
    {
        GameRun.Start();
        PackPageTests.Download();
        PackPageTests.Save(0, 1, false, false);
        GameRun.Restart();
        GameRun.Click("Continue");
        Assert.Contains("Text \"Would you like to continue saved game or start a new one?\"", GameRun.Screen);
        // Tapping the overlay closes the dialog without choosing, and the scene stays "menu".
        GameRun.Click("YesNoConfirmationDialog/Overlay");
        Assert.DoesNotContain("YesNoConfirmationDialog", GameRun.Screen);
        Assert.Equal("menu", SceneManager.GetActiveScene().name);

        GameRun.Click("Continue");
        GameRun.Click("YesNoConfirmationDialog/Buttons/Yes");
        FrameLoop.Run(1.5f);
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        Assert.False(GameState.isStartedNewGame);
        // Yes continues the saved game, so the duration of 99 survives and the game is not marked
        // as new.
        Assert.Equal(99, SaveGameManager.state.duration);
    }

    [Fact]
    public void NoInContinueDialogStartsNewGameDroppingTheSave()
    {
        GameRun.Start();
        PackPageTests.Download();
        PackPageTests.Save(0, 1, false, false);
        GameRun.Restart();
        GameRun.Click("Continue");
        GameRun.Click("YesNoConfirmationDialog/Buttons/No");
        FrameLoop.Run(1.5f);
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        Assert.True(GameState.isStartedNewGame);
        // No starts a new game, which replaces the save, so the marker duration is gone.
        Assert.NotEqual(99, SaveGameManager.state.duration);
    }

    [Fact]
    public void RestartOnCompletedPictureStartsItAnew()
    {
        GameRun.Start();
        PackPageTests.Download();
        // A completed, rotated save offers Restart, which starts a new game that keeps the saved
        // rotation on.
        PackPageTests.Save(0, 1, true, true);
        GameRun.Restart();
        GameRun.Click("Restart");
        FrameLoop.Run(1.5f);
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        Assert.True(GameState.isStartedNewGame);
        Assert.True(GameState.GetRotation());
    }

    [Fact]
    public void RestartOnAPictureOfTheCompletedPageStartsThatPicture()
    {
        GameRun.Start();
        PackPageTests.Download();
        // The completed save is for image index 1. Restart on the Completed page must start that
        // picture, whose texture path ends in 1.png.
        PackPageTests.Save(1, 1, false, true);
        GameRun.Restart();
        PackPageTests.Open("Completed");
        GameRun.Click("Restart");
        FrameLoop.Run(1.5f);
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        Assert.EndsWith("JuicyFruits/1.png", GameState.CurrentPicture.TexturePath);
    }

    [Fact]
    public void HeldTapOnCentredPictureStartsGameShortTapDoesNot()
    {
        GameRun.Start();
        PackPageTests.Download();
        // A short tap on the centred picture must not start a game, while a hold of 0.3 s must.
        GameRun.Click(Centred);
        FrameLoop.Run(1.5f);
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        GameRun.Hold(Centred, 0.3f);
        FrameLoop.Run(1.5f);
        Assert.Equal("game", SceneManager.GetActiveScene().name);
    }
}
