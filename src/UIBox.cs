/*
 * Shows a one-button dialog. Start sets the back-button state to CLOSE_UI_BOX. The button runs the
 * caller's callback with an empty string, then destroys the box and restores the back-button state
 * from ReserveState.
 */
using UnityEngine;

public class UIBox : MonoBehaviour
{
  public delegate void UiBoxButtonClick(string temp);
  
  [SerializeField]
  private UIButton UiBoxButton;
  [SerializeField]
  private UILabel ButtonLabel;

  private void Start()
  {
    BackButtonHelper.SetCurrentState(BackButtonHelper.BACK_BUTTON_STATE.CLOSE_UI_BOX);
  }

 public void SetupButtonClick(string ButtonText, UiBoxButtonClick OnButtonClick)
  {
    UiBoxButton.onClick.Add(new EventDelegate(() =>
    {
      OnButtonClick(string.Empty);
      CloseUiBox();
    }));
    
    ButtonLabel.text = ButtonText;
  }

  public void CloseUiBox()
  {
    Destroy(gameObject);
    BackButtonHelper.CurrentState = BackButtonHelper.ReserveState;
  }
}
