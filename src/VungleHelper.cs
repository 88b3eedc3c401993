/*
 * Keeps one persistent object that starts the Vungle SDK with app IDs set beforehand and plays an
 * ad on request. NeedPlayVungleVideo subscribes a finish handler and starts a coroutine that waits
 * five seconds if no ad is ready. After that it either plays an ad with the music muted or reports
 * failure to UIManager. When the ad ends, the handler unsubscribes, passes on whether the ad was
 * fully viewed and restores the saved music mute setting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VungleHelper : MonoBehaviour
{
  private static string androidAppId = string.Empty;
  private static string iosAppId = string.Empty;
  public static VungleHelper Instance = null;

  private bool isVungleInit;
  private bool isCorutineEnabled;

  void Awake()
  {
    if (Instance != null) {
      DestroyImmediate(gameObject);
    }
    else {
      DontDestroyOnLoad(gameObject);
      Instance = this;
    }
  }

  /// <summary>
  /// Must run before Start, since InitVungle reads these IDs only on its first call and never
  /// re-initialises.
  /// </summary>
  public static void SetupVungleId(string androidAppId, string iosAppId)
  {
    VungleHelper.iosAppId = iosAppId;
    VungleHelper.androidAppId = androidAppId;
  }

  // Use this for initialization
  void Start() {
    isCorutineEnabled = false;
    InitVungle();
  }

  private static void OnVunglePlaybackFinished(AdFinishedEventArgs vungleArgs) {
    Vungle.onAdFinishedEvent -= OnVunglePlaybackFinished;
    UIManager.isUserCompleteSeeVideo(vungleArgs.IsCompletedView);
    MusicPlayer.Source.mute = SettingsManager.GetBoolean(SettingsManager.isMusicMuted);
  }

  void OnDestroy () {
    StopAllCoroutines ();
  }

  IEnumerator isVungleAvailable() {
    isCorutineEnabled = true;
    if (!Vungle.isAdvertAvailable()) {
      yield return new WaitForSeconds(5);
    }
    PlayVungleVideo(Vungle.isAdvertAvailable());
    isCorutineEnabled = false;
  }


  private void InitVungle()
  {
    if (!isVungleInit) {
      // Init Vungle
      Vungle.init(androidAppId, iosAppId, "vungleTest");
      isVungleInit = true;
    }
  }

  private void PlayVungleVideo(bool isAdvertAvailable) {
    if (isAdvertAvailable) {
      MusicPlayer.Source.mute = true;
      Vungle.playAd(false, string.Empty, 6);
      Debug.Log("CALL VUNGLE");
    }
    else {
      Vungle.onAdFinishedEvent -= OnVunglePlaybackFinished;
      UIManager.isUserCompleteSeeVideo(false);
    }
  }

  public void NeedPlayVungleVideo()
  {
    InitVungle();
    if (!isCorutineEnabled) {
      // Removing first keeps the handler subscribed exactly once, however often this is called.
      Vungle.onAdFinishedEvent -= OnVunglePlaybackFinished;
      Vungle.onAdFinishedEvent += OnVunglePlaybackFinished;
      StartCoroutine(isVungleAvailable());
    }
  }

  public bool isAvailableShow()
  {
    return Vungle.isAdvertAvailable();
  }
}
