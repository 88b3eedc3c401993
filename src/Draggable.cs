using UnityEngine;

/// <summary>
/// Drag of a piece (NGUI OnPress/OnDrag): the first drag takes it from its tray to the field at
/// PuzzleGrid.Entry, the release drops it; a tap on a loose piece turns it when rotation is on.
/// </summary>
public class Draggable : MonoBehaviour
{
    public PuzzlePiece puzzlePiece;
    private bool _dragged;

    private bool IsMovable
    {
        get { return puzzlePiece.puzzle.IsGamePlaying && !puzzlePiece.ContainerLocked; }
    }

    private void OnPress(bool pressed)
    {
        if (pressed)
        {
            _dragged = false;
        }
        else if (_dragged && IsMovable)
        {
            puzzlePiece.puzzle.OnPieceDropped(puzzlePiece);
        }
    }

    private void OnDrag(Vector2 delta)
    {
        if (!IsMovable) return;
        if (!_dragged)
        {
            _dragged = true;
            if (!puzzlePiece.onField)
            {
                puzzlePiece.putToContainer(PuzzlePiece.FIELD, false);
                transform.localPosition = PuzzleGrid.Entry;
            }
        }
        transform.localPosition += new Vector3(delta.x, delta.y, 0f);
    }

    private void OnClick()
    {
        if (!_dragged && IsMovable && puzzlePiece.onField && GameState.GetRotation())
        {
            puzzlePiece.rotation = (puzzlePiece.rotation + 1) % 4;
            puzzlePiece.puzzle.OnPieceDropped(puzzlePiece);
        }
    }

    public void UpdateScrollView()
    {
        UIGrid grid = transform.parent.GetComponent<UIGrid>();
        if (grid != null)
        {
            grid.Reposition();
        }
        puzzlePiece.puzzle.scrollerScrollView.RestrictWithinBounds(true);
    }
}
