/*
 * Shows the buttons that fit a picture's status and starts, continues or restarts the game.
 * UpdateGameButtonsStatus stores the status and picks a button set. The rotation slider listener
 * swaps buttons when the chosen rotation matches or differs from the saved one.
 * StartGameClickInPicture follows the same rules when the picture itself is tapped.
 * StartGame(true) is used for a new game and StartGame(false) for going on with the saved one.
 */
using DLC;

using UnityEngine;

public class GameButtonsBehavior : MonoBehaviour
{
    public RotationSlider RotationSlider;
    [SerializeField]
    private GameObject NewGameButton;
    [SerializeField]
    private GameObject ContinueGameButton;
    [SerializeField]
    private GameObject UnlockGameButton;
    [SerializeField]
    private GameObject RestartButton;

    private PictureStatusState currentStatus;

    void Start()
    {
        // Only the STARTED and COMPLETED statuses react to the slider. A matching rotation shows
        // Continue or Restart, and a different one shows New Game, since the saved game used the
        // saved rotation.
        RotationSlider.AddChangeListener(() =>
        {
            if (currentStatus == PictureStatusState.STARTED)
            {
                if (RotationSlider.IsEqualWithSaved)
                {
                    NewGameButton.SetActive(false);
                    ContinueGameButton.SetActive(true);
                }
                else
                {
                    NewGameButton.SetActive(true);
                    ContinueGameButton.SetActive(false);
                }
            }
            else if (currentStatus == PictureStatusState.COMPLETED)
            {
                if (RotationSlider.IsEqualWithSaved)
                {
                    NewGameButton.SetActive(false);
                    RestartButton.SetActive(true);
                }
                else
                {
                    NewGameButton.SetActive(true);
                    RestartButton.SetActive(false);
                }
            }
        });
    }

    public void StartNewGame()
    {
        UIManager.Instance.StartGame(true);
    }

    public void ContinueGame()
    {
        // A started game on the NONE or COOL_JIGSAW_PUZZLES_IOS version opens a dialog box instead
        // of continuing directly.
        if (currentStatus == PictureStatusState.STARTED &&
            (FeatureManager.CurrentPuzzlesVersion == FeatureManager.AVAILABLE_VERSIONS.NONE
             || FeatureManager.CurrentPuzzlesVersion == FeatureManager.AVAILABLE_VERSIONS.COOL_JIGSAW_PUZZLES_IOS))
            UIManager.Instance.CreateDialogBox();
        else
            UIManager.Instance.StartGame(false);
    }

    public void RestartGame()
    {
        // The status is COMPLETED when this runs from the slider rules, so ContinueGame calls
        // StartGame(false). The new-game flag is set after that call.
        ContinueGame();
        GameState.isStartedNewGame = true;
    }

    public void UnlockPicture()
    {
        UIManager.Instance.PurchaseRequired();
    }

    public void UpdateGameButtonsStatus(PictureStatusState currentStatus)
    {
        this.currentStatus = currentStatus;
        // DEFAULT and UNDEFINED share the New Game set, STARTED and RESTARTED share the Continue
        // set, LOCKED shows only Unlock with the slider hidden, and COMPLETED shows Restart.
        switch (currentStatus)
        {
            case PictureStatusState.DEFAULT:
                DefaultButtonsState();
                break;

            case PictureStatusState.LOCKED:
                LockedButtonState();
                break;

            case PictureStatusState.UNDEFINED:
                DefaultButtonsState();
                break;

            case PictureStatusState.RESTARTED:
                StartedButonsState();
                break;

            case PictureStatusState.STARTED:
                StartedButonsState();
                break;

            case PictureStatusState.COMPLETED:
                RestartedButtonsState();
                break;
        }
    }

    private void ChangeButtonAnchor(GameObject button, float lefRelativePosition, float leftAbsolutePosition)
    {
        UIWidget widget = button.GetComponent<UIWidget>();
        widget.leftAnchor.Set(lefRelativePosition, leftAbsolutePosition);
        widget.ResetAndUpdateAnchors();
    }

    private void DefaultButtonsState()
    {
        NewGameButton.SetActive(true);
        RotationSlider.gameObject.SetActive(true);
        ContinueGameButton.SetActive(false);
        UnlockGameButton.SetActive(false);
        RestartButton.SetActive(false);
    }

    private void LockedButtonState()
    {
        NewGameButton.SetActive(false);
        RotationSlider.gameObject.SetActive(false);
        ContinueGameButton.SetActive(false);
        UnlockGameButton.SetActive(true);
        RestartButton.SetActive(false);
    }

    private void StartedButonsState()
    {
        NewGameButton.SetActive(false);
        RotationSlider.gameObject.SetActive(true);
        ContinueGameButton.SetActive(true);
        UnlockGameButton.SetActive(false);
        RestartButton.SetActive(false);
    }

    private void RestartedButtonsState()
    {
        NewGameButton.SetActive(false);
        RotationSlider.gameObject.SetActive(true);
        ContinueGameButton.SetActive(false);
        UnlockGameButton.SetActive(false);
        RestartButton.SetActive(true);
    }

    public void StartGameClickInPicture()
    {
        // For example, STARTED with the saved rotation continues, while COMPLETED with a changed
        // rotation starts a new game. LOCKED and DEFAULT also start a new game.
        if (currentStatus == PictureStatusState.STARTED || currentStatus == PictureStatusState.RESTARTED)
        {
            if (RotationSlider.IsEqualWithSaved)
            {
                ContinueGame();
            }
            else
            {
                StartNewGame();
            }
        }
        else if (currentStatus == PictureStatusState.COMPLETED)
        {
            if (RotationSlider.IsEqualWithSaved)
            {
                RestartGame();
            }
            else
            {
                StartNewGame();
            }
        }
        else
        {
            StartNewGame();
        }
    }
}
