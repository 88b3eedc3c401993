/*
 * Shows and hides the settings window through its widget alpha and keeps the back-button state in
 * step. SettingsHide is exposed through a static action, so other scripts can invoke it while an
 * instance is enabled.
 */
using UnityEngine;
using System;

public class SettingsHolderBehaviour : MonoBehaviour
{
    UIWidget widget;
    public static Action _SettingsHide;

    bool _visible;

    void Awake()
    {
        widget = GetComponent<UIWidget>();
    }

    void OnEnable()
    {
        _SettingsHide += SettingsHide;
    }

    void OnDisable()
    {
        _SettingsHide -= SettingsHide;
    }

    public void SettingsShow()
    {
        widget.alpha = 1;
        // _visible mirrors the alpha, so ToggleSettingsWindow can choose the opposite action.
        _visible = true;
        BackButtonHelper.SetCurrentState(BackButtonHelper.BACK_BUTTON_STATE.CLOSE_UI_BOX);
    }

    public void SettingsHide()
    {
        widget.alpha = 0;
        _visible = false;
        // Restores the reserved back-button state instead of setting a fixed one.
        BackButtonHelper.CurrentState = BackButtonHelper.ReserveState;
    }

    public void ToggleSettingsWindow()
    {
        if (_visible)
        {
            SettingsHide();
        }
        else
        {
            SettingsShow();
        }
    }
	
}
