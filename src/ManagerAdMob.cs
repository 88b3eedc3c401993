using UnityEngine;

/// <summary>
/// AdMob banner wrapper; the SDK is absent, so it only logs.
/// </summary>
public class ManagerAdMob : MonoBehaviour
{
    private static ManagerAdMob _instance;

    public static ManagerAdMob getInstance()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
        Debug.Log("ManagerAdMob: AdMob banner requested");
    }
}
