/*
 * Drives the assemble screen's ad-related UI: the ads info label, the preview picture versus the
 * loupe icon, the no-ads button versus the pause timer button, and the image-of-the-day expiry
 * check. Start sets everything from the current purchase state and game duration. While no-ads is
 * unbought and the duration is below 300, the preview is shown and a per-second tick watches for
 * that limit; once it is reached, checkPreviewTime hides the preview, brings in the no-ads button
 * and refreshes the label. For an unpurchased image of the day, a per-minute tick waits for the
 * last-used content's date frame to expire and then offers a buy-or-leave pop-up. Dispose removes
 * the store, timer and language subscriptions and clears the button click handlers.
 */
using UnityEngine;
using System;
using DLC;
using DLC.Purchases;
using Game.UI;
using Store.Utils;
using Assets.Scripts.Shared.Engine.UI;
using Assets.Scripts.Shared.Statistics;
using SmartLocalization;
using Assets.Scripts.Shared;

public class AssemblePageUIManager : MonoBehaviour
{
	/// <summary>
	/// Used both to request the purchase and to recognise it when the purchase event arrives in
	/// OnNoAdsPurchased.
	/// </summary>
	private const string No_Ads_Product_Id = "puzzles.feature.noads";

	/// <summary>
	/// Assigned in Awake, so it holds whichever instance woke last.
	/// </summary>
	public static AssemblePageUIManager instance;

	public ShowPreview BehaviorShowPreview;
	public PeviewButonTextureBinding previewButton;

	public GameObject btnNoAds;
	public GameObject btnTimer;
	public GameObject spriteLoupe;
	public GameObject texturePreview;
    
    [SerializeField]
    private UILabel adsInfoLabel;
    
    /// <summary>
    /// The comparison is strict: a duration of 299 keeps the free preview, while 300 ends it.
    /// </summary>
    public bool isGameDurationLessFreeShowPreview
    {
        get
        {
            return Statistics.GetGameDuration() < 300;
        }
    }

    /// <summary>
    /// The label is hidden when the no-ads purchase is the only one made, or in my-images mode.
    /// </summary>
    public bool isShowAdsLabel {
        get
        {
            return !AdsManager.IsOnlyNoAdsPurchased && !AdsManager.IsMyImages;
        }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        FlurryLogger.TrackChangeStateGame(false);
        FlurryLogger.isCheckedReturnScene = false;
        
        // The label is set before the preview and button, and initPreviewButton may start the
        // per-second tick that later re-runs both initNoAdsBtn and this label update.
        UpdateAdsInfoLabelState(isShowAdsLabel);
		
		initPreviewButton();
		
		initNoAdsBtn();
		
		TrackTimeUntilMidnightForImageOfTheDay();		
    }

    /// <summary>
    /// The no-ads and language subscriptions are paired with OnDisable; removing a handler that is
    /// not subscribed does nothing in C#, so Dispose can remove the language handler again.
    /// </summary>
    void OnEnable()
    {
        AdsManager.OnNoAdsPurchasedAction += UpdateAdsInfoLabelState;
        LanguageManager.Instance.OnChangeLanguage += updateAdsInfoLabel;
    }

    void OnDisable()
    {
        AdsManager.OnNoAdsPurchasedAction -= UpdateAdsInfoLabelState;
        // Unity's bool conversion is false for a destroyed object, so this skips unsubscribing
        // from a manager that is already gone.
        if (LanguageManager.Instance)
        {
            LanguageManager.Instance.OnChangeLanguage  -= updateAdsInfoLabel;
        }
    }

    void OnDestroy()
    {
        // Mirrors the call with false in Start.
        FlurryLogger.TrackChangeStateGame(true);
    }

