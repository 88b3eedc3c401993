/*
 * Button handlers for the settings window: closing goes through the static hide action, and
 * toggling finds the holder under UIManager.
 */
using UnityEngine;

public class SettingsWindowControlBehaviour : MonoBehaviour
{

    public void SettingCloseButtonClicked()
    {
        SettingsHolderBehaviour._SettingsHide();
    }

    public void SettingsWindowToggleState()
    {
        // Both the manager and the holder are checked before toggling; GetComponentInChildren
        // skips inactive children by default.
        if (UIManager.Instance != null && UIManager.Instance.GetComponentInChildren<SettingsHolderBehaviour>() != null)
        {
            UIManager.Instance.GetComponentInChildren<SettingsHolderBehaviour>().ToggleSettingsWindow();
        }
    }
}
