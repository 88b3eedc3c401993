/*
 * Plays the download icon's fly animation and, when FlyCompleted is called, shows the download
 * progress widget and its shadow, which it finds under UIManager.
 */
using UnityEngine;

public class DownloadIconBehaviour : MonoBehaviour
{
    public void LaunchDownloadIconAnimation()
    {
        GetComponent<Animation>().Play("DownloadIconFly");
    }
    public void FlyCompleted()
    {
        DownloadProgressWidgetBehaviour downloadProgressWidgetBehaviour =
            UIManager.Instance.GetComponentInChildren<DownloadProgressWidgetBehaviour>();
        DownloadWidgetShadowBehaviour downloadWidgetShadowBehaviour =
            UIManager.Instance.GetComponentInChildren<DownloadWidgetShadowBehaviour>();
        

        // Both widgets are shown only if both exist, so the widget never appears without its
        // shadow.
        if(downloadProgressWidgetBehaviour!=null && downloadWidgetShadowBehaviour !=null)
        {
            downloadWidgetShadowBehaviour.ShowDownloadWidget();
            downloadProgressWidgetBehaviour.ShowDownloadWidget();
        }
    }
}
