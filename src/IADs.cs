using UnityEngine;

/// <summary>
/// Holds the ad placement ID as a static, shared by every instance; empty until assigned.
/// </summary>
public class IADs : MonoBehaviour
{
    private const int BANNER_REFRESH_INTERVAL = 30; // banner refresh interval in second

    /// <summary>
    /// placement ID for this application
    /// </summary>
    public static string PlacementId = string.Empty;
}
