/*
 * Drives the in-game menu with simulated clicks, Escape presses and frame steps. Each test checks
 * the screen dump, piece state or the game-duration statistic. OpenMenu and CloseMenu click and
 * then run two frames, so the slide has settled before anything is asserted. The tests cover
 * pausing while the menu is open, the pictures toggle surviving a saved game, the background
 * submenu reset, find-pieces, restart and the corner filter.
 */
using System.Linq;
using Assets.Scripts.Shared.Statistics;
using UnityEngine;
using Xunit;

public class GameMenuTests
{
    /// <summary>
    /// The tests rely on two frames after the click being enough for the slide tween to finish, as
    /// the position checks in the first test show.
    /// </summary>
    static void OpenMenu() { GameRun.Click("Menu Button"); FrameLoop.Run(2); }
    static void CloseMenu() { GameRun.Click("GAME_MENU/btnOverlay"); FrameLoop.Run(2); }

    [Fact]
    public void MenuSlidesOutWithTheTimerPausedAndBack()
    {
        InGame.Start();
        Transform menu = GameObject.Find("GAME_MENU/tweenMenu").transform;
        GameRun.Click("Menu Button");
        GameRun.Click("GAME_MENU/btnOverlay");                 // during the slide: ignored
        FrameLoop.Run(2);
        // The duration is taken while the game is paused. Five more frames must leave it
        // unchanged, and after closing the menu it must have grown past this value.
        int paused = Statistics.GetGameDuration();
        Assert.Contains("InfoPaused", GameRun.Screen);
        // The open menu sits at x = -100; the closed menu sits at the origin, as checked after
        // CloseMenu.
        Assert.Equal(new Vector3(-100f, 0f, 0f), menu.localPosition);
        FrameLoop.Run(5);
        Assert.Equal(paused, Statistics.GetGameDuration());

        CloseMenu();
        Assert.Equal(Vector3.zero, menu.localPosition);
        Assert.DoesNotContain("InfoPaused", GameRun.Screen);
        Assert.True(Statistics.GetGameDuration() > paused);

        OpenMenu();
        // Escape with the menu open closes the menu rather than leaving the game: the menu returns
        // to the origin and the overlay is gone.
        Input.SetKeyDown(KeyCode.Escape);
        FrameLoop.Run(2);
        Assert.Equal(Vector3.zero, menu.localPosition);
        Assert.DoesNotContain("GAME_MENU/btnOverlay", GameRun.Screen);
    }

    [Fact]
    public void PicturesToggleHidesTheHintAndIsKeptInTheSavedGame()
    {
        InGame.Start();
        OpenMenu();
        // Three clicks go off (hint alpha 0), on (0.2) and off again, so the game saved next has
        // pictures switched off.
        GameRun.Click("GAME_MENU/btnPictures");
        Assert.Equal(0f, InGame.HintAlpha);
        GameRun.Click("GAME_MENU/btnPictures");
        Assert.Equal(0.2f, InGame.HintAlpha);
        GameRun.Click("GAME_MENU/btnPictures");

        // Leaving through btnMenu goes back to the pack page. Continue then Yes resume the saved
        // game, which must show the toggle unchecked and the hint still at alpha 0.
        GameRun.Click("GAME_MENU/btnMenu");
        FrameLoop.Run(8);
        Assert.Contains("Page_JuicyFruits", GameRun.Screen);
        GameRun.Click("Continue");
        FrameLoop.Run(1);
        GameRun.Click("Yes");
        FrameLoop.Run(5);
        Assert.Contains("btnPictures [ ]", GameRun.Screen);
        Assert.Equal(0f, InGame.HintAlpha);
        OpenMenu();
        Input.SetKeyDown(KeyCode.Escape);                      // back reaches this game's menu
        FrameLoop.Run(2);
        Assert.DoesNotContain("InfoPaused", GameRun.Screen);
    }

