/*
 * Coordinates the puzzle menu: it opens a package either as a playable showcase or as a preview,
 * routes purchase requests through offers, interceptor banners or the store, and passes download
 * and archive events to the package views. A package click goes through PackageWasClicked, which
 * reuses or creates the page and hands it to ShowPage. ShowPage swaps activePage, plays the
 * animations and sets the preview panel's state. HidePage animates the page out. The shared locked
 * and packagesVisible flags are set by ShowPage and HidePage and cleared again by OnPageShown and
 * OnPageHidden, and any page change asked for while they block is dropped or, in PageReopen,
 * waited out.
 */
using DialogBox;
using Ixveria;
using DLC;
using DLC.Purchases;
using Fabric.Crashlytics;
using Soomla.Store;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/**
 * class that allows to manage application state
 * */

[RequireComponent(typeof(PackageSelectorBuilder))]
public class UIManager : MonoBehaviour
{
    // Events
    public static System.Action<string> OnCoverDownloaded = null;
    /// <summary>
    /// Static event raised by BuyBanner with the purchased item id, before the sections table is
    /// refreshed.
    /// </summary>
    public static System.Action<string> OnBannerPurchased;

    // Properties
    public PageBehaviour ActivePage
    {
        get
        {
            return this.activePage;
        }
    }

    /// <summary>
    /// The getter ignores any stored value: it returns 0 when
    /// ScreenSizeHelper.NeedChangeScreenSize() is true and 1 otherwise. The setter keeps nothing,
    /// so the assignments in Awake and StartGame don't change what later reads return.
    /// </summary>
    private int lastUsedMode
    {
        get
        {
            return ScreenSizeHelper.NeedChangeScreenSize() ? 0 : 1;
        }

        set
        {

        }
    }

    /// <summary>
    /// Reads through activePage with no null check, so callers need a page to be active; HidePage
    /// checks activePage before it gets here.
    /// </summary>
    public PreviewPageHelper previewPageHelper
    {
        get
        {
            return this.activePage.previewPageHelper;
        }
    }

    // Flag and accessors to minimize the times methods are called
    private bool packagesVisible = true;
    /// <summary>
    /// True only while no show or hide is running and packages are visible. ShowPage clears
    /// packagesVisible and OnPageHidden restores it. PackageWasClicked returns early while this is
    /// false, and PageReopen waits until it turns true.
    /// </summary>
    public bool PackageCanBeChanged
    {
        get { return !this.locked && this.packagesVisible; }
    }
    /// <summary>
    /// Snapshot of the PackageBehavior children, filled by UpdatePackageStorage;
    /// StartDownloadingArchives and ArchiveProcessed loop over it.
    /// </summary>
    private List<PackageBehavior> packagesStorage = new List<PackageBehavior>();
    // Singleton maintance
    public static UIManager Instance;
    /// <summary>
    /// Kept apart from Instance because Dispose clears only this flag. After Dispose, Available and
    /// TransmitMessage stop reaching the object even though Instance still points at it.
    /// </summary>
    private static bool _isAvailable;
    public static bool Available
    {
        get
        {
            return Instance != null && _isAvailable;
        }
    }

    /// <summary>
    /// Reads the UIWidget cached in Awake, so it can't be used before Awake has run.
    /// </summary>
    public int HeightWidget { get { return _widget.height; } }

    #region Initialization

    /// <summary>
    /// Registers the singleton and loads the interceptor, banner and offer prefabs by Resources
    /// path. A missing prefab makes the "as GameObject" cast give null. The container is looked up
    /// by object name, and ShowInterceptorPanel does nothing when that lookup found nothing.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        this._widget = this.GetComponent<UIWidget>();
        _isAvailable = true;
        _interceptorPrefab = Resources.Load("Prefabs/InterceptContainer") as GameObject;
        _interceptorBannerPrefab = Resources.Load("Prefabs/InterceptBanner") as GameObject;
        _interceptorContainer = GameObject.Find("UI controlls");
        _offerPrefab = Resources.Load("Prefabs/Offer") as GameObject;

