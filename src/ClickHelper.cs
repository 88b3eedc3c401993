using UnityEngine;

/// <summary>
/// Tells whether its object is being pressed, from NGUI's OnPress.
/// </summary>
public class ClickHelper : MonoBehaviour
{
    public bool IsClicked;

    void OnPress(bool isPressed)
    {
        IsClicked = isPressed;
    }
}
