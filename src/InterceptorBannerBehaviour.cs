using UnityEngine;
using DLC;

/// <summary>
/// A banner in the upsell panel; a tap closes the panel and asks to buy the banner's item.
/// </summary>
public class InterceptorBannerBehaviour : MonoBehaviour
{
    [SerializeField]
    UILabel _text;

    StoreBanner _banner;

    public void SetBannerProperties(StoreBanner banner)
    {
        _banner = banner;
        _text.text = banner.Text;
    }

    void OnClick()
    {
        // The panel closes before the purchase request, as for the default button.
        UIManager.Instance.CloseInterceptorsPanel();
        UIManager.Instance.PurchaseRequestConfirmed(_banner.TradingItem);
    }
}
