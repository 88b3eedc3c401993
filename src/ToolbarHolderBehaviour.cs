/*
 * Slides a toolbar in or out with a position tween, and refuses any new move until Unlock is
 * called, which also re-clamps the puzzle scroll view.
 */
using UnityEngine;

public class ToolbarHolderBehaviour : MonoBehaviour
{
    public TweenPosition tweenPosition;

    bool expanded;
    bool locked;

    public void AnimateToolbarState()
    {
        if (expanded)
            Collapse();
        else Expand();
    }

    void Expand()
    {
        if (!locked && !expanded)
        {
            expanded = true;
            // Every later expand or collapse is ignored until Unlock clears this flag.
            locked = true;
            tweenPosition.tweenFactor = 0f;
            tweenPosition.PlayForward();
        }
    }

    public void Collapse()
    {
        if (!locked && expanded)
        {
            expanded = false;
            locked = true;
            tweenPosition.tweenFactor = 1f;
            tweenPosition.PlayReverse();
        }
    }

    public void Unlock()
    {
        Puzzle.Instance.scrollerScrollView.RestrictWithinBounds(false);
        locked = false;
    }
}
