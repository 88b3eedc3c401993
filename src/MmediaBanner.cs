using UnityEngine;

/// <summary>
/// Millennial Media banner wrapper; the SDK is absent, so it only logs.
/// </summary>
public class MmediaBanner : MonoBehaviour
{
    public static MmediaBanner Instance;

    void Awake()
    {
        Instance = this;
    }

    public void showBanner()
    {
        Debug.Log("MmediaBanner: banner " + Constants.IosMmediaBannerPlacementId + " requested");
    }
}
