/*
 * Runs the end-of-puzzle screen, which shows the game time, rotation mode, piece count and coins
 * earned. The quit, restart and next buttons each store a choice in EndGameState and then go
 * through LoadFullScreen. For users without the no-ads purchase, LoadFullScreen alternates between
 * a no-ads purchase offer and an interstitial ad before OnEndGame carries out the stored choice.
 * Buying or cancelling the offer also ends in OnEndGame, by way of the store event or a one-time
 * info popup.
 */
using UnityEngine;
using DLC;
using Purchases = DLC.Purchases;
using Game.UI;
using Game.UI.Trading;
using SmartLocalization;
using Assets.Scripts.Shared.Engine.UI;
using Assets.Scripts.Shared.Statistics;
using Assets.Scripts.Shared;
using Game.UI.SocialNetworks;
using Store.Utils;

public class CongratulationsViewController : ViewControllerBase
{   
    /// <summary>
    /// Static, so every instance shares it. It flips on each LoadFullScreen call, so consecutive
    /// game ends alternate between the purchase offer and an interstitial.
    /// </summary>
    private static bool _showNoAdsPopUp = false;
        
    private enum END_GAME_STATE
    {
        LOAD_MAIN_MENU,
        RESTART_GAME,
        LOAD_NEXT_GAME,
        UNDEFINED
    }
    
    private CongratulationsView _cView;

    private string CoinsText = string.Empty;
    private string PiggyBankCoinsText = string.Empty;