    [Fact]
    public void BackgroundSubmenuSettingsAndFindPieces()
    {
        InGame.Start();
        // Piece 1 is dropped on its own place and locks. Piece 0 is dropped 300 units above place
        // 1, so it stays on the field unlocked.
        PuzzlePiece placed = Puzzle.Instance.Pieces[1], loose = Puzzle.Instance.Pieces[0];
        InGame.Drop(placed, PuzzleGrid.Place(1));
        InGame.Drop(loose, PuzzleGrid.Place(1) + new Vector3(0f, 300f, 0f));
        Assert.True(loose.onField && !loose.ContainerLocked && placed.ContainerLocked);

        OpenMenu();
        GameRun.Click("GAME_MENU/btnBackground");
        Assert.Contains("containerBackground", GameRun.Screen);
        Assert.DoesNotContain("tableButton", GameRun.Screen);
        GameRun.Click("GAME_MENU/btnBack");
        Assert.Contains("tableButton", GameRun.Screen);
        GameRun.Click("GAME_MENU/btnBackground");
        CloseMenu();                                            // closing resets the submenu
        Assert.Contains("tableButton", GameRun.Screen);
        Assert.DoesNotContain("containerBackground", GameRun.Screen);

        OpenMenu();
        // Find pieces sends the unlocked field piece back to the scroller, while the locked piece
        // stays on the field.
        GameRun.Click("GAME_MENU/btnFindPieces");
        Assert.Equal(PuzzlePiece.SCROLLER, loose.container);
        Assert.True(placed.onField);
        GameRun.Click("GAME_MENU/btnSettings");
        Assert.Contains("SettingsView", GameRun.Screen);
        GameRun.Click("SettingsView/btnClose");
        Assert.DoesNotContain("SettingsView", GameRun.Screen);
    }

    [Fact]
    public void RestartStartsThePictureAfresh()
    {
        InGame.Start();
        Puzzle before = Puzzle.Instance;
        InGame.Drop(before.Pieces[0], PuzzleGrid.Place(0));
        // Ten frames are played before the restart. After it, five frames must give a duration
        // between 1 and 6, which shows the timer started over.
        FrameLoop.Run(10);
        OpenMenu();
        GameRun.Click("GAME_MENU/btnRestart");
        FrameLoop.Run(5);
        // A new Puzzle instance, no piece on the field and GameState index 0 together show the
        // picture began afresh.
        Assert.NotSame(before, Puzzle.Instance);
        Assert.DoesNotContain(Puzzle.Instance.Pieces, p => p.onField);
        Assert.InRange(Statistics.GetGameDuration(), 1, 6);
        Assert.Equal(0, GameState.GetIndex());
    }

    [Fact]
    public void CornerFilterKeepsBorderPiecesInTheTrayUntilNoneIsLeft()
    {
        InGame.Start();
        Puzzle puzzle = Puzzle.Instance;
        OpenMenu();
        // With the filter on, the scroller holds only border pieces, 14 of them, and 6 pieces sit
        // in containerFilter.
        GameRun.Click("GAME_MENU/btnCornerPieces");
        Assert.Contains("iconCornerFilterDisabled", GameRun.Screen);
        Assert.All(puzzle.containerScroller.GetComponentsInChildren<Draggable>(), d => Assert.True(d.puzzlePiece.isBorderPiece()));
        Assert.Equal(6, puzzle.containerFilter.childCount);
        Assert.Equal(14, puzzle.containerScroller.childCount);
        CloseMenu();

        // Placing every border piece empties the filtered tray. That turns the filter off in the
        // saved state and brings the 6 filtered pieces back into the scroller.
        foreach (PuzzlePiece piece in puzzle.Pieces.Where(p => p.isBorderPiece()).ToList()) InGame.Drop(piece, PuzzleGrid.Place(piece.index));
        Assert.False(SaveGameManager.state.filterEnabled);
        Assert.Equal(6, puzzle.containerScroller.childCount);
        OpenMenu();
        Assert.Contains("btnCornerPieces (disabled)", GameRun.Screen);
        // Host.Program.Click returns false for the disabled button, so the icon stays in its
        // enabled state.
        Assert.False(Host.Program.Click("GAME_MENU/btnCornerPieces"));
        Assert.Contains("iconCornerFilterEnabled", GameRun.Screen);
    }
}
