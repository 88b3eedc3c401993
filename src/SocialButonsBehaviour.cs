/*
 * Wires five social and rating buttons to handlers that log the click through FlurryLogger and
 * then open the matching page with Application.OpenURL. Handlers are assigned in OnEnable and
 * cleared in OnDisable. Each assignment replaces any earlier onClick delegate on that listener
 * instead of adding to it. If clearing throws, the exception is caught and recorded with
 * Crashlytics, together with every button field and a stack trace. The same details are written to
 * the log, so the exception does not propagate out of OnDisable.
 */
using UnityEngine;

public class SocialButonsBehaviour : MonoBehaviour
{
    private const string VK_URL = "https://vk.com/examplegames";
    private const string FACEBOOK_URL = "https://www.facebook.com/examplegames/";
    private const string TWITTER_URL = "https://twitter.com/ExampleGames";
    private const string INSTAGRAMM_URL = "https://www.instagram.com/examplegames/";
    
    public GameObject btnRateUs = null;
    public GameObject btnFacebok = null;
    public GameObject btnTwitter = null;
    public GameObject btnInstagram = null;
    public GameObject btnVk = null;

    private string RATE_US_URL
    {
        get
        {
            // Rebuilt on each read by joining the store base address with the package identifier.
            return "https://play.google.com/store/apps/details?id=" +
                         "YOUR_APP_PACKAGE_ID";
        }
    }

    void OnEnable()
    {
        // UIEventListener.Get attaches a listener when none exists yet; every button field must be
        // assigned for these lines to succeed.
        UIEventListener.Get(btnVk).onClick = OnVkClick;
        UIEventListener.Get(btnRateUs).onClick = OnRateUsClick;
        UIEventListener.Get(btnFacebok).onClick = OnFacebookClick;
        UIEventListener.Get(btnTwitter).onClick = OnTwitterClick;
        UIEventListener.Get(btnInstagram).onClick = OnInstagrammClick;	 
    }

    void OnDisable()
    {
        try
        {
            UIEventListener.Get(btnVk).onClick = null;
            UIEventListener.Get(btnRateUs).onClick = null;
            UIEventListener.Get(btnFacebok).onClick = null;
            UIEventListener.Get(btnTwitter).onClick = null;
            UIEventListener.Get(btnInstagram).onClick = null;
        }
        catch
        {
            // Concatenating each field prints the object, so the report shows which button was
            // missing or already destroyed at disable time.
            Fabric.Crashlytics.Crashlytics.RecordCustomException("SocialButonsBehaviour", "" +
                "btnVk " + btnVk + 
                " btnRateUs " + btnRateUs +
                " btnFacebok " + btnFacebok + 
                " btnTwitter " + btnTwitter + 
                " btnInstagram " + btnInstagram, new System.Diagnostics.StackTrace());
            Debug.Log("" +
                "btnVk " + btnVk + 
                " btnRateUs " + btnRateUs +
                " btnFacebok " + btnFacebok + 
                " btnTwitter " + btnTwitter + 
                " btnInstagram " + btnInstagram);
        }
    }

    void OnRateUsClick(GameObject sender)
    {
        FlurryLogger.TrackRateUsButtonClick();
        // Logged before the page opens, so the analytics call runs even if opening the URL moves
        // the app to the background.
        Application.OpenURL(RATE_US_URL);
    }

    void OnFacebookClick(GameObject sender)
    {
        FlurryLogger.TrackSocialButtonClick(SocialNetworkType.FACEBOOK);
        Application.OpenURL(FACEBOOK_URL);
    }

    void OnTwitterClick(GameObject sender)
    {
        FlurryLogger.TrackSocialButtonClick(SocialNetworkType.TWITTER);
        Application.OpenURL(TWITTER_URL);
    }

    void OnInstagrammClick(GameObject sender)
    {
        FlurryLogger.TrackSocialButtonClick(SocialNetworkType.INSTAGRAM);
        Application.OpenURL(INSTAGRAMM_URL);
    }

    void OnVkClick(GameObject sender)
    {
        FlurryLogger.TrackSocialButtonClick(SocialNetworkType.VK);
        Application.OpenURL(VK_URL);
    }
}
