using UnityEngine;

/// <summary>
/// A difficulty mode selector of the showcase page: a tap chooses its mode, as a scroll to a
/// picture does (UIManager.OnScrollerPositionChanged), so the slider, icons and game buttons follow.
/// </summary>
public class ModeToggleBehavior : MonoBehaviour
{
    public int mode;

    void OnClick()
    {
        GameState.Mode = mode;
        PuzzleDifficultySlider.Instance.ChangeDifficulty(mode);
        UIManager.Instance.OnModeChanged();
    }
}