    /// <summary>
    /// The button handlers set this before calling LoadFullScreen, because OnEndGame may run later
    /// from a popup or store callback and reads it at that time.
    /// </summary>
    private END_GAME_STATE EndGameState = END_GAME_STATE.UNDEFINED;
    public CongratulationsViewController(string CoinsText, string CoinsPiggyBank) : base(typeof(CongratulationsViewController))
    {
        viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.CONGRATULATIONS_VIEW));
        this.CoinsText = CoinsText;
        PiggyBankCoinsText = CoinsPiggyBank;
        _cView = viewObject.GetComponent<CongratulationsView>();
    }

    public override void HandleBackAction()
    {
        base.HandleBackAction();
        
        // Back acts like the close button: it goes to the main menu after the ad step.
        OnCloseButtonClicked(null);
    }

    public override void PrepareViewBeforeShow()
    {
        base.PrepareViewBeforeShow();
        
        _cView.TimerLabel.text = Statistics.GetGameDurationFormatted();

        UIEventListener.Get(_cView.btnQuit).onClick = OnCloseButtonClicked;
        UIEventListener.Get(_cView.IosbtnDone).onClick = OnCloseButtonClicked;
        UIEventListener.Get(_cView.Overlay).onClick = OnCloseButtonClicked;

        UIEventListener.Get(_cView.btnMail).onClick = OnBtnMailClick;
        UIEventListener.Get(_cView.btnNext).onClick = OnNextBtnClicked;
        UIEventListener.Get(_cView.btnRestart).onClick = OnBtnRestartClicked;
        
        UpdateRoationTogglesState();
        UpdatePuzzlePiecesCount();
        UpdateBtnVisibility();
    }

	public	override void PrepareViewBeforeHide()
	{
		base.PrepareViewBeforeHide();

        // Clearing the handlers stops a hidden view from reacting to taps.
        UIEventListener.Get(_cView.btnQuit).onClick = null;
        UIEventListener.Get(_cView.btnNext).onClick = null;
        UIEventListener.Get(_cView.btnRestart).onClick = null;
        UIEventListener.Get(_cView.IosbtnDone).onClick = null;
        UIEventListener.Get(_cView.Overlay).onClick = null;
        UIEventListener.Get(_cView.btnMail).onClick = null;
    }
    
    private void UpdateBtnVisibility()
    {
        _cView.AndroidBtnStorage.SetActive(true);
        _cView.IosBtnStorage.SetActive(false);
    }


    private void UpdateRoationTogglesState()
    {
        bool isRotation = GameState.GetRotation();
        
        _cView.rotationOff.gameObject.SetActive(!isRotation);
        _cView.rotationOn.gameObject.SetActive(isRotation);
    }
    
    private void UpdatePuzzlePiecesCount()
    {
        _cView.piecesCountLabel.text = GameState._GetNumbersPiecesCount(GameState.Mode).ToString();
        _cView.coinsCountLabel.text = CoinsText;
        _cView.labelPiggyBank.text = "+" + PiggyBankCoinsText;
    }

    private void OnNextBtnClicked(GameObject go)
    {

        EndGameState = END_GAME_STATE.LOAD_NEXT_GAME;
        LoadFullScreen();
    }

    private void OnCloseButtonClicked(GameObject sender)
    {
        EndGameState = END_GAME_STATE.LOAD_MAIN_MENU;
        LoadFullScreen();
    }

    private void OnBtnRestartClicked(GameObject sender)
    {
        EndGameState = END_GAME_STATE.RESTART_GAME;
        LoadFullScreen();
    }

    private void RestartGame()
    {
        Game.UI.GameManager.StartGame(true);
    }

    private void LoadNextGame()
    {

        var set = Content.GetActivePictureSet();

        // An unpurchased picture of the day, or a My Images set that is unpurchased or holds one
        // picture or fewer, opens the main menu instead of a next puzzle. Here && binds tighter
        // than ||.
        if (set.IsImageOfTheDay && !Purchases.GoodOldPuzzlesStore.isItemPurchased(set.TradingItem.ItemID) ||
            set.IsMyImages && (!DLC.Purchases.GoodOldPuzzlesStore.IsMyImagesPurchased() || DLC.Content.MyImages.Size <= 1))
        {
            LoadMainMenu();
        }
        else
        {
            // Wraps to the first picture after the last one. In a set of 5, index 4 gives 4+1
            // equal to the size, so the next index is 0; index 2 gives 3.
            var nextIndex = set.Size != GameState.GetIndex() + 1 ? GameState.GetIndex() + 1 : 0;
            Content.LastUsed = set.GetAvailablePicture(nextIndex);
            Game.UI.GameManager.StartGame(true);
            FlurryLogger.TrackNextPuzzleClick();
        }
    }

    private void LoadMainMenu()
    {
        // Records the game end and shows the loading view. It then clears navigation down to the
        // root and loads the menu scene asynchronously, with its progress shown.
        Statistics.TrackGameEnd();

        UIManager.ShowLoadingView();

        NavigationController.PopToRootController();
        var progress = SceneManager.LoadSceneAsync("menu");
        UIManager.StartShowingAsyncOperationProgress(progress);
    }

    private void LoadFullScreen()
    {
        bool isPurchased = AdsManager.isNoAdsPurchased;

        // Starting from false, the first call sets true and shows the offer. The second sets false
        // and shows an interstitial if one is loaded, and the third sets true again. An unloaded
        // interstitial forces true, and the flag flips even when no-ads is purchased.
        _showNoAdsPopUp = !_showNoAdsPopUp || !AdsManager.IsFullscreenLoaded();

        if (!isPurchased && _showNoAdsPopUp)
        {
            showBuyNoAdsPopUp();
        }
        else if (!isPurchased && !_showNoAdsPopUp)
        {
            AdsManager.ShowInterstitial();
            OnEndGame();
        }
        else 
            OnEndGame();
    }

    private void showBuyNoAdsPopUp()
    {
        // This screen is popped before the offer is pushed, so the offer replaces it instead of
        // stacking on top.
        NavigationController.PopViewController();

        NavigationController.PushViewControllerPopUp(new PopUpNoAdsViewController(
            () => 
            {
                // Subscribed once when buying starts; the handler removes itself once the no-ads
                // item arrives, and cancel removes it.
                DLC.Purchases.StoreEventHandler.OnItemPurchased -= onItemPurchased;
                DLC.Purchases.StoreEventHandler.OnItemPurchased += onItemPurchased;
                // This product ID must match the one onItemPurchased checks, or the end-game step
                // never runs after buying.
                StoreHelper.PurchaseConfirmed("puzzles.feature.noads");
            },
            () => 
            {
                DLC.Purchases.StoreEventHandler.OnItemPurchased -= onItemPurchased;
                // After the offer closes, the flow continues through showNoAdsInfoPopUp, which
                // ends in OnEndGame.
                NavigationController.PopViewController();
                showNoAdsInfoPopUp();
            }
        ));
    }

    private void showNoAdsInfoPopUp()
    {
        // The info popup appears only the first time. The setting is saved right after the push,
        // so later cancels go straight to OnEndGame.
        if (!SettingsManager.GetBoolean(SettingsManager.WasShowedCanBuyNoAdsPopUp))
        {
            NavigationController.PushViewControllerPopUp(new PopUpOKViewViewController(
                Constants.BUY_NO_ADS_TITLE,
                Constants.BUY_NO_ADS_MSG,
                () =>
                {
                    OnEndGame();
                }
            ));

            SettingsManager.SetBoolean(SettingsManager.WasShowedCanBuyNoAdsPopUp, true);
        }
        else
        {
            OnEndGame();
        }
    }

    private void onItemPurchased(string itemId)
    {
        // Other purchases are ignored, and the handler stays subscribed until the no-ads item
        // arrives.
        if ("puzzles.feature.noads" == itemId)
        {
            DLC.Purchases.StoreEventHandler.OnItemPurchased -= onItemPurchased;

            OnEndGame();
        }
    }

    private void OnEndGame()
    {
        switch (EndGameState)
        {
            case END_GAME_STATE.LOAD_MAIN_MENU:
            // UNDEFINED shares the main-menu branch, so an unset state still leaves the screen.
            default:
                LoadMainMenu();
                break;
            case END_GAME_STATE.RESTART_GAME:
                RestartGame();
                break;
            case END_GAME_STATE.LOAD_NEXT_GAME:
                LoadNextGame();
                break;
        }
    }

    private void OnBtnMailClick(GameObject sender)
    {
        // Nothing happens when there is no last-used picture. A failed share opens a popup about a
        // missing email account, and its button only closes that popup.
        if(Content.LastUsed != null && !EmailSender.SharedEmail("Cool Jigsaw Puzzles", Constants.SHARE_EMAIL_MSG, Content.LastUsed.TexturePath))
        {
            string title = Constants.TITLE_WINDOW_NOT_SETUP_EMAIL_ACCOUNT;
            string message = Constants.MESSAGE_WINDOW_NOT_SETUP_EMAIL_ACCOUNT;
            NavigationController.PushViewControllerPopUp(new PopUpOKViewViewController(title, message, () => { NavigationController.PopViewController(); }, Constants.TEXT_BUTTON_CLOSE_POP_UP_IOS, true));
        }
    }
}
