/*
 * Shows overall download progress while isVisible is set. Each frame it reads the task count and
 * progress from the shared downloader, and when no tasks remain it plays the hide animations of
 * itself and its shadow.
 */
using DLC.Downloader;

using UnityEngine;

public class DownloadProgressWidgetBehaviour : MonoBehaviour
{
    [SerializeField]
    private UILabel textComponent;
    [SerializeField]
    private UI2DSprite progressBarComponent;
    public bool isVisible;

    void Update()
    {
        if (isVisible)
        {
            int totalTasks = Analytics.MonoSingleton<MonoDownloader>.Instance.TotalTasks;
            // With 3 tasks left the label reads "3" and the bar fills to the overall progress. At
            // zero tasks both the widget and its shadow hide.
            if (totalTasks > 0)
            {
                progressBarComponent.fillAmount = Analytics.MonoSingleton<MonoDownloader>.Instance.OverallProgress;
                textComponent.text = totalTasks.ToString();
            }
            else
            {
                HideDownloadWidget();
                DownloadWidgetShadowBehaviour widgetShadow =
                    UIManager.Instance.GetComponentInChildren<DownloadWidgetShadowBehaviour>();
                if (widgetShadow != null)
                {
                    widgetShadow.HideDownloadWidget();
                }
            }
        }
    }
    
    public void ShowDownloadWidget()
    {
        GetComponent<Animation>().Play("DownloadWidgetShow");
    }

    public void HideDownloadWidget()
    {
        GetComponent<Animation>().Play("DownloadWidgetHide");
    }
}
