/*
 * Shows one store offer and acts on it when it is confirmed. The offer's Button string decides
 * which of the buy and unlock buttons appears. Its Type decides between a direct purchase and
 * playing an offer video after the offer has been stored on UIManager.
 */
using UnityEngine;
using DLC;

public class OfferBehaviour : MonoBehaviour
{
    DLC.StoreOffer _offer;

    [SerializeField]
    UILabel _text;

    [SerializeField]
    GameObject _buyButton;
    [SerializeField]
    GameObject _unlockButton;

    InterceptorBehaviour _parentContainer;

    public void SetOfferProperties(StoreOffer offer)
    {
        _offer = offer;

        _text.text = offer.Text;
		
        // Buttons are only ever activated here; any value other than BUY or UNLOCK leaves both as
        // the prefab set them.
        if(_offer.Button == "BUY")
        {
            _buyButton.SetActive(true);
        }

        if(_offer.Button == "UNLOCK")
        {
            _unlockButton.SetActive(true);
        }
    }

    public void OfferConfirmed()
    {
        Debug.Log("Offer Confirmed");

        // Offer types other than these two only produce the log line.
        if (_offer.Type == StoreOfferType.PURCHASE)
        {
            UIManager.Instance.CloseInterceptorsPanel();
            UIManager.Instance.PurchaseRequestConfirmed(_offer.TradingItem);
        }
        else if (_offer.Type == StoreOfferType.UNLOCK_ACTIVE_PICTURE_VUNGLE)
        {
            UIManager.Instance.CloseInterceptorsPanel();
            UIManager.Instance.ConfirmedOffer = _offer;
            UIManager.PlayOfferVideo();
        }
    }
}
