/*
 * Drives the menu scene. On Awake it sets up the UI manager, then refreshes expired content and,
 * if the server has one, a special offer before showing the package menu. TriggerMenu builds the
 * navigation stack. When returning from a game inside an image-of-the-day or my-images package, it
 * pushes the last regular package first and reopens the special one once thumbnails are built.
 * StartGame stores the chosen mode and picture index, may grant a magnet and loads the game scene.
 * Static fields carry state across these callbacks, and SceneManager calls Dispose when the menu
 * is left.
 */
using System.Linq;
using BestHTTP;
using System;
using Assets.Scripts.Shared;
using DLC;
using UnityEngine;
using Assets.Scripts.Shared.Engine.UI;

namespace Game.UI
{
    public class GameManager : MonoBehaviour
    {
        public static bool IsOpenedLastPlayerPackage = false;
        private static UIManager _uiManager;
        private static PictureSetType _lastPictureSetType;

        private void Awake()
        {
            InitUIManager();
            
            if (ContentLoader.IsExpired) {
                if(InternetStatus.IsInternetAvailable) {
                    // The handler is attached before Fetch starts, so completion is not missed,
                    // and onContentFetched detaches it itself.
                    DLC.ContentLoader.OnFetchCompleted += onContentFetched;
                    DLC.ContentLoader.Fetch(true);
                    UIManager.ShowLoadingWhileMonoDownloading();
                } else {
                    runMenu();
                }
            } else {
                runMenu();
            }
        }

        /// <summary>
        /// Proceeds the same way whether or not anything was downloaded.
        /// </summary>
        private void onContentFetched(bool isDownloaded) {
            DLC.ContentLoader.OnFetchCompleted -= onContentFetched;
            if(InternetStatus.IsInternetAvailable && ManagerSpecialOffer.Instance.isSpecialOfferExistInServer()) {
                ManagerSpecialOffer.Instance.OnOfferJSONDownloaded += onSpecialOfferJSONDownloaded;
                ManagerSpecialOffer.Instance.LoadJsonSpecialOffer();
                UIManager.ShowLoadingWhileMonoDownloading(1f);
            } else {
                runMenu();
            }          
        }

        private void onSpecialOfferJSONDownloaded() {
            runMenu();
        }

        void runMenu() {
            TriggerMenu();
        }

        public static void TriggerMenu()
        {
            NavigationController.PopToRootController();
            // An empty alias falls back to LastOpenPackage, which always names a regular package.
            GameState.PictureSetAlias = GameState.PictureSetAlias == string.Empty
                    ? LastOpenPackage
                    : GameState.PictureSetAlias;
            var pictureSet = Content.GetPictureSet(GameState.PictureSetAlias);
            if(SceneManager.IsReturnFromGameScene) {
                // Reset to REGULAR so openLastPlayedPackage pushes nothing unless a special
                // package is being restored.
                _lastPictureSetType = PictureSetType.REGULAR;
                if (IsWillOpenNotRegularPackage) {
                    IsOpenedLastPlayerPackage = true;
                    ThumbnailsBuilder.OnPreviewBuilded += OnMainMenuBuilded;
                    _lastPictureSetType = pictureSet.PictureSetType;
                    // The regular package becomes the root view. The special package is pushed
                    // later by OnMainMenuBuilded, which also runs processGameMessages, so the
                    // early return skips both here.
                    pictureSet = Content.GetPictureSet(LastOpenPackage);

                    NavigationController.PushViewController(new PlayPackageViewController(pictureSet));  
                    return;  
                }
            } else if(!Assets.Scripts.Shared.Statistics.Statistics.IsEmbededPackageOpen) {
                Assets.Scripts.Shared.Statistics.Statistics.IsEmbededPackageOpen = true;
            }
            
            NavigationController.PushViewController(new PlayPackageViewController(pictureSet));
            processGameMessages();
        }

        public static bool IsWillOpenNotRegularPackage {
            get {
                var pictureSet = Content.GetPictureSet(GameState.PictureSetAlias);
                return pictureSet.PictureSetType == PictureSetType.IMAGE_OF_THE_DAY ||
                                pictureSet.PictureSetType == PictureSetType.MY_IMAGES;
            }
        }

