/*
 * Drives the screen shown over a finished puzzle: it toggles the puzzle field against the
 * background hint, sets the picture as wallpaper, shares it by email and exits to the main menu.
 * Exit and back both go through tryExit, which alternates between a no-ads offer and an
 * interstitial. That alternation uses this class's own static flag, separate from the
 * congratulations screen's. Buying or dismissing the offer also ends at LoadMainMenu.
 */
using UnityEngine;

using DLC;
using Purchases = DLC.Purchases;

using Assets.Scripts.Shared.Engine.UI;
using Store.Utils;
using Assets.Scripts.Shared.Statistics;
using Game.UI;
using Game.UI.Trading;
using Game.UI.SocialNetworks;

using SmartLocalization;

public class FinishGameViewController : ViewControllerBase 
{
	private BackgroundHint _hint;

    private static bool _showNoAdsPopUp = false;
	private FinishGameView _finishGameView;

    public FinishGameViewController() : base(typeof(FinishGameViewController))
	{
		viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.FINISH_GAME_VIEW));
		_finishGameView = viewObject.GetComponent<FinishGameView>();
		// Requires a scene object named HintImage that carries a BackgroundHint; without it, Find
		// returns null and the GetComponent call throws.
		_hint = GameObject.Find("HintImage").GetComponent<BackgroundHint>();
		_hint.ChangeSizeHint();
	}

    /// <summary>
    /// Path of the picture at the current game index in the active set, used as the email
    /// attachment.
    /// </summary>
    private string ActiveImageFilePath
    {
        get
        {
            Picture img =  Content.GetActivePictureSet().GetAvailablePicture(GameState.GetIndex());
            return img.TexturePath;
        }
    }

	public override void HandleBackAction()
	{
		base.HandleBackAction();
        tryExit();
	}

	public override void PrepareViewBeforeShow()
	{
		base.PrepareViewBeforeShow();

		UIEventListener.Get(_finishGameView.btnUpdatePuzzle).onClick = ChangeStatePicture;
        UIEventListener.Get(_finishGameView.btnSetAsWallpaper).onClick = OnWallPaperBtnClicked;
        UIEventListener.Get(_finishGameView.btnSendEmail).onClick = OnEmailButtonClick;
        UIEventListener.Get(_finishGameView.btnExit).onClick = OnExitBtnClicked;
	}
	public	override void PrepareViewBeforeHide()
	{
		base.PrepareViewBeforeHide();

		UIEventListener.Get(_finishGameView.btnUpdatePuzzle).onClick = null;
        UIEventListener.Get(_finishGameView.btnSetAsWallpaper).onClick = null;
        UIEventListener.Get(_finishGameView.btnExit).onClick = null;
        UIEventListener.Get(_finishGameView.btnSendEmail).onClick = null;

        // Because of this unsubscription, a purchase that completes after the screen hides no
        // longer triggers LoadMainMenu.
        Purchases.StoreEventHandler.OnItemPurchased -= this.onItemPurchased;
	}

    #region ExitFullScreen

    private void LoadMainMenu()
    {
        Statistics.TrackGameEnd();

        UIManager.ShowLoadingView();

        NavigationController.PopToRootController();
        var progress = Assets.Scripts.Shared.SceneManager.LoadSceneAsync("menu");
        UIManager.StartShowingAsyncOperationProgress(progress);
    }

    private void tryExit()
    {
        bool isPurchased = AdsManager.isNoAdsPurchased;

        // Same alternation as the congratulations screen: starting from false, the first exit
        // offers no-ads and the next shows an interstitial if one is loaded. An unloaded
        // interstitial forces the offer.
        _showNoAdsPopUp = !_showNoAdsPopUp || !AdsManager.IsFullscreenLoaded();

        if (!isPurchased && _showNoAdsPopUp)
        {
            showBuyNoAdsPopUp();
        }
        else if (!isPurchased && !_showNoAdsPopUp)
        {
            AdsManager.ShowInterstitial();
            LoadMainMenu();
        }
        else
            LoadMainMenu();
    }

    private void showBuyNoAdsPopUp()
    {
        NavigationController.PushViewControllerPopUp(new PopUpNoAdsViewController(
            () =>
			{
				// Removing the handler before adding it keeps a single subscription when buy is
				// tapped more than once.
				Purchases.StoreEventHandler.OnItemPurchased -= this.onItemPurchased;
				Purchases.StoreEventHandler.OnItemPurchased += this.onItemPurchased;
				StoreHelper.PurchaseConfirmed("puzzles.feature.noads");
			},
			() =>
			{
				NavigationController.PopViewController();
				// After the offer closes, either the info popup or LoadMainMenu follows.
				showNoAdsInfoPopUp();
			}
        ));
    }

    private void showNoAdsInfoPopUp()
    {
        // Shown only once. The flag is saved right after the push, so later dismissals go directly
        // to the main menu.
        if (!SettingsManager.GetBoolean(SettingsManager.WasShowedCanBuyNoAdsPopUp))
        {
            NavigationController.PushViewControllerPopUp(new PopUpOKViewViewController(
                Constants.BUY_NO_ADS_TITLE,
                Constants.BUY_NO_ADS_MSG,
                () =>
                {
					LoadMainMenu();
                }
            ));

            SettingsManager.SetBoolean(SettingsManager.WasShowedCanBuyNoAdsPopUp, true);
        }
        else
        {
			LoadMainMenu();
        }
    }

    private void onItemPurchased(string itemId)
	{
		// Only the no-ads product ends the screen; other purchases leave the handler subscribed.
		if ("puzzles.feature.noads" == itemId)
		{
			Purchases.StoreEventHandler.OnItemPurchased -= this.onItemPurchased;

			LoadMainMenu();
		}
	}

	private bool isNeedShowBuyNoAdsPopUp()
	{
		return true;
	}

    #endregion

    private void OnExitBtnClicked(GameObject go)
    {
        tryExit();
    }


    private void OnEmailButtonClick(GameObject sender)
    {
        // A false result from SharedEmail opens a popup about a missing email account, and its
        // button only closes the popup.
        if (!EmailSender.SharedEmail("Cool Jigsaw Puzzles", Constants.SHARE_EMAIL_MSG, ActiveImageFilePath))
        {
            string title = Constants.TITLE_WINDOW_NOT_SETUP_EMAIL_ACCOUNT;
            string message = Constants.MESSAGE_WINDOW_NOT_SETUP_EMAIL_ACCOUNT;
            NavigationController.PushViewControllerPopUp(new PopUpOKViewViewController(title, message, () => { NavigationController.PopViewController(); }, Constants.TEXT_BUTTON_CLOSE_POP_UP_IOS, true));

        }
    }

    private void OnStoreClick(GameObject go)
    {
        NavigationController.PushViewController(new StoreCoinsViewController());
    }

    private void OnWallPaperBtnClicked(GameObject go)
    {
        WallPaperHelper.SetImgAsWallPaper(Content.GetActivePictureSet().GetAvailablePicture(GameState.GetIndex()));
    }
    
    private void ChangeStatePicture(GameObject go)
    {
        // Toggles the puzzle field. The hint drops to 0.2 opacity when the field becomes visible
        // and goes to 1 when it is hidden, and ChangeState(true) runs in both cases.
        bool isImageVisible = Puzzle.Instance.containerField.gameObject.activeSelf;
        if(!isImageVisible)
        {
            Puzzle.Instance.containerField.gameObject.SetActive(true);
            _hint.opacity = 0.2f;
        }
        else
        {
            Puzzle.Instance.containerField.gameObject.SetActive(false);
            _hint.opacity = 1f;
        }
			
		_hint.ChangeState(true);
    }
}
