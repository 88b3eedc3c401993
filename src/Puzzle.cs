/*
 * Runs one puzzle game in the game scene. Awake chooses between a fresh and a saved game and
 * starts the game timer. Start then loads the picture, cuts it into pieces frame by frame,
 * restores or deals the pieces, and pushes the game menu. OnPieceDropped snaps pieces and, once
 * every piece is locked, CompleteGame pays the rewards. Dispose must run on leaving, because the
 * instance, the cutting and placing flags and OnGameStart are static.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Shared.Engine.UI;
using Assets.Scripts.Shared.Statistics;
using DLC;
using Game.UI;
using Story;
using UnityEngine;

/// <summary>
/// The game scene's puzzle: loads the chosen picture, cuts it into the mode's pieces, lays them in the
/// trays (or as saved), snaps a piece dropped at its place, and ends the game when all are placed.
/// </summary>
public class Puzzle : MonoBehaviour
{
    /// <summary>
    /// Settings key under which the piggy bank balance is kept between games.
    /// </summary>
    private const string PiggyBankKey = "piggy_bank_balance";

    public static Puzzle Instance;
    /// <summary>
    /// Static flags that let other code tell that cutting or placing is still under way.
    /// </summary>
    public static bool IsPuzzleCutting;
    public static bool IsPuzzlePlacing;
    public static event Action OnGameStart;

    public Transform containerField;
    public Transform containerFilter;
    public Transform containerScroller;
    public UIScrollView scrollerScrollView;
    public BackgroundHint hint;
    public PiecesFilter piecesFilter;
    public ProgressReporterBehaviour progressReporter;
    public GameObject btnOpenMenu;

    [HideInInspector]
    public PuzzlePiece[] Pieces;
    [HideInInspector]
    public bool IsGamePlaying;

    public int Size
    {
        get { return Pieces.Length; }
    }

    private void Awake()
    {
        Instance = this;
        piecesFilter.Puzzle = this;
        // A fresh save is made for a new game, when no save loads, or when the saved game was
        // already completed.
        if (GameState.isStartedNewGame || !SaveGameManager.Load() || SaveGameManager.state.completed)
        {
            SaveGameManager.Reset(GameState.GetRotation());
        }
        // Started here, so the scene's scripts read this game's time from their Start on.
        Statistics.StartGameTimer(SaveGameManager.state.duration);
    }

    private IEnumerator Start()
    {
        SavedGameFile save = SaveGameManager.state;

        Texture texture;
        // The picture is read from disk through WWW, so Start yields until the file is loaded.
        using (var www = new WWW("file://" + GameState.CurrentPicture.TexturePath))
        {
            yield return www;
            texture = www.textureNonReadable;
        }

        progressReporter.ShowMe();
        IsPuzzleCutting = true;
        // One slot per grid cell, filled by CreatePiece as the cutter reports each cell.
        Pieces = new PuzzlePiece[PuzzleGrid.X * PuzzleGrid.Y];
        IEnumerator cutting = TextureWizard.Cut(texture, PuzzleGrid.X, PuzzleGrid.Y, CreatePiece);
        while (cutting.MoveNext())
        {
            // While cutting, the bar is held at zero and one step runs per frame.
            progressReporter.Refresh(0f);
            yield return null;
        }
        IsPuzzleCutting = false;

        IsPuzzlePlacing = true;
        // A save is restored only when its container count matches this grid, so a save from a
        // different grid size deals pieces afresh.
        bool restore = save.containers != null && save.containers.Length == Size;
        for (int i = 0; i < Size; i++)
        {
            PuzzlePiece piece = Pieces[i];
            if (restore)
            {
                piece.rotation = save.turns[i];
                piece.ContainerLocked = save.placed[i];
                piece.putToContainer(save.containers[i], true);
                if (piece.onField)
                {
                    piece.draggable.transform.localPosition = new Vector3(save.x[i], save.y[i], 0f);
                }
            }
            else
            {
                // With rotation on, each piece gets a random turn from 0 to 3, since Range
                // excludes its int maximum.
                piece.rotation = GameState.GetRotation() ? UnityEngine.Random.Range(0, 4) : 0;
                piece.putToContainer(PuzzlePiece.SCROLLER, true);
            }
            // Progress advances once per row: with X = 6 it refreshes after pieces 6, 12 and so
            // on, at (i + 1) / Size, and yields a frame each time.
            if ((i + 1) % PuzzleGrid.X == 0)
            {
                progressReporter.Refresh((i + 1f) / Size);
                yield return null;
            }
        }
        // Restored or dealt, the tray order is shuffled again here.
        shuffleMembers();
        IsPuzzlePlacing = false;
        progressReporter.HideMe();

        hint.ChangeSizeHint();
        hint.ChangeState(save.hintVisible);
        IsGamePlaying = true;
        // Saved once the board is built, so a fresh game is stored before the first move.
        SaveGameManager.UpdateAndSave();
        if (save.filterEnabled)
        {
            PiecesFilter.CheckAndUpdateFilterState();
        }
        // Pushed only after placing, so the menu cannot act on a half-built board.
        NavigationController.PushViewController(new GameMenuViewController(btnOpenMenu));
        if (OnGameStart != null)
        {
            OnGameStart();
        }
    }

    private void CreatePiece(int index, Rect area)
    {
        var go = new GameObject("Piece" + index, typeof(BoxCollider));
        // The index matches the cell order of the cutter, which isBorderPiece and PuzzleGrid.Place
        // rely on.
        Pieces[index] = new PuzzlePiece(this, index, go.AddComponent<Draggable>());
    }

    /// <summary>
    /// A piece let go on the field (or turned there) snaps when it lies unturned within a third of a cell of its place.
    /// </summary>
    public void OnPieceDropped(PuzzlePiece piece)
    {
        Vector3 place = PuzzleGrid.Place(piece.index);
        // Snapping needs rotation 0 and a distance below a third of a cell: with a cell size of
        // 90, a piece within 30 units snaps to its place and is locked.
        if (piece.rotation == 0 && Vector3.Distance(piece.draggable.transform.localPosition, place) < PuzzleGrid.CellSize / 3)
        {
            piece.draggable.transform.localPosition = place;
            piece.ContainerLocked = true;
            MusicPlayer.PlayPuzzleGroupSound();
        }
        else
        {
            MusicPlayer.PlayPuzzlePutToFieldSound();
        }
        if (SaveGameManager.state.filterEnabled)
        {
            PiecesFilter.CheckAndUpdateFilterState();
        }
        // Every drop checks whether all pieces are locked; completion saves through CompleteGame,
        // any other drop saves here.
        if (Array.TrueForAll(Pieces, p => p.ContainerLocked))
        {
            CompleteGame();
        }
        else
        {
            SaveGameManager.UpdateAndSave();
        }
    }

    private void CompleteGame()
    {
        Picture picture = GameState.CurrentPicture;
        int index = picture.IndexInPictureSet;
        bool rotation = GameState.GetRotation();
        // Rewards are read for the picture, mode and rotation before the game is marked completed.
        int coins = EconomicsManager.GetClaimableCoinsRewardForMode(picture.PictureSetAlias, index, GameState.Mode, rotation);
        int piggy = EconomicsManager.GetPiggyRewardForMode(picture.PictureSetAlias, index, GameState.Mode, rotation);

        SaveGameManager.state.completed = true;
        SaveGameManager.UpdateAndSave();
        IsGamePlaying = false;
        Statistics.GameCompleted(this);
        GameProgress.GameProgressState.Load().SetCompleted(picture.PictureSetAlias, index, GameState.Mode, rotation);

        // Recorded before the coins are given, so the recorded score is the balance from before
        // this reward.
        CoinsCounterUpdater.saveScoreBeforeGame();
        Soomla.Store.StoreInventory.GiveItem("puzzle.currency.coin", coins);
        // When no balance is stored yet, the initial balance is used: with a stored 40 and a
        // reward of 5, 45 is written.
        int piggyBalance = SettingsManager.HasKey(PiggyBankKey) ? SettingsManager.GetInt(PiggyBankKey) : EconomicsManager.InitialPiggyBankBalance;
        SettingsManager.SetInt(PiggyBankKey, piggyBalance + piggy);

        MusicPlayer.PlayCongratulationsSound();
        NavigationController.PushViewControllerPopUp(new CongratulationsViewController(coins.ToString(), piggy.ToString()));
    }

    /// <summary>
    /// Loose pieces on the field go back to the trays.
    /// </summary>
    public void FindPieces()
    {
        foreach (PuzzlePiece piece in Pieces)
        {
            if (piece.onField && !piece.ContainerLocked)
            {
                // With the filter on, interior pieces return to the filter tray and border pieces
                // to the scroller; locked pieces stay where they are.
                piece.putToContainer(SaveGameManager.state.filterEnabled && !piece.isBorderPiece() ? PuzzlePiece.FILTER : PuzzlePiece.SCROLLER, true);
            }
        }
        shuffleMembers();
        SaveGameManager.UpdateAndSave();
    }

    public void shuffleMembers()
    {
        Shuffle(containerScroller);
        Shuffle(containerFilter);
    }

    private static void Shuffle(Transform container)
    {
        // Children are copied out first, because reordering siblings while iterating the transform
        // would disturb the enumeration.
        var members = new List<Transform>();
        foreach (Transform member in container)
        {
            members.Add(member);
        }
        // Each member is moved to the end exactly once, in random pick order, which leaves the
        // siblings in random order.
        while (members.Count > 0)
        {
            int i = UnityEngine.Random.Range(0, members.Count);
            members[i].SetAsLastSibling();
            members.RemoveAt(i);
        }
        // A UIGrid lays children out by sibling order, so it is repositioned to show the new
        // order.
        UIGrid grid = container.GetComponent<UIGrid>();
        if (grid != null)
        {
            grid.Reposition();
        }
    }

    /// <summary>
    /// Called on leaving the game scene: saves a running game and stops the timer.
    /// </summary>
    public void Dispose()
    {
        // Stops Start mid-way if the scene is left while cutting or placing.
        StopAllCoroutines();
        if (IsGamePlaying)
        {
            SaveGameManager.UpdateAndSave();
        }
        IsGamePlaying = false;
        IsPuzzleCutting = false;
        IsPuzzlePlacing = false;
        // Clears every subscriber, since the static event outlives this scene.
        OnGameStart = null;
        Statistics.StopGameTimer();
        if (AssemblePageUIManager.instance != null)
        {
            AssemblePageUIManager.instance.Dispose();
        }
    }
}