        public static void StartGame(bool startedNewGame) {
            UIManager.ShowLoadingView();
            SettingsManager.SetInt(SettingsManager.lastUsedMode, GameState.Mode);
            GameState.SetIndex(Content.LastUsed.IndexInPictureSet);
            GiveMagnetToUser(Content.LastUsed);

            // For the Started and Completed sets, the index set above is replaced by the picture's
            // position in the active set. FindIndex gives -1 if the picture is not in that set.
            if(Content.GetActivePictureSet().Alias == "Started" || Content.GetActivePictureSet().Alias == "Completed") {
                var pictures = Content.GetActivePictureSet().Pictures.ToList();
                GameState.SetIndex(pictures.FindIndex(
                    (item) => {
                        return item == Content.LastUsed;
                    }));
            }

            GameState.isStartedNewGame = startedNewGame;
            if (startedNewGame) {
                // A new game discards any saved state for the chosen rotation setting before the
                // scene loads.
                SaveGameManager.Reset(GameState.GetRotation());
            }
            NavigationController.PopToRootController();
            var operation = SceneManager.LoadSceneAsync(SceneManager.GAME_SCENE);
            UIManager.StartShowingAsyncOperationProgress(operation);
        }

        private static void GiveMagnetToUser(Picture pic) {
            try {
                // Grants one magnet only when the picture has no saved game and the player holds
                // none. Exceptions are logged so that game start continues.
                if (!SaveGameManager.isAnySavedGameExixtsInPicture(pic))
                {
                    if (Store.Utils.StoreHelper.CurrencyMagnetCount == 0) {
                        Soomla.Store.StoreInventory.GiveItem("puzzle.powerups.magnet", 1);
                    }
                }
            } catch (Exception ex) {
                   Debug.LogException(ex);
            }
        }

        private static void OnMainMenuBuilded() {
            ThumbnailsBuilder.OnPreviewBuilded -= OnMainMenuBuilded;
            openLastPlayedPackage();
            processGameMessages();
        }

        private static void openLastPlayedPackage() {
            // Only the two special types push a view. REGULAR, the reset value, leaves the stack
            // unchanged.
            switch(_lastPictureSetType) {
                case DLC.PictureSetType.MY_IMAGES:
                    NavigationController.PushViewController(new MyImagesPlayPackageViewController());
                 break;
                case DLC.PictureSetType.IMAGE_OF_THE_DAY:
                    ThumbnailsBuilder.OnPreviewBuilded += onPreviewBuilded;
                    NavigationController.PushViewController(new ImageOfTheDayViewController());
                break;
            }
          
        }

        private static void onPreviewBuilded()
        {
            // The flag is cleared only through this handler, which is attached in the
            // image-of-the-day branch alone.
            ThumbnailsBuilder.OnPreviewBuilded -= onPreviewBuilded;
            IsOpenedLastPlayerPackage = false;
        }

        private static void processGameMessages() {
            if (AppVersionSaver.AppSettings.IsCurrentAppVersionObsolete) {
                UIManager.ShowGameObsoletePopUp();
            }
        }

        private void InitUIManager()
        {
            _uiManager = gameObject.GetComponent<UIManager>();
            _uiManager.Init();
        }

        public static void Dispose()
        {
            // Detaches the build handler in case the menu is left before the thumbnails finish, so
            // it cannot fire into a later menu.
            ThumbnailsBuilder.OnPreviewBuilded -= OnMainMenuBuilded;
            _uiManager.Dispose();
            _uiManager = null;
            IOTDCoversLoader.Dispose();
        }

        public static string LastOpenPackage
        {
            get
            {
                var code = SettingsManager.GetString("package_code", string.Empty);
                UnityEngine.Debug.Log("LAST CODE " + code);
                var pictureSet = Content.GetPictureSet(code);

                // An empty, unknown, image-of-the-day or my-images code is replaced with
                // "JuicyFruits", both in settings and in the returned value.
                if (code == string.Empty || pictureSet == null ||
                    (pictureSet != null && (pictureSet.IsMyImages || pictureSet.IsImageOfTheDay)))  {
                    SettingsManager.SetString("package_code", "JuicyFruits");             
                    return "JuicyFruits";
                }

                return code;
            }
            // Stores the value without checks. A special package stored here is reverted on the
            // next read.
            set { SettingsManager.SetString("package_code", value); }
        }
    }
}