        // This passes through the lastUsedMode setter, which discards the value, so only the saved
        // setting exists after this line.
        lastUsedMode = SettingsManager.GetInt(SettingsManager.lastUsedMode);
    }

    /// <summary>
    /// Looks up the tagged preloader, enables music, adds the animation loader and initialises the
    /// background.
    /// </summary>
    void Start()
    {
        initPreloader();

        musicPlayer.enabled = true;
        gameObject.AddComponent<AnimationLoader>();
        BackgroundManager.Init();
    }

    /// <summary>
    /// Clears both static references so static callers see no manager, and ends any running
    /// PageReopen coroutine.
    /// </summary>
    void OnDestroy()
    {
        _isAvailable = false;
        Instance = null;
        StopAllCoroutines();
    }

    /// <summary>
    /// Called by GameManager when the menu starts; makes this instance reachable at once, whatever
    /// order the components wake in.
    /// </summary>
    public void Init()
    {
        // Sets the same two values as Awake, so calling this after Dispose makes static calls
        // reach this instance again.
        Instance = this;
        _isAvailable = true;
    }

    /// <summary>
    /// Called when the menu scene is left; static calls stop reaching the menu and its pending
    /// reopen and invokes are dropped.
    /// </summary>
    public void Dispose()
    {
        _isAvailable = false;
        StopAllCoroutines();
        CancelInvoke();
    }

    #region Loading view

    /// <summary>
    /// Static, so these survive scene loads; the root reference is used to tell when the scene that
    /// held the view is gone.
    /// </summary>
    private static Game.UI.LoadingViewController _loadingViewController;
    private static UIRoot _loadingViewRoot;

    /// <summary>
    /// The loading view lives under the scene's UIRoot, outside the navigation stack. A scene load
    /// destroys it with its root, and the next call makes a new one in the new scene.
    /// </summary>
    private static Game.UI.LoadingViewController loadingView
    {
        get
        {
            // Unity's overloaded equality makes a destroyed UIRoot compare equal to null, which
            // triggers a fresh lookup and a new controller. The controller itself is a plain
            // object that is null only before first use.
            if (_loadingViewController == null || _loadingViewRoot == null)
            {
                _loadingViewRoot = FindObjectOfType(typeof(UIRoot)) as UIRoot;
                _loadingViewController = new Game.UI.LoadingViewController();
            }
            return _loadingViewController;
        }
    }

    public static void ShowLoadingView()
    {
        loadingView.ShowView();
    }

    /// <summary>
    /// Shows the loading view while the downloader has tasks; on timeout the view is hidden.
    /// </summary>
    public static void ShowLoadingWhileMonoDownloading(float timeout = Constants.LOADING_VIEW_TIME_OUT)
    {
        // Kept in a local so the timeout callback hides the same controller that was shown, even
        // if the getter later creates a new one.
        Game.UI.LoadingViewController controller = loadingView;
        controller.ShowLoadingWhileMonoDownloader(timeout, controller.HideView);
    }

    /// <summary>
    /// Hands the operation to the loading view, which shows its progress.
    /// </summary>
    public static void StartShowingAsyncOperationProgress(AsyncOperation operation)
    {
        loadingView.StartShowingAsyncOperationProgress(operation);
    }

    /// <summary>
    /// The update popup stays: its button opens the app's store page.
    /// </summary>
    public static void ShowGameObsoletePopUp()
    {
        // The popup is pushed on the navigation stack with a callback that opens the store page
        // and an OK label; the final false is passed through unchanged.
        Assets.Scripts.Shared.Engine.UI.NavigationController.PushViewControllerPopUp(new Game.UI.PopUpOKViewViewController(
            Constants.UPDATE_APP_TITLE, Constants.UPDATE_APP_MESSAGE, () => { Application.OpenURL(Constants.RATE_US_URL); },
            Constants.UPDATE_APP_BUTTON_OK_LABEL, false));
    }

    #endregion

    /// <summary>
    /// Runs only when focus is regained: if ContentLoader reports its content as expired, it is
    /// fetched again. Losing focus does nothing.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (focus && ContentLoader.IsExpired)
        {
            ContentLoader.Fetch();
        }
    }
    /// <summary>
    /// BroadcastMessage reaches this GameObject and all of its children. The call is silently
    /// skipped while the manager is unavailable.
    /// </summary>
    public static void TransmitMessage(string message, System.Object arg, SendMessageOptions options)
    {
        if (_isAvailable && Instance != null)
        {
            Instance.BroadcastMessage(message, arg, options);
        }
    }

    #endregion

    #region Dialog

    /// <summary>
    /// Keeps at most one purchase box created this way, made with no trading item.
    /// </summary>
    public void CreateDialogBox()
    {
        if (this.dialogBox == null)
        {
            this.dialogBox = GeneratorBehaviour.CreatePurchaseBox(null);
        }
    }

    /// <summary>
    /// Restores the back-button state saved in ReserveState before destroying the box. Destroy
    /// completes at the end of the frame, after which the field compares equal to null and
    /// CreateDialogBox can make a new box.
    /// </summary>
    public void DestroyDialogBox()
    {
        if (this.dialogBox != null)
        {
            BackButtonHelper.CurrentState = BackButtonHelper.ReserveState;
            Destroy(this.dialogBox.gameObject);
        }
    }

    #endregion

    /// <summary>
    /// Shows the loading screen only when the given package code is the one on the active page;
    /// otherwise it does nothing.
    /// </summary>
    public static void NeedShowLoadingScreenImeediatly(string code)
    {
        if (Instance != null && Instance.activePage != null && Instance.activePage.code.Equals(code))
        {
            LoadingScreen.Instance.ShowLoadingScreen();
        }
    }

    /// <summary>
    /// Without options, BroadcastMessage uses Unity's default, which expects a receiver to exist.
    /// </summary>
    public static void TransmitMessage(string message, System.Object arg)
    {
        if (_isAvailable && Instance != null)
        {
            Instance.BroadcastMessage(message, arg);
        }
    }

    /// <summary>
    /// Starts the game.
    /// </summary>
    /// <param name="needStartNewGame">Determines if new game is required</param>
    public void StartGame(bool needStartNewGame)
    {
        // The flag is set before the purchase check, so it stays set even when the game doesn't
        // start.
        GameState.isStartedNewGame = needStartNewGame;
        bool isMyImagesPackageActive = this.activePage.GetComponent<ShowcasePageBehaviour>().isMyImagesPackageActive;
        // Only the My Images showcase is gated: GalleryPurchasedInfo is asked with the current
        // index plus one (index 3 is checked as 4). A refusal routes to the purchase flow instead
        // of starting.
        if (isMyImagesPackageActive && !GalleryPurchasedInfo.isNewGameAllowed(GameState.GetIndex() + 1))
        {
            PurchaseRequired();
        }
        else
        {
            // Persists GameState.Mode as the last used mode; the property keeps nothing, so only
            // the setting changes.
            lastUsedMode = GameState.Mode;
            SettingsManager.SetInt(SettingsManager.lastUsedMode, lastUsedMode);

            // The chosen picture becomes Content.LastUsed; setGameIndex later scrolls back to it,
            // and ResetLastUsedPicteSet clears it.
            Picture pic = Content.GetActivePictureSet().GetAvailablePicture(GameState.GetIndex());
            Content.LastUsed = pic;

            // Saved progress is wiped before the preloader appears, so a new game never resumes
            // old state.
            if (needStartNewGame)
            {
                SaveGameManager.Reset();
            }
            preloader.ShowPreloader();
            FlurryLogger.LogPackageEventInFlurry(null, FlurryLogger.PackageEvent.START_PUZZLE);
        }
    }

    /// <summary>
    /// Method Allows change accessors which help to minimize the times of method calls(movement). 
    /// </summary>
    public void OnPageShown()
    {
        // Releases the lock that ShowPage set and hides any loading screen left from a reopen or a
        // video request.
        this.locked = false;
        LoadingScreen.Instance.HideLoadingScreen();
    }

    public void OnPageHidden()
    {
        // Releases the lock taken by HidePage and marks packages visible again. Only preview pages
        // are destroyed here, with unused assets unloaded; showcase pages stay in place.
        this.locked = false;
        this.packagesVisible = true;
        if (this.ActivePage.GetType() == typeof(PreviewPageBehaviour))
        {
            Destroy(this.ActivePage.gameObject);
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Each regular set that the store reports with a positive balance gets its status refreshed
    /// and is announced to package views. One set's failure is logged and skipped, and the outer
    /// catch swallows anything else, so this never throws.
    /// </summary>
    public void UpdateMenu()
    {
        try
        {
            foreach (PictureSet set in Content.Regular.Values)
            {
                try
                {
                    if (Soomla.Store.StoreInventory.GetItemBalance(set.ProductID) > 0)
                    {
                        Debug.Log("Restore purchases button updates menu: " + set.ProductID + " TD " + set.TradingItem);
                        set.UpdateStatus();
                        PackageStatusChanged(set);
                    }
                }
                catch (Exception ex)
                {
                    Debug.Log("Error restoring : TD= " + set.TradingItem + " ProductID= " + set.ProductID + " " + ex);
                    continue;
                }
            }
        }
        catch (Exception)
        {
        }
    }

    public void PackageStatusChanged(PictureSet set)
    {
        // The static delegate is null when no package view subscribes, so the check avoids a null
        // invocation.
        if (PackageBehavior._UpdatePackageStatus != null)
        {
            PackageBehavior._UpdatePackageStatus(set);
        }
    }

    public void ShowPage(PageBehaviour page, bool needShowPage = true)
    {

        // A call made while a show or hide is running is dropped, not queued.
        if (this.locked)
        {
            return;
        }
        this.locked = true;
        this.packagesVisible = false;
        // Opening a different package destroys the old page at once and unloads its assets, and
        // arms needMoveToEnd for the next showcase. Re-showing the same code keeps the existing
        // page object.
        if (this.activePage != null)
        {
            if (this.activePage.code != page.code)
            {
                needMoveToEnd = true;
                DestroyImmediate(this.activePage.gameObject);
                Resources.UnloadUnusedAssets();
            }
        }
        this.activePage = page;
        GameState.PictureSetAlias = page.code;

        // Regular showcases call the page's ShowPage only when needShowPage is true. My Images
        // with pictures always shows the page; with none, it plays the empty-gallery animation and
        // opens the gallery panel 0.3 seconds later. Both paths restore the scroll index and build
        // the preview page.
        if (this.ActivePage.GetType() == typeof(ShowcasePageBehaviour))
        {
            bool isMyImagesPackageActive = this.activePage.GetComponent<ShowcasePageBehaviour>().isMyImagesPackageActive;
            if (!isMyImagesPackageActive)
            {
                if (needShowPage)
                {
                    this.activePage.GetComponent<ShowcasePageBehaviour>().ShowPage();
                    this._setActiveAddFavoriteButton(page, false);

                }
                setGameIndex();
            }
            else
            {
                if (Content.MyImages.Size > 0)
                {
                    this.activePage.GetComponent<ShowcasePageBehaviour>().ShowPage();

                }
                else
                {
                    this.GetComponent<Animation>().Play("ShowcaseShowMyImages");

                    this._setActiveAddFavoriteButton(page, false);

                    // Invoke finds the method by its name string, so renaming showMyGalleryPanel
                    // silently breaks this. Dispose's CancelInvoke drops the pending call.
                    Invoke("showMyGalleryPanel", 0.3f);
                }
                PlayMyImagesAnimation("ShowGalleryButtons");

                setGameIndex();
            }
            PreviewButton.changeButtonSprites(false);
            activePage.createPreviewPage(isMyImagesPackageActive);
            activePage.previewPageHelper.changePreviewPageAlpha();
        }

        // Later checks override earlier ones. Example: a downloadable, paid, purchasable set with
        // free pictures gives TRY with the button enabled. With no free pictures it gives PURCHASE
        // with the button disabled. SuppressStatusPaid, or a today's-picture set that isn't on
        // autoload, forces DOWNLOAD, and the button is enabled only for NOT_DOWNLOADED or
        // NOT_UNPACKED. A null set leaves DOWNLOAD with the button disabled.
        if (this.ActivePage.GetType() == typeof(PreviewPageBehaviour))
        {
            this.GetComponent<Animation>().Play("PreviewShow");
            PictureSet set = this.GetActivePageSet();
            bool isDownloadButtonInteractable = false;
            PreviewOptionsPanelBehaviour.PreviewOptionsPanelState previewPanelState = PreviewOptionsPanelBehaviour.PreviewOptionsPanelState.DOWNLOAD;
            if (set != null)
            {
                // True when the set is flagged as image of the day and its Autoload is off.
                bool autoDownloadedTodayImageOFTheDay = set.IsImageOfTheDay && !set.Autoload;
                if (set.CouldBeDownloaded)
                {
                    isDownloadButtonInteractable = true;
                    if (set.IsPaid && set.CouldBePurchased)
                    {
                        previewPanelState = PreviewOptionsPanelBehaviour.PreviewOptionsPanelState.TRY;
                    }
                }
                if (set.CouldBePurchased && !set.HasFreePictures)
                {
                    previewPanelState = PreviewOptionsPanelBehaviour.PreviewOptionsPanelState.PURCHASE;
                    isDownloadButtonInteractable = false;
                }
                if (set.CouldBePurchased && set.SuppressStatusPaid)
                {
                    isDownloadButtonInteractable = set.Status == PictureSetStatus.NOT_DOWNLOADED ||
                        set.Status == PictureSetStatus.NOT_UNPACKED;
                    previewPanelState = PreviewOptionsPanelBehaviour.PreviewOptionsPanelState.DOWNLOAD;
                }
                if (autoDownloadedTodayImageOFTheDay && set.CouldBeDownloaded)
                {
                    isDownloadButtonInteractable = set.Status == PictureSetStatus.NOT_DOWNLOADED ||
                        set.Status == PictureSetStatus.NOT_UNPACKED;
                    previewPanelState = PreviewOptionsPanelBehaviour.PreviewOptionsPanelState.DOWNLOAD;
                }
            }
            SetPreviewPageState(previewPanelState, isDownloadButtonInteractable);
        }
    }

    /// <summary>
    /// Target of the delayed Invoke in ShowPage.
    /// </summary>
    private void showMyGalleryPanel()
    {
        MyImagesGallery.Instance.ShowGalleryPanel();
    }

    /// <summary>
    /// Only a fully transparent page is made opaque; any partial alpha is left as it is. The page
    /// needs an AnimatedAlpha component.
    /// </summary>
    private void ChangeActivePageAlpha(bool needShowPage)
    {
        if (this.activePage != null)
        {
            AnimatedAlpha activePageAnimatedAlpha = activePage.GetComponent<AnimatedAlpha>();

            if (activePageAnimatedAlpha.alpha == 0f && needShowPage)
            {
                activePageAnimatedAlpha.alpha = 1f;
            }
        }
    }

    /// <summary>
    /// Plays the showcase entry animation and makes sure the page isn't left invisible; false does
    /// nothing.
    /// </summary>
    public void PlayShowCaceAnimation(bool needPlayShowCaseAnimation)
    {
        if (needPlayShowCaseAnimation)
        {
            this.GetComponent<Animation>().Play("ShowcaseShow");
            ChangeActivePageAlpha(true);
        }
    }

    private void CreateVideoFailedDialogBox()
    {
        GeneratorBehaviour.CreateInfoDialogBox(
            "Sorry, no video ad available for your country at this moment. Try again later.");
    }

    #region Preview Button Methods
    /// <summary>
    /// Sets state of preview panel
    /// </summary>
    /// <param name="previewPanelState">preview element state</param>
    /// <param name="isDownloadButtonInteractable">state of download button</param>
    public void SetPreviewPageState(PreviewOptionsPanelBehaviour.PreviewOptionsPanelState previewPanelState, bool isDownloadButtonInteractable)
    {
        // Takes the first options panel found among the children and skips it if there is none.
        // The download button is reached through a static delegate that is null when nobody
        // subscribes.
        PreviewOptionsPanelBehaviour PreviewOptionsPage = this.GetComponentInChildren<PreviewOptionsPanelBehaviour>();
        if (PreviewOptionsPage != null)
        {
            PreviewOptionsPage.SetPreviewOptionsPanelState(previewPanelState);
        }
        if (DownloadButtonBehaviour._SetDownloadButtonState != null)
        {
            DownloadButtonBehaviour._SetDownloadButtonState(isDownloadButtonInteractable);
        }
    }
    /// <summary>
    /// Sets screen index
    /// </summary>
    private void setGameIndex()
    {
        // If the last played picture belongs to this package, the scroller jumps to its position
        // among available pictures plus one, because screens count from 1 (index 2 goes to screen
        // 3). Otherwise the index is taken from the current screen minus one. The cast assumes a
        // showcase page, which is the only case ShowPage calls this for.
        Picture lastUsedPicture = Content.LastUsed;
        if (lastUsedPicture != null && activePage.code == lastUsedPicture.PictureSetAlias)
        {
            PictureSet set = Content.GetPictureSet(Content.LastUsed.PictureSetAlias);
            int index = set.GetPictureIndexInAvailables(lastUsedPicture.IndexInPictureSet);
            this.gameObject.GetComponentInChildren<ScrollHorizontalSnap>().JumpToScreen(index + 1, false);
            GameState.SetIndex(index);
        }
        else
        {
            GameState.SetIndex((this.activePage as ShowcasePageBehaviour).scrollSnap.CurrentScreen - 1);
        }
    }

    /// <summary>
    /// Allows to play animation according to state of preview page.
    /// </summary>
    /// <param name="animName">Name of animation</param>
    public void PlayMyImagesAnimation(string animName)
    {
        // Layer 1 with weight 0.2 blends the clip over the default layer without stopping what is
        // already playing. The Animation indexer gives null for an unknown clip name.
        AnimationState state = GetComponent<Animation>()[animName];
        state.layer = 1;
        state.enabled = true;
        state.weight = 0.2F;
    }
    #endregion
    public void HidePage()
    {
        // Ignored while locked or with no page. The lock set here is released by OnPageHidden.
        if (!this.locked && this.activePage != null)
        {
            this.locked = true;
            if (this.ActivePage.GetType() == typeof(ShowcasePageBehaviour))
            {
                bool isMyImagesPackageActive = this.activePage.GetComponent<ShowcasePageBehaviour>().isMyImagesPackageActive;
                bool needShowPreviewPage = false;
                // The preview helper may be missing; then the "without buttons" hide variant is
                // chosen.
                if (previewPageHelper != null)
                {
                    needShowPreviewPage = this.previewPageHelper.needShowPreviewPage;
                }
                if (!isMyImagesPackageActive)
                {
                    this.GetComponent<Animation>().Play(needShowPreviewPage ? "ShowcaseHide" : "ShowcaseHideWithoutButtons");
                    this._setActiveAddFavoriteButton(this.activePage, true);

                }
                else
                {
                    if (MyImagesGallery.Instance.isGalleryPanelShown)
                    {
                        MyImagesGallery.Instance.CloseGalleryPanel();
                    }
                    if (Content.MyImages.Size > 0)
                    {
                        this.GetComponent<Animation>().Play(needShowPreviewPage ? "ShowcaseHide" : "ShowcaseHideWithoutButtons");

                    }
                    else
                    {
                        this.GetComponent<Animation>().Play("ShowcaseHideMyImages");

                        this._setActiveAddFavoriteButton(this.activePage, true);
                    }
                    // The gallery buttons are animated out only if their parent widget is
                    // currently visible.
                    if (this.GetComponentInChildren<MyImagesGallery>().transform.parent.GetComponent<UIWidget>().alpha > 0)
                    {
                        PlayMyImagesAnimation("HideGalleryButtons");
                    }
                }
            }
            else
            {
                this.GetComponent<Animation>().Play("PreviewHide");
            }
        }
        // The back button is switched to EXIT on every call, even when the hide itself was
        // skipped.
        BackButtonHelper.SetCurrentState(BackButtonHelper.BACK_BUTTON_STATE.EXIT);
    }

    public void OnScrollerPositionChanged(int scrollPos)
    {
        // The mode comes from the screen-size rule in lastUsedMode, not from the saved setting.
        // Scroll positions count from 1, so position 1 maps to picture index 0.
        int mode = this.lastUsedMode;
        int index = scrollPos - 1;

        PictureSet set = Content.GetActivePictureSet();
        if (set != null)
        {
            Picture pic = set.GetAvailablePicture(index);

            if (pic != null)
            {
                GameState.SetIndex(index);
                GameState.PicturePackageAlias = pic.PictureSetAlias;
                GameState.Mode = mode;
                PuzzleDifficultySlider.Instance.ChangeDifficulty(mode);
                OnModeChanged();
            }
            else
            {
                // A position with no available picture, or no active set, is reported to
                // Crashlytics with a stack trace instead of changing state.
                Crashlytics.RecordCustomException("OnScrollerPositionChanged " + scrollPos + " lastUsedMode " + lastUsedMode + " set " + set, "img " + pic, new System.Diagnostics.StackTrace());
            }
        }
        else
        {
            Crashlytics.RecordCustomException("OnScrollerPositionChanged " + scrollPos + " lastUsedMode " + lastUsedMode, "set " + set, new System.Diagnostics.StackTrace());
        }

    }
	

    public void OnModeChanged()
    {
        // The picture's own set is looked up again because it can differ from the active one. A
        // picture counts as available when it is free, or when its set is paid and can no longer
        // be purchased; otherwise the game buttons show LOCKED. A missing set or picture throws
        // here.
        PictureSet set = Content.GetActivePictureSet();
        Picture currentPicture = set.GetAvailablePicture(GameState.GetIndex());
        set = Content.GetPictureSet(currentPicture.PictureSet.Alias);
        bool isPictureAvailable = currentPicture.IsFree || (set.IsPaid && !set.CouldBePurchased);
        if (isPictureAvailable == false)
        {
            gameButtonsHelper.UpdateGameButtonsStatus(PictureStatusState.LOCKED);
        }
        else
        {
            PictureStatusState status = currentPicture.GetStatus(GameState.Mode);
            bool rotationState = currentPicture.GetRotationState(GameState.Mode);
            gameButtonsHelper.UpdateGameButtonsStatus(status);
            gameButtonsHelper.RotationSlider.SetValue(rotationState);
        }
    }

    private void initPreloader()
    {
        // The tagged preloader is needed by StartGame; the log line records what the lookup found.
        this.preloader = GameObject.FindGameObjectWithTag("Preloader").GetComponent<PreloaderBehavior>();
        Debug.Log("PRELOADER STATUS =" + this.preloader);
    }


    

    private PictureSet GetActivePageSet()
    {
        // The active page's code doubles as the picture set alias.
        if (this.activePage != null)
        {
            return Content.GetPictureSet(this.activePage.code);
        }
        return null;
    }

    public void DownloadRequired()
    {
        // Uses the active page's code as the alias; does nothing with no page.
        if (this.activePage != null)
        {
            this.DownloadRequired(this.activePage.code);
        }
    }

    public void DownloadRequired(string alias)
    {
        // Icon animation and button disabling happen only when the alias is the active page's. The
        // archive is requested for any non-empty alias, visible or not.
        if (!String.IsNullOrEmpty(alias))
        {
            if (this.activePage != null && alias == this.activePage.code)
            {
                DownloadIconBehaviour downloadIcon = this.GetComponentInChildren<DownloadIconBehaviour>();
                if (downloadIcon != null)
                {
                    downloadIcon.LaunchDownloadIconAnimation();
                }
                if (DownloadButtonBehaviour._SetDownloadButtonState != null)
                {
                    DownloadButtonBehaviour._SetDownloadButtonState(false);
                }
            }

            ContentLoader.RequestArchive(alias);
        }
    }



    public void PurchaseRequired()
    {
        if (this.activePage != null)
        {
            Debug.Log("Purchase required: " + this.activePage.code);
            // The purchase button is disabled first; later steps in the purchase flow re-enable
            // it.
            this.SetPurchaseButtonState(false);
            PictureSet set = Content.GetPictureSet(this.activePage.code);
            Picture currentPicture = set.GetAvailablePicture(GameState.GetIndex());
            // For the "Started" and "Completed" codes the trading item is taken from the current
            // picture's own set. Other sets use their own item, and "MyImages" without one falls
            // back to the My Images store item.
            if (set != null && !set.Alias.Equals("Started") && !set.Alias.Equals("Completed"))
            {
                if (set != null && set.TradingItem != null)
                {
                    PurchaseRequired(set.TradingItem);
                }
                else if (set.Alias.Equals("MyImages"))
                {
                    PurchaseRequired(Content.GetTradingItemByItemID(GoodOldPuzzlesStore.SET_MYIMAGES.ItemId));
                }
            }
            else if (currentPicture != null && currentPicture.PictureSet.TradingItem != null)
            {
                PurchaseRequired(currentPicture.PictureSet.TradingItem);
            }
        }
    }

    private void SetPurchaseButtonState(bool isEnabled)
    {
        if (PurchaseButtonBehaviour._SetPurchaseButtonState != null)
        {
            PurchaseButtonBehaviour._SetPurchaseButtonState(isEnabled);
        }
    }

    /// <summary>
    /// Precedence: store offers first, then interceptor banners, and only when both are empty a
    /// direct purchase. Only the first non-empty source is used.
    /// </summary>
    public void PurchaseRequired(TradingItem tradingItem)
    {
        Debug.Log("PurchaseRequired " + tradingItem.ItemID);
        List<StoreOffer> offers = Content.GetOffersFor(tradingItem.ItemID);
        if (offers.Count > 0)
        {
            ShowInterceptorPanel(offers);
            return;
        }
        List<StoreBanner> interceptors = DLC.Content.GetInterceptorsFor(tradingItem.ItemID);
        if (interceptors.Count > 0)
        {
            ShowInterceptorPanel(tradingItem, interceptors);
            return;
        }

        PurchaseRequestConfirmed(tradingItem);
    }

    public void PurchaseRequestConfirmed(TradingItem tradingItem)
    {
        Debug.Log("PurchaseRequired " + tradingItem.ItemID);
        // The interceptor is closed without re-enabling the purchase button, since the purchase
        // continues.
        HideInterceptorsPanel();

        var productID = tradingItem.ProductID;
        PurchasableVirtualItem item = StoreInfo.GetPurchasableItemWithProductId(productID);
        Debug.Log("Soomla.Store.PurchasableVirtualItem " + item);
        // Market items open a purchase dialog. Virtual-currency items that can't be afforded open
        // the currency view and re-enable the button. Affordable ones go straight to
        // PurchaseConfirmed.
        if ((item.PurchaseType as PurchaseWithMarket) != null)
        {
            DialogBox.GeneratorBehaviour.CreatePurchaseBox(tradingItem);

        }
        else if (!item.CanAfford())
        {
            NGUITools.AddChild(PackageSelectorBuilder.sharedInstance.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.CURRENCY_VIEW));
            this.SetPurchaseButtonState(true);
        }
        else
        {
            this.PurchaseConfirmed(productID);
        }
    }

    public static void PlayOfferVideo()
    {
        // The loading screen stays up until isUserCompleteSeeVideo reports the result.
        LoadingScreen.Instance.ShowLoadingScreen();
        if ((VideoRewardedUpdater.Instance != null))
            VideoRewardedUpdater.Instance.changeVideo();
    }

    public static void isUserCompleteSeeVideo(bool isCompleted)
    {
        Debug.Log("IS USER COMPLETED  SEE VIDEO = " + isCompleted);
        bool isVideoRewarded = false;
        if ((Instance != null) && Instance.ConfirmedOffer != null)
        {
            // A reward is given only while the active page is the offer's set or the "Started" or
            // "Completed" list. It marks the current picture as strictly free, saves content, and
            // rebuilds with needMoveToEnd cleared so the view doesn't jump to today's picture.
            if (Instance.activePage.code.Equals(Instance.ConfirmedOffer.PictureSet.Alias) ||
                Instance.activePage.code.Equals("Started") ||
                Instance.activePage.code.Equals("Completed"))
            {
                if (isCompleted)
                {
                    PictureSet pictureSet = Content.GetActivePictureSet();
                    Picture pic = pictureSet.GetAvailablePicture(GameState.GetIndex());
                    pic.IsStrictlyFree = true;
                    ContentLoader.Save();
                    Instance.needMoveToEnd = false;
                    Instance.RebuildPackage(true);
                    isVideoRewarded = true;
                }
            }
        }
        // Any path without a reward, including a missing offer, hides the loading screen and shows
        // the no-video dialog while the manager exists. ConfirmedOffer is then cleared in every case.
        if (!isVideoRewarded)
        {
            LoadingScreen.Instance.HideLoadingScreen();
            if (Instance != null)
                Instance.CreateVideoFailedDialogBox();
        }
        if (Instance != null)
            Instance.ConfirmedOffer = null;
    }

    public void ShowInterceptorPanel(TradingItem tradingItem, List<StoreBanner> interceptors)
    {
        // The panel starts transparent, and its widget is passed to AddBanners; the given item
        // becomes the interceptor's default purchase.
        if (this._interceptorContainer != null)
        {
            this._activeInterceptor = NGUITools.AddChild(this._interceptorContainer, this._interceptorPrefab);
            UIWidget interceptorWidget = this._activeInterceptor.GetComponent<UIWidget>();
            interceptorWidget.alpha = 0f;
            InterceptorBehaviour interceptorBehaviour = this._activeInterceptor.GetComponent<InterceptorBehaviour>();
            interceptorBehaviour.DefaultItem = tradingItem;
            interceptorBehaviour.AddBanners(interceptors, this._interceptorBannerPrefab, interceptorWidget);
        }
    }

    public void ShowInterceptorPanel(List<StoreOffer> offers)
    {
        // Offers have no default item, so the default button is removed before the offers are
        // added.
        if (this._interceptorContainer != null)
        {
            this._activeInterceptor = NGUITools.AddChild(this._interceptorContainer, this._interceptorPrefab);
            UIWidget interceptorWidget = this._activeInterceptor.GetComponent<UIWidget>();
            interceptorWidget.alpha = 0f;
            InterceptorBehaviour interceptorBehaviour = this._activeInterceptor.GetComponent<InterceptorBehaviour>();
            interceptorBehaviour.RemoveDefaultButton();
            interceptorBehaviour.AddOffers(offers, this._offerPrefab, interceptorWidget);
        }
    }

    public void CloseInterceptorsPanel()
    {
        // Unlike HideInterceptorsPanel alone, closing also re-enables the purchase button and
        // restores the saved back-button state.
        this.HideInterceptorsPanel();
        this.SetPurchaseButtonState(true);
        BackButtonHelper.CurrentState = BackButtonHelper.ReserveState;
    }

    public void HideInterceptorsPanel()
    {
        // Drops the reference after destroying so a later call doesn't reach the old panel.
        NGUITools.Destroy(this._activeInterceptor);
        this._activeInterceptor = null;
    }

    public static void HidePurchaseDialog(string productID)
    {
        // Static entry that does nothing unless the manager is Available.
        if (Available)
        {
            Instance._hidePurchaseDialog(productID);
        }
    }

    private void _hidePurchaseDialog(string productID)
    {
        // The dialog is hidden only when the product's set is the one on the active page.
        PictureSet set = Content.GetPictureSetByProductID(productID);
        if (this.activePage != null && set != null && this.activePage.code == set.Alias)
        {
            if (DialogBoxBehaviour._HideDialog != null)
            {
                DialogBoxBehaviour._HideDialog();
            }
        }
    }

    public void PurchaseCancelled()
    {
        // Hides any open dialog and always re-enables the purchase button.
        if (DialogBoxBehaviour._HideDialog != null)
        {
            DialogBoxBehaviour._HideDialog();
        }
        this.SetPurchaseButtonState(true);
    }

    public void PurchaseCancelled(string productID)
    {
        Debug.Log("PurchaseCancelled PRODUCT ID =" + productID);
        PictureSet set = Content.GetPictureSetByProductID(productID);
        // Acts only when the product belongs to the active page, simulating the dialog's No
        // button.
        if (this.activePage != null && set != null && this.activePage.code == set.Alias)
        {
            if (DialogBoxBehaviour._NoButtonClicked != null)
            {
                DialogBoxBehaviour._NoButtonClicked();
            }
        }
    }

    public void PurchaseConfirmed(string productID)
    {
        Debug.Log("PurchaseConfirmed " + productID);
        var purchaseItem = StoreInfo.GetPurchasableItemWithProductId(productID);
        // Market items start a store purchase. Virtual items buy when affordable and otherwise
        // open the currency view. In every case the dialog is then hidden and the purchase button
        // re-enabled.
        if (purchaseItem.PurchaseType as PurchaseWithMarket != null)
        {
            this.PurchaseItem(productID);
        }
        else if (purchaseItem.PurchaseType as PurchaseWithVirtualItem != null)
        {
            if (purchaseItem.CanAfford())
            {
                this.SetPurchaseButtonState(true);
                this.PurchaseItem(productID);
            }
            else
            {
                NGUITools.AddChild(PackageSelectorBuilder.sharedInstance.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.CURRENCY_VIEW));
            }
        }

        if (DialogBoxBehaviour._HideDialog != null)
        {
            DialogBoxBehaviour._HideDialog();
        }
        this.SetPurchaseButtonState(true);
    }

    private void PurchaseItem(string productID)
    {
        Debug.Log("PurchaseItem " + productID);
        // Hands the product id to the purchase event handler, which starts the store purchase.
        DLC.Purchases.StoreEventHandler.StartPurchase(productID);
    }

    public void RebuildPackage(bool needRebuild = false)
    {
        // Unity's bool conversion treats a destroyed page as missing too.
        if (!activePage)
        {
            return;
        }

        // && binds tighter than ||: a non-showcase page always reopens, and a showcase reopens
        // only when a rebuild is asked for while packages can't change. Example: showcase,
        // needRebuild true, PackageCanBeChanged true, which takes the else branch and only
        // refreshes the buttons.
        if (this.ActivePage.GetType() != typeof(ShowcasePageBehaviour) ||
            needRebuild && !this.PackageCanBeChanged)
        {

            LoadingScreen.Instance.ShowLoadingScreen();
            HidePage();
            // HidePage has just set the lock; clearing it lets PackageWasClicked run later.
            // PageReopen still waits for OnPageHidden to restore packagesVisible.
            this.locked = false;
            StartCoroutine(PageReopen(this.activePage.code, needRebuild));
        }
        else
        {
            OnModeChanged();
        }
    }

    private void DestroyActivePage()
    {
        if (this.activePage != null)
        {
            // Destroys at once, with asset destruction allowed, so the page is gone before
            // PackageWasClicked builds a new one.
            DestroyImmediate(this.activePage.gameObject, true);
        }
    }

    private IEnumerator PageReopen(string code, bool needRebuild)
    {
        // Polls once per fixed update until the hide has finished.
        while (!this.PackageCanBeChanged)
        {
            yield return new WaitForFixedUpdate();
        }
        try
        {
            int screen = 0;
            if (needRebuild)
            {
                // The scroll position is read from the page's first child before that page is
                // destroyed, so the new page can be moved back to the same screen.
                screen = this.activePage.gameObject.transform.GetChild(0).GetComponent<ScrollHorizontalSnap>().CurrentScreen;
                DestroyActivePage();
            }
            PackageWasClicked(code, false, needRebuild, screen);
            needMoveToEnd = true;
        }
        catch (Exception e)
        {
            // A failed reopen still ends the loading and resets the flag, and says why.
            Debug.Log("PageReopen " + code + " failed: " + e);
            LoadingScreen.Instance.HideLoadingScreen();
            needMoveToEnd = true;
        }
    }

    /// <summary>
    /// When true, the next showcase opening may jump to today's picture. It is cleared after use,
    /// re-armed by ShowPage on a package change and by PageReopen, and cleared by a video reward.
    /// </summary>
    private bool needMoveToEnd = true;
    public void PackageWasClicked(string code, bool initiatedByUser, bool needJumpToScreen = false, int ScreenPosition = 0)
    {
        // Clicks made while a page is showing or hiding are ignored.
        if (!PackageCanBeChanged)
        {
            return;
        }
        PageBehaviour page = PackageSelectorBuilder.sharedInstance.getPageByCode(code);
        // Non-regular sets and AVAILABLE sets open as a playable showcase; everything else opens
        // as a preview. Pages are reused by code from the builder and created only when missing; a
        // new preview also requests all of its covers.
        if (!Content.IsSetRegular(code) || Content.HasSetStatus(code, PictureSetStatus.AVAILABLE))
        {
            //show real showcase
            if ((page == null))
            {
                page = PackageSelectorBuilder.sharedInstance.CreatePage<ShowcasePageBehaviour>(code).GetComponent<PageBehaviour>();
                Game.UI.ThumbnailsBuilder.PreviewBuilded();
            }
            bool isNeedScrollAnimation = true;
            if (needMoveToEnd)
            {
                // A jump to today's picture returns false, which is passed to ShowPage as
                // needShowPage.
                isNeedScrollAnimation = MovePackageToEnd(code, page.gameObject);
            }
            needMoveToEnd = false;
            UIManager.Instance.ShowPage(page, isNeedScrollAnimation);
            // Runs after ShowPage, which has already used Content.LastUsed in setGameIndex.
            ResetLastUsedPicteSet(code);
        }
        else
        {
            //show preview
            if (page == null)
            {
                page = PackageSelectorBuilder.sharedInstance.CreatePage<PreviewPageBehaviour>(code).GetComponent<PageBehaviour>();
                ContentLoader.RequestAllCovers(Content.GetPictureSet(code));
                Game.UI.ThumbnailsBuilder.PreviewBuilded();
            }
            UIManager.Instance.ShowPage(page);
        }
        FlurryLogger.currentAlias = code;
        FlurryLogger.LogCurrentPackageInFlurry(initiatedByUser);
        BackButtonHelper.SetCurrentState(BackButtonHelper.BACK_BUTTON_STATE.EXIT_FROM_PACKAGE);
        PackageCodeKeeper.LastPackageCode = code;
        // The jump happens after ShowPage so it lands on the newly shown page's scroller.
        if (needJumpToScreen)
        {
            ScrollHorizontalSnap scroller = this.GetComponentInChildren<ScrollHorizontalSnap>();
            if (scroller != null)
            {
                scroller.ChangeCurrentScreen(ScreenPosition);
            }
        }
    }

    private bool MovePackageToEnd(string code, GameObject page)
    {
        // "Started" and "Completed" are never moved and always return true. For other sets, if a
        // picture is active today and the set isn't the last used one, the scroller jumps to its
        // file index plus one (index 4 goes to screen 5) and false is returned. Any exception
        // falls through to true.
        if (!"Started".Equals(code) && !"Completed".Equals(code))
        {
            try
            {
                PictureSet set = Content.GetPictureSet(code);
                List<Picture> pictures = set.Pictures.ToList();
                Picture pictureActiveDay = pictures.Find((Picture picture) =>
                {
                    return picture.IsActiveTodayForImageOFTheDay;
                });
                if (pictureActiveDay != null)
                {
                    if (Content.LastUsed == null || (Content.LastUsed != null && !set.Alias.Equals(Content.LastUsed.PictureSetAlias)))
                    {
                        ScrollHorizontalSnap scroller = page.GetComponentInChildren<ScrollHorizontalSnap>();
                        scroller.JumpToScreen(pictureActiveDay.ImageFileIndex + 1, true);
                        return false;
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        return true;
    }

    private void ResetLastUsedPicteSet(string code)
    {
        // Clears LastUsed only when it belongs to this package, so the next opening isn't pulled
        // back to that picture.
        PictureSet set = Content.GetPictureSet(code);
        if (Content.LastUsed != null && set.Alias.Equals(Content.LastUsed.PictureSetAlias))
        {
            Content.LastUsed = null;
        }
    }

    public void UpdatePackageStorage()
    {
        // Rebuilt from the children present at call time; package views created later aren't
        // reached until this runs again.
        packagesStorage.Clear();
        PackageBehavior[] packages = GetComponentsInChildren<PackageBehavior>();
        foreach (PackageBehavior package in packages)
        {
            packagesStorage.Add(package);
        }
    }

    public static void OnPackageCoverReady(string CoverPath)
    {
        // Raised only while an instance exists and someone subscribes.
        if (Instance != null && OnCoverDownloaded != null)
        {
            OnCoverDownloaded(CoverPath);
        }
    }

    public static void StartDownloadingArchives(string alias)
    {
        if (Instance != null)
        {
            // Every cached package view receives the alias; each one decides whether it applies.
            foreach (PackageBehavior package in Instance.packagesStorage)
            {
                package.StartArchiveDownload(alias);
            }
        }
    }

    public void ArchiveProcessed(ContentLoaderEvent loaderEvent)
    {
        // Every cached package view gets the event. The active page is then rebuilt only when the
        // event's alias is its own.
        foreach (PackageBehavior package in this.packagesStorage)
        {
            package.ArchiveProcessed(loaderEvent);
        }
        if (this.activePage != null && loaderEvent.Alias == activePage.code)
        {
            RebuildPackage(false);
        }
    }

    public static void PrepareGrid(UIGrid grid, int fieldSize, Vector2 childSize, bool isNeedCheckAspect = false)
    {
        const float aspectThreshold = 1.6f;
        int perLine;
        Vector2 spacing;
        // Horizontal spacing is 32 unless the aspect check is requested and the aspect is at most
        // 1.6, which gives 20. Items per line are fixed at 3 when the screen size needs changing.
        // Otherwise floor((fieldSize + spacing) / (childWidth + spacing)): fieldSize 1000, child
        // 200 and spacing 32 give floor(1032/232) = 4.
        if (!isNeedCheckAspect || CameraHelper.getAspect() > aspectThreshold)
        {
            spacing = new Vector2(32, 30);
        }
        else
        {
            spacing = new Vector2(20, 30);
        }
        if (ScreenSizeHelper.NeedChangeScreenSize())
        {
            perLine = 3;
        }
        else
        {
            perLine = (int)Mathf.Floor((fieldSize + spacing.x) / (childSize.x + spacing.x));
        }
        // The cell size includes spacing, so the spacing is added to the right and below each
        // child.
        grid.cellWidth = childSize.x + spacing.x;
        grid.cellHeight = childSize.y + spacing.y;
        grid.maxPerLine = perLine;
        grid.animateSmoothly = false;
        grid.Reposition();
    }

    private void _setActiveAddFavoriteButton(PageBehaviour page, bool stateButtonAddFavorite)
    {

    }

    /// <summary>
    /// Raises OnBannerPurchased first, then asks the builder to refresh its sections table with the
    /// two timing values.
    /// </summary>
    public void BuyBanner(string itemID)
    {
        Debug.Log("BuyBanner " + itemID);

        if (OnBannerPurchased != null)
        {
            OnBannerPurchased(itemID);
        }

        PackageSelectorBuilder.sharedInstance.UpdateSectionsTable(0.05f, 0.01f);
    }

    /// <summary>
    /// The page currently shown; ShowPage replaces it and may destroy the previous one.
    /// </summary>
    private PageBehaviour activePage;

    public SpecialPackagesBehavior SpecialPackageContainer;
    // mutex
    private bool locked = false;
    /// <summary>
    /// Found by tag in Start; StartGame shows it.
    /// </summary>
    private PreloaderBehavior preloader = null;

    /// <summary>
    /// Set in the Inspector; OnModeChanged updates its buttons and rotation slider.
    /// </summary>
    [SerializeField]
    GameButtonsBehavior gameButtonsHelper;



    public ModeToggleBehavior[] modeSelectors;

    /// <summary>
    /// Box made by CreateDialogBox and removed by DestroyDialogBox.
    /// </summary>
    private DialogBox.DialogBoxBehaviour dialogBox;


    /// <summary>
    /// ShowPage resets this button's sprites whenever a showcase is shown.
    /// </summary>
    public PreviewButtonBehavior PreviewButton;
    /// <summary>
    /// Enabled in Start.
    /// </summary>
    public MusicButtonBehaviourNGUI musicPlayer;


    /// <summary>
    /// Last interceptor panel created; HideInterceptorsPanel destroys it and clears the reference.
    /// </summary>
    private GameObject _activeInterceptor;
    private GameObject _interceptorPrefab;
    private GameObject _interceptorBannerPrefab;
    private GameObject _interceptorContainer;
    private GameObject _offerPrefab;
    private GameObject AddToFavouriteButton;
    private UIWidget _widget;
    /// <summary>
    /// isUserCompleteSeeVideo compares its set alias with the active page and clears it after every
    /// video result.
    /// </summary>
    public StoreOffer ConfirmedOffer;

    public void StartGameInClickPicture()
    {
        // Forwards a picture tap to the game buttons helper.
        gameButtonsHelper.StartGameClickInPicture();
    }
}
