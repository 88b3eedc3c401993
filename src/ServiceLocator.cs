using UnityEngine;

/// <summary>
/// The game scene's cameras and UI root.
/// </summary>
public class ServiceLocator : MonoBehaviour
{
    public static ServiceLocator sharedInstance;

    public Camera MainCamera;
    public Camera GameCamera;
    public Camera OverlayCamera;
    public UIRoot root;

    public static UIRoot Root
    {
        get { return sharedInstance.root; }
    }

    private void Awake()
    {
        sharedInstance = this;
    }
}
