/*
 * Keeps a static reference to the last shadow widget that woke, and half a second after start
 * moves and resizes it to a fixed layout.
 */
using System.Collections;

using UnityEngine;

public class DownloadWidgetShadowBehaviour : MonoBehaviour
{
    private UIWidget _widget;

    private static DownloadWidgetShadowBehaviour _instance;

    void Awake()
    {
        // The most recent Awake overwrites this reference, so Change acts on that instance only.
        _instance = this;
        _widget = GetComponent<UIWidget>();
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);
        Change();
    }

    public void ShowDownloadWidget()
    {        
        GetComponent<Animation>().Play("DownloadWidgetShadowFadeIn");
    }

    public void HideDownloadWidget()
    {
        GetComponent<Animation>().Play("DownloadWidgetShadowFadeOut");
    }

    /// <summary>
    /// Needs an instance to have woken first, otherwise _instance is null. It places the widget at
    /// x 368 with a 170 by 44 size, then refreshes anchors so the new size takes effect.
    /// </summary>
    public static void Change()
    {
        _instance.transform.localPosition = new Vector3(368, 0, 0);
        _instance._widget.width = 170;
        _instance._widget.height = 44;
        _instance._widget.UpdateAnchors();
    }
}
