// The scenes "boot", "menu" and "game" and the Resources the code loads, as the editor's files would hold them.
using System;
using System.IO;
using Assets.Scripts.Shared.Engine.UI;
using DialogBox;
using Game.UI;
using Ixveria;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Host.B;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Menu hands these five prefabs to PackageSelectorBuilder while the menu scene is built,
        /// so they are read at that point.
        /// </summary>
        static GameObject tilePrefab, pagePrefab, picturePrefab, previewPrefab, previewTilePrefab;

        // Sets the folders and the content server, registers Resources and scenes; the boot scene loads first.
        public static void RegisterAll(string persistent, string streaming, string server)
        {
            // Both folders exist before they are handed to Application, so code that writes under
            // either path finds the folder there.
            Directory.CreateDirectory(persistent);
            Directory.CreateDirectory(streaming);
            Application.persistentDataPath = persistent;
            Application.streamingAssetsPath = streaming;
            DLC.Location.Server = server;
            // An existing file is kept across runs. Otherwise SampleContent.Wav(30) fills it, a
            // 30-second WAV with 120000 data bytes at 4000 Hz, even though the name ends in mp3.
            string track = Path.Combine(streaming, "5-compressed.mp3");
            if (!File.Exists(track)) File.WriteAllBytes(track, SampleContent.Wav(30));
            // Resources are registered before any scene, and boot is loaded only after all three
            // scenes are registered.
            FrameLoop.Build(RegisterResources);
            SceneManager.RegisterScene("boot", Boot);
            SceneManager.RegisterScene("menu", Menu);
            SceneManager.RegisterScene("game", GameScene);
            SceneManager.LoadSceneAsync("boot");
        }

        static void Boot()
        {
            N("SceneManager", null, typeof(Assets.Scripts.Shared.SceneManager));
            GameObject screen = N("LoadingScreen", null, typeof(UIPanel), typeof(AnimatedAlpha), typeof(LoadingScreen));
            L("Label", screen, "Loading...");
            // The arguments alternate a field name of MusicPlayer with its clip. Each clip comes
            // from Sound, so all seven are half-second buffers named after their role.
            N("MusicPlayer", null, typeof(AudioSource), typeof(MusicPlayer)).C<MusicPlayer>().F("puzzleCollision", Sound("collision"),
                "puzzleClickedSound", Sound("click"), "CongratulationsSound", Sound("congratulations"), "MagnetSound", Sound("magnet"),
                "MagnetBuySound", Sound("magnet_buy"), "PigTweakSound", Sound("pig"), "ClickPatrick", Sound("patrick"));
            // tipsFile is the TextAsset at Resources path "Tips". Resources.Load returns null when
            // nothing is found under that name.
            N("LoadingTipsManager", null, typeof(LoadingTipsManager)).C<LoadingTipsManager>().tipsFile = Resources.Load<TextAsset>("Tips");
            N("VungleHelper", null, typeof(VungleHelper));
            N("Istata", null, typeof(Istata));
        }

        /// <summary>
        /// 4000 samples on one channel at 8000 Hz give each clip a length of half a second.
        /// </summary>
        static AudioClip Sound(string name) { return AudioClip.Create(name, 4000, 1, 8000, false); }

        // A page clip that also fades the menu's Back Button, from the other end to alpha to.
        static AnimationClip Fade(AnimationClip clip, float to)
        {
            // The curve runs from 1 - to at time 0 to to at the clip's end, so to = 1 fades the
            // button in from 0 and to = 0 fades it out from 1. The path is relative to the object
            // playing the clip, so it reaches only a child named Back Button. Menu puts one under
            // Menu.
            clip.SetCurve("Back Button", typeof(AnimatedAlpha), "alpha", AnimationCurve.Linear(0f, 1f - to, clip.length, to));
            return clip;
        }

        /// <summary>
        /// The camera is tagged MainCamera so Camera.main returns it. Its default name, "Camera",
        /// is the name Menu and GameScene look up with transform.Find.
        /// </summary>
        static GameObject UiRoot(string cameraName = "Camera")
        {
            GameObject root = N("UI Root", null, typeof(RectTransform), typeof(UIRoot));
            GameObject cam = N(cameraName, root, typeof(Camera), typeof(UICamera));
            cam.tag = "MainCamera";
            return root;
        }

        static void Menu()
        {
            GameObject root = UiRoot();
            // As NGUI's UIRoot keeps it: one unit of the menu's widgets to a screen pixel, seen by a camera of size 1.
            root.transform.localScale = Vector3.one * (2f / Screen.height);
            root.transform.Find("Camera").GetComponent<Camera>().orthographicSize = 1f;
            N("UI controlls", root, typeof(UIWidget));
            GameObject pre = N("Preloader", root, typeof(UIWidget), typeof(PreloaderBehavior));
            pre.tag = "Preloader";
            Anim(pre, Clip("FadeIn", "OnPreloaderFullyAnimated"));
            GameObject menu = N("Menu", root, typeof(UIWidget), typeof(Animation), typeof(PackageSelectorBuilder), typeof(UIManager), typeof(GameManager));
            // The seven page show and hide clips also move the back button's alpha, to 1 for the
            // show clips and to 0 for the hide clips. The last five panel and button clips leave
            // it alone.
            Anim(menu, Fade(Clip("ShowcaseShow", "OnPageShown"), 1f), Fade(Clip("ShowcaseShowMyImages", "OnPageShown"), 1f), Fade(Clip("PreviewShow", "OnPageShown"), 1f),
                Fade(Clip("ShowcaseHide", "OnPageHidden"), 0f), Fade(Clip("ShowcaseHideWithoutButtons", "OnPageHidden"), 0f),
                Fade(Clip("ShowcaseHideMyImages", "OnPageHidden"), 0f), Fade(Clip("PreviewHide", "OnPageHidden"), 0f), Clip("HideImageOptionsPanel"),
                Clip("ShowImageOptionsPanel"), Clip("ShowGalleryButtons"), Clip("HideGalleryButtons"), Clip("ShowButtonsPanel"));
            // The full-screen background has a collider and carries the CloseMusicPlayer tag.
            N("Background", menu, typeof(UIWidget), typeof(BoxCollider)).tag = "CloseMusicPlayer";

            GameObject scroll = N("Packages Scroll", menu, typeof(UIPanel), typeof(UIScrollView));
            // All Packages is a table whose children are Sections, Regular and Last Point, in that
            // order. Last Point's transform is passed to PackageSelectorBuilder as
            // lastScrollPoint.
            GameObject all = N("All Packages", scroll, typeof(UITable));
            GameObject sections = N("Sections", all, typeof(UITable));
            GameObject regular = N("Regular", all, typeof(UIGrid));
            GameObject last = N("Last Point", all);

            GameObject special = N("Special Panel", menu, typeof(UIWidget), typeof(SpecialPackagesBehavior));
            Anim(special, Clip("ShowSpecialPackagesPanel"), Clip("HideSpecialPackagesPanel"));
            GameObject show = N("Show Button", special, typeof(UI2DSprite), typeof(BoxCollider), typeof(UIButton));
            Wire(show, special.C<SpecialPackagesBehavior>(), "OnShowSpecialPackagesButtonClick");
            show.C<UIButton>().normalSprite2D = Spr("show_panel");
            // The not-pressed show sprite is read back from the button, so the assignment just
            // above must come first. In the other order, this field would get whatever
            // normalSprite2D held before.
            special.C<SpecialPackagesBehavior>().F("ButtonShowPanelNotPressedSprite", show.C<UIButton>().normalSprite2D, "ButtonShowPanelPressedSprite", Spr("show_panel_pressed"),
                "ButtonHidePanelNotPressedSprite", Spr("hide_panel"), "ButtonHidePanelPressedSprite", Spr("hide_panel_pressed"));
            GameObject specialGrid = N("Special Grid", special, typeof(UIGrid), typeof(UIWidget));
            GameObject pages = N("Pages", menu, typeof(UIWidget));

            GameObject options = N("Image Options", menu, typeof(UIWidget), typeof(GameButtonsBehavior));
            // Before Pages: a showcase reopened while the menu wakes reports its picture only once the difficulty slider has started.
            options.transform.SetSiblingIndex(pages.transform.GetSiblingIndex());
            var buttons = options.C<GameButtonsBehavior>();
            buttons.F("NewGameButton", Btn("New Game", options, buttons, "StartNewGame"), "ContinueGameButton", Btn("Continue", options, buttons, "ContinueGame"),
                "RestartButton", Btn("Restart", options, buttons, "RestartGame"), "UnlockGameButton", Btn("Unlock", options, buttons, "UnlockPicture"));
            GameObject rotation = N("Rotation", options, typeof(UISlider), typeof(RotationSlider), typeof(BoxCollider));
            rotation.C<UISlider>().foregroundWidget = N("Foreground", rotation, typeof(UISprite)).C<UISprite>();
            buttons.RotationSlider = rotation.C<RotationSlider>();
            GameObject difficulty = N("Difficulty", options, typeof(UIWidget), typeof(PuzzleDifficultySlider));
            var slider = N("Slider", difficulty, typeof(UISlider), typeof(BoxCollider)).C<UISlider>();
            slider.foregroundWidget = N("Foreground", slider.gameObject, typeof(UISprite)).C<UISprite>();
            // Arguments are evaluated left to right, so the ten tablet toggles are made before the
            // five phone toggles. The tablet holder stays active and the phone holder starts
            // inactive.
            difficulty.C<PuzzleDifficultySlider>().F("slider", slider, "TabletNumbersHolder", Numbers("Tablet Numbers", difficulty, 10),
                "PhoneNumbersHolder", Numbers("Phone Numbers", difficulty, 5, false), "iconCompleted", N("Completed", difficulty, typeof(UI2DSprite)).C<UI2DSprite>(),
                "iconSaved", N("Saved", difficulty, typeof(UI2DSprite)).C<UI2DSprite>());
            GameObject grid = Btn("Preview Grid Button", options, null, null, typeof(PreviewButtonBehavior));
            var gridButton = grid.C<PreviewButtonBehavior>();
            Wire(grid, gridButton, "OnpreviewButton");
            gridButton.F("showPreviewSpriteNormal", "grid", "showPreviewSpritePressed", "grid_pressed", "hidePreviewSpriteNormal", "close", "hidePreviewSpritePressed", "close_pressed");

            GameObject preview = N("Preview Options", menu, typeof(UIWidget), typeof(PreviewOptionsPanelBehaviour));
            // The Try group holds its own Download and Purchase buttons. _buttons is download,
            // purchase, try in that order, and of the three only download starts active.
            GameObject download = DownloadButton(preview), purchase = PurchaseButton(preview), tryGroup = N("Try", preview, typeof(UIWidget));
            DownloadButton(tryGroup); PurchaseButton(tryGroup);
            purchase.SetActive(false); tryGroup.SetActive(false);
            preview.C<PreviewOptionsPanelBehaviour>().F("_buttons", new[] { download, purchase, tryGroup });
            GameObject icon = N("Download Icon", preview, typeof(UIWidget), typeof(DownloadIconBehaviour));
            Anim(icon, Clip("DownloadIconFly", "FlyCompleted"));

            GameObject widget = N("Download Widget", menu, typeof(UIWidget), typeof(DownloadProgressWidgetBehaviour));
            Anim(widget, Clip("DownloadWidgetShow"), Clip("DownloadWidgetHide"));
            widget.C<DownloadProgressWidgetBehaviour>().F("textComponent", L("Count", widget), "progressBarComponent",
                N("Bar", widget, typeof(UI2DSprite)).C<UI2DSprite>(), "isVisible", true);
            Anim(N("Download Shadow", menu, typeof(UIWidget), typeof(DownloadWidgetShadowBehaviour)), Clip("DownloadWidgetShadowFadeIn"), Clip("DownloadWidgetShadowFadeOut"));

            GameObject back = Btn("Back Button", menu, null, null, typeof(BackButtonBehavior), typeof(AnimatedAlpha));
            Wire(back, back.C<BackButtonBehavior>(), "Click");
            // The back button starts invisible. The Fade curves on Menu's page clips raise its
            // alpha when a page shows and lower it when one hides.
            back.C<AnimatedAlpha>().alpha = 0f;

            GameObject music = N("Music Button", menu, typeof(UISprite), typeof(BoxCollider), typeof(MenuMusicPlayerNGUI));
            GameObject player = N("Music Player", menu, typeof(UIWidget), typeof(MusicButtonBehaviourNGUI));
            var menuMusic = music.C<MenuMusicPlayerNGUI>();
            menuMusic.playerWidjet = player.C<UIWidget>();
            menuMusic.buttonON = N("On", music, typeof(UISprite));
            menuMusic.buttonOF = N("Off", music, typeof(UISprite));
            menuMusic.F("ButtonSoundOnActive", "sound_on", "ButtonSoundOnDontActive", "sound_on_off", "ButtonSoundOffActive", "sound_off", "ButtonSoundOffDontActive", "sound_off_off");
            var musicButtons = player.C<MusicButtonBehaviourNGUI>();
            musicButtons.menuMusic = menuMusic;
            // ButtonPlayer is the Off child of Music Button, the same object as
            // menuMusic.buttonOF.
            musicButtons.ButtonPlayer = menuMusic.buttonOF;
            musicButtons.StateButtonMute = N("Sound", player, typeof(UIToggle), typeof(BoxCollider)).C<UIToggle>();
            musicButtons.StateButtonLoop = N("Loop", player, typeof(UIToggle), typeof(BoxCollider)).C<UIToggle>();
            Btn("Previous", player, musicButtons, "SetPrevSong");
            Btn("Next", player, musicButtons, "SetNextSong");

            GameObject settings = N("Settings Window", menu, typeof(UIWidget), typeof(SettingsHolderBehaviour));
            // The settings window starts at alpha 0. The open and close buttons each carry their
            // own SettingsWindowControlBehaviour and call different methods on it.
            settings.C<UIWidget>().alpha = 0f;
            GameObject open = Btn("Settings Button", menu, null, null, typeof(SettingsWindowControlBehaviour));
            Wire(open, open.C<SettingsWindowControlBehaviour>(), "SettingsWindowToggleState");
            GameObject close = Btn("Close", settings, null, null, typeof(SettingsWindowControlBehaviour));
            Wire(close, close.C<SettingsWindowControlBehaviour>(), "SettingCloseButtonClicked");
            GameObject restore = Btn("Restore", settings, null, null, typeof(RestorePurchasesButtonBehaviour));
            Wire(restore, restore.C<RestorePurchasesButtonBehaviour>(), "RestorePurchasesRequired");
            L("Label", restore, "Restore purchases");
            N("Social", settings, typeof(UIWidget), typeof(SocialButonsBehaviour)).C<SocialButonsBehaviour>().Auto();

            GameObject gallery = N("Gallery", N("My Images Holder", menu, typeof(UIWidget)), typeof(MyImagesGallery));
            GameObject galleryPanel = N("Gallery Panel", gallery, typeof(UIWidget));
            // The gallery panel starts inactive and is handed to MyImagesGallery as galleryPanel.
            galleryPanel.SetActive(false);
            gallery.C<MyImagesGallery>().F("galleryPanel", galleryPanel);
            N("Coins", menu, typeof(UILabel), typeof(CoinsCounterUpdater));
            GameObject promo = N("Promo Button", menu, typeof(UI2DSprite), typeof(AnimatedAlpha), typeof(BoxCollider), typeof(CrystalsPromoButtonBehavior));
            var promoButton = promo.C<CrystalsPromoButtonBehavior>();
            promoButton.StarsContainer = Stars("Stars", promo);
            promoButton.StarsContainerSecondSet = Stars("Stars 2", promo);
            GameObject patricks = N("Patricks", menu, typeof(TweenPosition), typeof(PatricksManager));
            // NGUI tweens play while enabled, so disabling these keeps Patricks and the Patrick
            // coins label from moving when the scene loads.
            patricks.C<TweenPosition>().enabled = false;
            GameObject patrick = N("Patrick", patricks, typeof(UI2DSprite), typeof(BoxCollider), typeof(PatrickObject));
            N("Particles", patrick, typeof(ParticleSystem));
            N("Coins", patrick, typeof(UILabel), typeof(TweenPosition)).C<TweenPosition>().enabled = false;
            patrick.SetActive(false);
            N("Ads Frame", menu, typeof(RectTransform), typeof(UIWidget), typeof(RectTransformChanger));

            // GetComponentsInChildren with includeInactive true also finds the toggles under the
            // inactive phone holder. modeSelectors therefore holds 15 ModeToggleBehavior: the 10
            // tablet toggles, then the 5 phone toggles.
            menu.C<UIManager>().F("SpecialPackageContainer", special.C<SpecialPackagesBehavior>(), "gameButtonsHelper", buttons,
                "modeSelectors", difficulty.GetComponentsInChildren<ModeToggleBehavior>(true), "PreviewButton", gridButton, "musicPlayer", musicButtons);
            // PackageSelectorBuilder gets the scroll and table roots, the containers built above,
            // the five static prefabs and the My Images cover texture.
            menu.C<PackageSelectorBuilder>().F("root", root.C<UIRoot>(), "allPackagesHolder", all.C<UITable>(), "regularPackagesTable", sections.C<UITable>(),
                "scroll", scroll.C<UIScrollView>(), "lastScrollPoint", last.transform, "packagePrefab", tilePrefab, "packagesContainerRegular", regular.transform,
                "packagesContainerSpecial", specialGrid.transform, "sectionsContainer", sections.transform, "previewPrefab", previewPrefab,
                "previewImagePrefab", previewTilePrefab, "pagePrefab", pagePrefab, "puzzleImagePrefab", picturePrefab, "pagesContainer", pages.C<UIWidget>(),
                "MyImagesCover", Tex("my_images_cover"));
        }

        static GameObject DownloadButton(GameObject parent)
        {
            GameObject b = Btn("Download", parent, null, null, typeof(DownloadButtonBehaviour));
            Wire(b, b.C<DownloadButtonBehaviour>(), "DownloadButtonClicked");
            L("Label", b, "Download");
            return b;
        }

        static GameObject PurchaseButton(GameObject parent)
        {
            GameObject b = Btn("Purchase", parent, null, null, typeof(PurchaseButtonBehaviour));
            Wire(b, b.C<PurchaseButtonBehaviour>(), "PurchaseButtonClicked");
            L("Label", b, "Purchase");
            return b;
        }

        static GameObject Numbers(string name, GameObject parent, int count, bool active = true)
        {
            GameObject holder = N(name, parent, typeof(UIWidget));
            holder.SetActive(active);
            // Objects are named Mode 1 to Mode count, but their mode counts from 0. Each label
            // shows PuzzleGrid.Count for that mode, so Mode 1 shows PuzzleGrid.Count(0).
            for (int i = 1; i <= count; i++)
            {
                GameObject t = N("Mode " + i, holder, typeof(UIToggle), typeof(UILabel), typeof(BoxCollider), typeof(ModeToggleBehavior));
                t.C<UILabel>().text = PuzzleGrid.Count(i - 1).ToString();
                // NGUI toggles that share a nonzero group act as radio buttons. Tablet toggles use
                // group 10 and phone toggles group 5, so a choice in one holder does not clear the
                // other.
                t.C<UIToggle>().group = count;
                t.C<ModeToggleBehavior>().mode = i - 1;
                N("Alpha", t, typeof(UIWidget), typeof(AnimatedAlpha));
            }
            return holder;
        }

        static StarsContainerBehaviour Stars(string name, GameObject parent)
        {
            GameObject go = N(name, parent, typeof(StarsContainerBehaviour));
            // Each container gets exactly three children, named Star 0 to Star 2.
            for (int i = 0; i < 3; i++) N("Star " + i, go, typeof(UIWidget));
            return go.C<StarsContainerBehaviour>();
        }

        static void GameScene()
        {
            GameObject root = UiRoot();
            root.C<UIRoot>().transform.Find("Camera").GetComponent<Camera>().orthographicSize = 1f;
            // The screen in world units, as the camera of orthographic size 1 sees it.
            var screen = (RectTransform)root.transform;
            // For a 1920 x 1080 screen this gives about 3.56 x 2 units, the area the root's camera
            // of orthographic size 1 shows.
            screen.sizeDelta = new Vector2(2f * Screen.width / Screen.height, 2f);
            GameObject services = N("Services", root, typeof(ServiceLocator));
            // MainCamera is the UI root's own camera. The game and overlay cameras are new
            // children of the root, each given orthographic size 1 by Cam.
            services.C<ServiceLocator>().F("MainCamera", root.C<UIRoot>().transform.Find("Camera").GetComponent<Camera>(),
                "GameCamera", Cam("GameCamera", root), "OverlayCamera", Cam("OverlayCamera", root), "root", root.C<UIRoot>());
            // The type is looked up by its full name in the assembly that holds UIManager, so it
            // must keep exactly that name with no namespace. Assembly.GetType returns null when no
            // type has that name.
            Type scaler = typeof(UIManager).Assembly.GetType("GameFieldScaler");
            GameObject field = N("Field", root, typeof(BoxCollider), scaler);
            // The field object is passed as its own draggable.
            field.GetComponent(scaler).F("draggable", field);
            GameObject hint = N("HintImage", field, typeof(UITexture), typeof(BackgroundHint));
            GameObject pieces = N("Pieces Field", field);
            GameObject toolbar = N("Toolbar", root, typeof(UIWidget), typeof(TweenPosition), typeof(ToolbarHolderBehaviour));
            var tool = toolbar.C<ToolbarHolderBehaviour>();
            tool.tweenPosition = toolbar.C<TweenPosition>();
            // Disabled so the toolbar does not move on load. When the tween finishes it calls
            // Unlock on the holder, and (0, 150, 0) is its end position.
            tool.tweenPosition.enabled = false;
            tool.tweenPosition.to = new Vector3(0f, 150f, 0f);
            tool.tweenPosition.onFinished.Add(new EventDelegate(tool, "Unlock"));
            Btn("Toolbar Toggle", toolbar, tool, "AnimateToolbarState");
            GameObject scroller = N("Scroller", toolbar, typeof(UIPanel), typeof(UIScrollView));
            GameObject tray = N("Tray", scroller, typeof(UIGrid));
            GameObject filterTray = N("Filter Tray", toolbar, typeof(UIGrid));
            GameObject puzzle = N("Puzzle", root, typeof(Puzzle), typeof(PiecesFilter));
            GameObject progress = N("Progress", root, typeof(ProgressReporterBehaviour));
            progress.C<ProgressReporterBehaviour>().Auto();
            GameObject menuButton = Btn("Menu Button", root);
            // Puzzle gets the field's Pieces Field, the toolbar's filter tray and the scroller's
            // tray as its three piece containers, along with the PiecesFilter on its own object.
            puzzle.C<Puzzle>().F("containerField", pieces.transform, "containerFilter", filterTray.transform, "containerScroller", tray.transform,
                "scrollerScrollView", scroller.C<UIScrollView>(), "hint", hint.C<BackgroundHint>(), "piecesFilter", puzzle.C<PiecesFilter>(),
                "progressReporter", progress.C<ProgressReporterBehaviour>(), "btnOpenMenu", menuButton);
            GameObject preview = N("Preview Window", root, typeof(RectTransform), typeof(UIWidget), typeof(BoxCollider), typeof(ShowPreview), typeof(DragPreview));
            preview.C<UIWidget>().alpha = 0f;
            var window = (RectTransform)preview.transform;
            // 0.8 x 0.6 units, in a screen 2 units high, makes the preview window 30 percent of
            // the screen's height.
            window.sizeDelta = new Vector2(0.8f, 0.6f);
            // DragPreview gets the window both as WindowDrag and as Interect, with the screen's
            // RectTransform as Parent.
            preview.C<DragPreview>().F("WindowDrag", window, "Parent", screen, "Interect", window);
            var show = preview.C<ShowPreview>();
            show.SizePrevWin = N("Size", preview, typeof(UIWidget), typeof(SizePreviewWindow)).C<SizePreviewWindow>().Auto();
            Btn("Close Preview", preview, show, "CloseButtonPreview");
            GameObject assemble = N("Assemble UI", root, typeof(AssemblePageUIManager));
            var ui = assemble.C<AssemblePageUIManager>();
            ui.BehaviorShowPreview = show;
            // previewButton is set before its Texture child is added and before previewButton.Auto
            // runs. ui.Auto runs only after both BehaviorShowPreview and previewButton are set.
            ui.previewButton = Btn("Preview Button", assemble, show, "ChangeStatePreview", typeof(PeviewButonTextureBinding)).C<PeviewButonTextureBinding>();
            N("Texture", ui.previewButton.gameObject, typeof(UITexture));
            ui.previewButton.Auto();
            ui.Auto();
            N("Timer Label", root, typeof(UILabel), typeof(GameTimerUpdater));
            // Wired to the tap, not onChange: ButtonCompleteBehavior.Awake flips the toggle, which must not hide the board.
            GameObject whole = Btn("Whole Picture", root, null, null, typeof(UIToggle), typeof(ButtonCompleteBehavior));
            Wire(whole, whole.C<ButtonCompleteBehavior>(), "ChangeStatePicture");
            N("Ads Frame", root, typeof(RectTransform), typeof(UIWidget), typeof(RectTransformChanger));
        }

        static Camera Cam(string name, GameObject parent)
        {
            Camera c = N(name, parent, typeof(Camera)).C<Camera>();
            // Orthographic size 1 matches the main camera, so one world unit covers the same share
            // of screen height in all three cameras.
            c.orthographicSize = 1f;
            return c;
        }
    }
}