    public void Dispose()
    {
		StoreEventHandler.OnItemPurchased -= OnNoAdsPurchased;
		StoreEventHandler.OnItemPurchased -= OnImageOfTheDayPurchased;
		Statistics.OnTimerMinuteTick -= checkAvailableImageOfTheDay;
		Statistics.OnTimerSecondTick -= checkPreviewTime;
		
		if (LanguageManager.Instance)
   		{
       		LanguageManager.Instance.OnChangeLanguage -= updateAdsInfoLabel;
   		}
		
		if(btnNoAds != null)
		{
			UIEventListener.Get(btnNoAds).onClick = null;
		}
		if(btnTimer != null)
		{
			UIEventListener.Get(btnTimer).onClick = null;
		}
		
		var pictureSet = Content.GetActivePictureSet();
		// Refreshes picture availability when the active image of the day is still in its date
		// frame but the last-used content's frame has ended.
		if (pictureSet != null && pictureSet.IsImageOfTheDay && pictureSet.DateFrame.IsActive && Content.LastUsed != null && !Content.LastUsed.DateFrame.IsActive)
        {
            pictureSet.UpdatePicturesAvailability();
        }
    }

    /// <summary>
    /// Text is refreshed only when the label is shown; hiding it leaves its previous text.
    /// </summary>
    public void UpdateAdsInfoLabelState(bool isActive)
    {
        if (isActive)
        {
            updateAdsInfoLabel();
        }

        adsInfoLabel.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// The parameter only matches the language event's signature and is ignored. If no-ads is
    /// bought, the text changes only for an embedded package that is not only a no-ads purchase;
    /// otherwise the label keeps its earlier text.
    /// </summary>
    private void updateAdsInfoLabel(LanguageManager thisLanguageManager = null)
    {
        if (AdsManager.isNoAdsPurchased)
        {
            if (AdsManager.IsEmbededPackage && !AdsManager.IsOnlyNoAdsPurchased)
            {
                adsInfoLabel.text =
                    LanguageManager.Instance.GetTextValue("GameScene.AdsInfoTextLabelInFreePackage");
            }
        }
        else 
        {
            if (isGameDurationLessFreeShowPreview)
            {
                adsInfoLabel.text =
                    LanguageManager.Instance.GetTextValue("GameScene.AdsInfoTextLabel");
            }
            else
            {
                adsInfoLabel.text =
                    LanguageManager.Instance.GetTextValue("GameScene.AdsInfoTextLabelInTrialTime");
            }
        }
    }

    /// <summary>
    /// There are three outcomes: if no-ads is bought, or the free window is still open, the timer
    /// is used; otherwise the no-ads button is shown and starts a purchase.
    /// </summary>
    private void initNoAdsBtn()
    {
        if (AdsManager.isNoAdsPurchased)
        {
			enableTimer();
        }
        else
        {
			if (isGameDurationLessFreeShowPreview)
			{
				enableTimer();
			}
			else
			{
				btnNoAds.SetActive(true);
				// Clearing the timer click means only the no-ads button reacts while it is
				// offered.
				UIEventListener.Get(btnTimer).onClick = null;
				UIEventListener.Get(btnNoAds).onClick = OnBtnNOADSClick;
				// This is removed in OnNoAdsPurchased when the matching product arrives, or in
				// Dispose.
				StoreEventHandler.OnItemPurchased += OnNoAdsPurchased;
			}
		}
    }
	
	private void enableTimer()
	{
		btnNoAds.SetActive(false);
		UIEventListener.Get(btnTimer).onClick = OnTimerClick;
	}

    private void OnBtnNOADSClick(GameObject sender)
    {
        StoreHelper.PurchaseConfirmed(No_Ads_Product_Id);              
    }

    /// <summary>
    /// Other product IDs are ignored. On a match the handler unsubscribes first, so the game
    /// restarts only once.
    /// </summary>
    private void OnNoAdsPurchased(string productID)
    {
        if (productID.Equals(No_Ads_Product_Id))
        {
			StoreEventHandler.OnItemPurchased -= OnNoAdsPurchased;
			GameManager.StartGame(false);
        }
    }
	
	private void OnTimerClick(GameObject sender)
	{
		// The statistics timer is paused before the pause pop-up opens.
		Statistics.TimerPaused();
		NavigationController.PushViewControllerPopUp(new GamePausedViewController());
	}

    public void TrackTimeUntilMidnightForImageOfTheDay()
    {
        var pictureSet = Content.GetActivePictureSet();
        // This subscribes only for an active image of the day that has a trading item not yet
        // purchased.
        if (pictureSet != null && pictureSet.IsImageOfTheDay && pictureSet.DateFrame.IsActive && pictureSet.TradingItem != null &&
            !GoodOldPuzzlesStore.isItemPurchased(pictureSet.TradingItem.ItemID))
        {
            Statistics.OnTimerMinuteTick += checkAvailableImageOfTheDay;
        }
    }
	
	private void checkAvailableImageOfTheDay()
	{
		// Once the frame ends, the handler refreshes availability, unsubscribes so the pop-up
		// appears only once, and then shows it.
		if (!Content.LastUsed.DateFrame.IsActive)
		{
			Content.LastUsed.PictureSet.UpdatePicturesAvailability();
			Statistics.OnTimerMinuteTick -= checkAvailableImageOfTheDay; 
			showPopUpImageOfTheDay();
		}
	}
	
	private void showPopUpImageOfTheDay()
	{
		PopUpYesNoViewController popUp = new PopUpYesNoViewController(Constants.TITLE_TIME_EXPIRED_IOTD, Constants.MSG_TIME_EXPIRED_IOTD);

        // Yes buys; No and closing both return to the menu.
        popUp.onYesClick += Buy;
        popUp.onNoClick += Exit;
        popUp.onExitClick += Exit;
        NavigationController.PushViewControllerPopUp(popUp);
	}

    private void Exit()
    {
        // Loads the scene named "menu" asynchronously and shows its progress.
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync("menu");
        UIManager.StartShowingAsyncOperationProgress(asyncOperation);
    }

    private void Buy()
    {
        var pictureSet = Content.GetActivePictureSet();
        if (pictureSet != null && pictureSet.IsImageOfTheDay && pictureSet.DateFrame.IsActive)
        {
            // The handler is subscribed before the purchase request, so the completion event is
            // not missed.
            StoreEventHandler.OnItemPurchased += OnImageOfTheDayPurchased;
            StoreHelper.PurchaseConfirmed(pictureSet.TradingItem.ItemID);
        }
    }
	
	private void OnImageOfTheDayPurchased(string productID)
	{
		var pictureSet = Content.GetActivePictureSet();
        // Matching uses the trading item's ProductID, while Buy requested the purchase by ItemID.
        if (pictureSet != null && pictureSet.TradingItem != null &&
            pictureSet.TradingItem.ProductID.Equals(productID))
		{
            Debug.Log("IT ALL");
			StoreEventHandler.OnItemPurchased -= OnImageOfTheDayPurchased;
			
			// Updates the set's purchase status and then pops the top view controller.
			pictureSet.UpdatePurchaseStatus();

			NavigationController.PopViewController ();
		}
	}
	
	private void initPreviewButton()
    {
        // When no-ads is bought, neither the preview state nor the tick is changed here.
        if (!AdsManager.isNoAdsPurchased)
        {
            if (isGameDurationLessFreeShowPreview)
            {
                setPreviewState(true);
                
                Statistics.OnTimerSecondTick += checkPreviewTime;
            }
            else
            {
                setPreviewState(false);
            }
        }
    }
	
	private void checkPreviewTime()
    {
        // The order is: unsubscribe, switch to the loupe, rebuild the buttons (now past the free
        // window), then refresh the label.
        if (!isGameDurationLessFreeShowPreview)
        {
            Statistics.OnTimerSecondTick -= checkPreviewTime;
            
            setPreviewState(false);

            initNoAdsBtn();
            UpdateAdsInfoLabelState(isShowAdsLabel);
        }
    }
    
    /// <summary>
    /// The preview texture and the loupe are always in opposite states.
    /// </summary>
    private void setPreviewState(bool isPictureShowing)
    {
        texturePreview.SetActive(isPictureShowing);
        spriteLoupe.gameObject.SetActive(!isPictureShowing);
    }
}
