using UnityEngine;

/// <summary>
/// Rewarded video offers, played through Vungle.
/// </summary>
public class VideoRewardedUpdater : Analytics.MonoSingleton<VideoRewardedUpdater>
{
    public void changeVideo()
    {
        VungleHelper.Instance.NeedPlayVungleVideo();
    }
}
