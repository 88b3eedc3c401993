/*
 * Lets other code enable or disable every enabled purchase button through the static
 * _SetPurchaseButtonState delegate, which each button joins in OnEnable and leaves in OnDisable. A
 * click asks UIManager for a purchase unless old-market purchases were restored.
 */
using UnityEngine;

public class PurchaseButtonBehaviour : MonoBehaviour
{
    private UIButton btn;

    public static System.Action<bool> _SetPurchaseButtonState;

    void Awake()
    {
       btn = GetComponent<UIButton>();
    }

    private void OnEnable()
    {
        _SetPurchaseButtonState += SetPurchaseButtonState;
    }

    private void OnDisable()
    {
        _SetPurchaseButtonState -= SetPurchaseButtonState;
    }

    public void PurchaseButtonClicked()
    {
           
        if (!DLC.Purchases.RestorePurchasesService.IsOldMarketPurchasedRestored)
        {
            UIManager.Instance.PurchaseRequired();
        }
    }

    public void SetPurchaseButtonState(bool isEnabled)
    {
        
        btn.isEnabled= isEnabled;
    }
}
