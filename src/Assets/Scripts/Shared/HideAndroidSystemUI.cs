namespace Assets.Scripts.Shared
{
    /// <summary>
    /// Hides Android's navigation bar; there is no such bar here, so it does nothing.
    /// </summary>
    public static class HideAndroidSystemUI
    {
        public static void DisableNavUI()
        {
        }
    }
}
