/*
 * Handles a back press: if the button is visibly shown, it clears the last package code, may show
 * an interstitial for unpaid sets, logs the event and hides the active page. Resuming the app
 * repeats the press, except after an interstitial's pause.
 */
using UnityEngine;

public class BackButtonBehavior : MonoBehaviour
{
    /// <summary>
    /// Static, so all instances share it; it marks that an interstitial caused the pause so the
    /// next resume skips the press.
    /// </summary>
    private static bool isShowing = false;
    
    AnimatedAlpha alpha;
    private bool isFirst = true;

    void Awake()
    {
        alpha = GetComponent<AnimatedAlpha>();

		isFirst = false;
    }

    public void Click()
    {
        PackageCodeKeeper.LastPackageCode = string.Empty;
        if (alpha.alpha != 0f)
        {

            DLC.PictureSet pSet = DLC.Content.GetPictureSet(UIManager.Instance.ActivePage.code);

            bool paid = pSet.IsPaid || AdsDestroyer.isNoAdsPurchased();
            if (!paid)
            {
                isShowing = true;
                InterstitialUpdater.ShowInterstitial();
            }
            FlurryLogger.LogPackageEventInFlurry(null, FlurryLogger.PackageEvent.BACK);
            UIManager.Instance.HidePage();
        }
    }

    void OnApplicationPause (bool isPause) 
    {
        // Reduces to: the alias is empty or anything other than "MyImages".
        if(string.IsNullOrEmpty(GameState.PictureSetAlias)
           ||(!string.IsNullOrEmpty(GameState.PictureSetAlias)
              && !GameState.PictureSetAlias.Equals("MyImages")))
        {
            if (!isPause && !isShowing)
            {
                Click();
            } 
            else if (!isPause)
            {
                isShowing = false;
            }
        }
    }
}
