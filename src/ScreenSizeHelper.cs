using UnityEngine;

/// <summary>
/// Device class from the screen: a diagonal under 7 inches is a phone, which gets the larger
/// interface; 16:10 and wider is a wide screen.
/// </summary>
public static class ScreenSizeHelper
{
    private const float SMARTPHONE_MAX_INCHES = 7f;
    private const float WIDE_SCREEN_ASPECT = 1.59f;

    public static bool IsWideScreen
    {
        get { return (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height) >= WIDE_SCREEN_ASPECT; }
    }

    public static bool isSmartphone()
    {
        return Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi < SMARTPHONE_MAX_INCHES;
    }

    public static bool NeedChangeScreenSize()
    {
        return isSmartphone();
    }
}
