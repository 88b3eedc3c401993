/*
 * Handles the restore-purchases button. Start refreshes virtual items, and a click starts
 * restoration and hides the settings window. The static completion callback, subscribed only while
 * this object is enabled, decides what follows. When old market purchases were restored,
 * completion starts another RestorePurchases call; otherwise a successful restore relabels and
 * disables the button.
 */
using UnityEngine;
using System;
using DLC;
using Purchases = DLC.Purchases;

public class RestorePurchasesButtonBehaviour : MonoBehaviour
{
    UILabel _text;
    UIButton _button;

    /// <summary>
    /// Static and shared by every instance; OnEnable and OnDisable add and remove this instance's
    /// handler, so only enabled buttons react.
    /// </summary>
    public static Action<bool> _StoreTransactionsRestorationComplete = null;

    void Awake()
    {
        _button = GetComponent<UIButton>();
        _text = GetComponentInChildren<UILabel>();
    }

    // Use this for initialization
    void Start()
    {
        Purchases.RestorePurchasesService.RefreshVirtualItems();
    }

    void OnEnable()
    {
        _StoreTransactionsRestorationComplete += StoreTransactionsRestorationComplete;
    }

    void OnDisable()
    {
        _StoreTransactionsRestorationComplete -= StoreTransactionsRestorationComplete;

    }

    public void RestorePurchasesRequired()
    {
        Purchases.RestorePurchasesService.RestorePurchases();

        // The action is null when no SettingsHolderBehaviour is enabled, hence the check.
        if (SettingsHolderBehaviour._SettingsHide != null)
        {
            SettingsHolderBehaviour._SettingsHide();
        }
    }

    public void StoreTransactionsRestorationComplete(bool success)
    {
        bool _isRestored = Purchases.RestorePurchasesService.IsOldMarketPurchasedRestored;

        if(_isRestored)
        {
            // In this branch the menu is refreshed only if this round succeeded, and the button
            // stays enabled.
            Purchases.RestorePurchasesService.RestorePurchases();

            if (success)
                UIManager.Instance.UpdateMenu();
        }
        else
        if (success)
        {
            Debug.Log("\t RESTORE TRANSACTIONS COMPLETE");
            DisableFurtherRestoration();
            UIManager.Instance.UpdateMenu();
        }
    }

    void DisableFurtherRestoration()
    {
        _text.text = "Purchases restored successfully!";
        _button.enabled = false;
    }
}
