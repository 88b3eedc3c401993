using UnityEngine;
using Assets.Scripts.Shared.Engine.UI;
using DialogBox;

/// <summary>
/// What the device back button does. Whatever opens a page or a box sets the state; ReserveState
/// keeps the one before, for the box to restore when it closes. Back goes first to the top screen
/// of NavigationController, else to the current state's action.
/// </summary>
public class BackButtonHelper : MonoBehaviour
{
    public enum BACK_BUTTON_STATE
    {
        EXIT,
        EXIT_FROM_PACKAGE,
        OPEN_QUIT_DIALOG,
        CLOSE_UI_BOX,
        CLOSE_INTERCEPTOR_PANEL
    }

    private static BackButtonHelper _listener;
    private static BACK_BUTTON_STATE _currentState = BACK_BUTTON_STATE.EXIT;

    public static BACK_BUTTON_STATE ReserveState = BACK_BUTTON_STATE.EXIT;

    public static BACK_BUTTON_STATE CurrentState
    {
        get { return _currentState; }
        set
        {
            _currentState = value;
            // The key listener is made with the first state, on an object kept across scenes.
            if (_listener == null)
            {
                GameObject go = new GameObject("BackButtonHelper");
                DontDestroyOnLoad(go);
                _listener = go.AddComponent<BackButtonHelper>();
            }
        }
    }

    public static void SetCurrentState(BACK_BUTTON_STATE state)
    {
        // Setting the same state again keeps the reserved one, so a box over a box still returns
        // to the page; a state set while a box is open is the one the box returns to.
        if (state != _currentState)
        {
            ReserveState = _currentState == BACK_BUTTON_STATE.CLOSE_UI_BOX ? state : _currentState;
        }
        CurrentState = state;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !NavigationController.HandleBackAction())
        {
            Back();
        }
    }

    private static void Back()
    {
        switch (_currentState)
        {
            case BACK_BUTTON_STATE.CLOSE_UI_BOX:
                CloseBox();
                break;
            case BACK_BUTTON_STATE.CLOSE_INTERCEPTOR_PANEL:
                UIManager.Instance.CloseInterceptorsPanel();
                break;
            default:
                // An open pack closes; otherwise (the menu's top, or the game scene, which has no
                // UIManager) back asks before leaving, as the quit dialog's No expects.
                if (UIManager.Instance != null && _currentState == BACK_BUTTON_STATE.EXIT_FROM_PACKAGE)
                {
                    (FindObjectOfType(typeof(BackButtonBehavior)) as BackButtonBehavior).Click();
                }
                else
                {
                    OpenQuitDialog();
                }
                break;
        }
    }

    private static void CloseBox()
    {
        UIBox box = FindObjectOfType(typeof(UIBox)) as UIBox;
        YesNoConfirmationDialog choice = FindObjectOfType(typeof(YesNoConfirmationDialog)) as YesNoConfirmationDialog;
        if (box != null)
        {
            box.CloseUiBox();
        }
        else if (choice != null)
        {
            // Back answers neither "continue" nor "new game"; it only hides the question.
            choice.OnOverlayClicked();
        }
        else if (DialogBoxBehaviour._NoButtonClicked != null)
        {
            DialogBoxBehaviour._NoButtonClicked();
        }
        else if (SettingsHolderBehaviour._SettingsHide != null)
        {
            SettingsHolderBehaviour._SettingsHide();
        }
        // A box whose answer leaves the state alone still gives back the reserved one.
        if (_currentState == BACK_BUTTON_STATE.CLOSE_UI_BOX)
        {
            CurrentState = ReserveState;
        }
    }

    /// <summary>
    /// Made like GeneratorBehaviour's dialogs, at "Prefabs/QuitConfirmationDialog" with a child
    /// "Text", over the scene's UI root; showing it sets CLOSE_UI_BOX.
    /// </summary>
    private static void OpenQuitDialog()
    {
        UIRoot root = FindObjectOfType(typeof(UIRoot)) as UIRoot;
        GameObject prefab = Resources.Load("Prefabs/QuitConfirmationDialog") as GameObject;
        QuitConfirmationDialog dialog = NGUITools.AddChild(root.gameObject, prefab).GetComponent<QuitConfirmationDialog>();
        dialog.Init(dialog.transform.Find("Text").GetComponent<UILabel>(), dialog.GetComponentInChildren<ButtonGroupBehaviour>());
    }
}
