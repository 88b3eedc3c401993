/*
 * Lets any code enable or disable every active download button through one static action, and
 * starts a download when a button is clicked.
 */
using System;

using UnityEngine;

public class DownloadButtonBehaviour : MonoBehaviour
{
    private UIButton btn;
    
    /// <summary>
    /// Each enabled button adds itself and removes itself when disabled, so one invocation updates
    /// all download buttons active at that moment.
    /// </summary>
    public static Action<bool> _SetDownloadButtonState;

    private void Awake()
    {
        btn = GetComponent<UIButton>();
    }

    void OnDestroy()
    {
    }

    private void OnEnable()
    {
        _SetDownloadButtonState += SetDownloadButtonState;
    }

    private void OnDisable()
    {
        _SetDownloadButtonState -= SetDownloadButtonState;
    }

    public void DownloadButtonClicked()
    {
        // The download event is logged before UIManager is asked to start the download.
        FlurryLogger.LogPackageEventInFlurry(null,FlurryLogger.PackageEvent.DOWNLOAD);
        UIManager.Instance.DownloadRequired();
    }

    public void SetDownloadButtonState(bool state)
    {
        btn.isEnabled = state;
    }
}
