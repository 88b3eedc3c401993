/*
 * Holds one piece's grid index, turns, lock state and which of the three containers holds it.
 * putToContainer reparents its draggable to the Puzzle's matching transform.
 */
using UnityEngine;

/// <summary>
/// One piece: its grid place, its container and turns.
/// </summary>
public class PuzzlePiece
{
    public const int FIELD = 0;
    public const int SCROLLER = 1;
    public const int FILTER = 2;

    public Puzzle puzzle;
    public Draggable draggable;
    public int index;
    public int container;
    public int rotation;
    public bool ContainerLocked;

    public PuzzlePiece(Puzzle puzzle, int index, Draggable draggable)
    {
        this.puzzle = puzzle;
        this.index = index;
        this.draggable = draggable;
        // Links the draggable back to this piece, so the drag code can reach it.
        draggable.puzzlePiece = this;
    }

    public bool onField
    {
        get { return container == FIELD; }
    }

    public bool isBorderPiece()
    {
        // The index is row-major: with X = 4 and Y = 3, index 5 is column 1, row 1 (interior), and
        // index 7 is column 3, the last column (border).
        int column = index % PuzzleGrid.X, row = index / PuzzleGrid.X;
        return column == 0 || row == 0 || column == PuzzleGrid.X - 1 || row == PuzzleGrid.Y - 1;
    }

    public void putToContainer(int container, bool resetPosition)
    {
        this.container = container;
        // Any container value other than FIELD or SCROLLER maps to the filter tray.
        draggable.transform.SetParent(container == FIELD ? puzzle.containerField :
            container == SCROLLER ? puzzle.containerScroller : puzzle.containerFilter);
        if (resetPosition)
        {
            // Resetting puts the piece at its new parent's origin; a tray's UIGrid or a restored
            // position then places it.
            draggable.transform.localPosition = Vector3.zero;
        }
    }
}
