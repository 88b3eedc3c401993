// Prefabs, texts and sprites that the code loads from Resources, and the prefabs the menu's fields hold.
using System;
using System.Linq;
using Assets.Scripts.Shared.Engine.UI;
using DialogBox;
using Game.UI;
using UnityEngine;
using static Host.B;

namespace Host
{
    public static partial class Scenes
    {
        const string Tips = "1 TIP_PIECES.\n2 TIP_CORNERS.\n3 TIP_MAGNET.\n";
        const string Language = @"TIP_PIECES=Start with the edge pieces.
TIP_CORNERS=The corner filter shows only the corners.
TIP_MAGNET=A magnet finds a piece for you.
Download_bundle={0} of {1}
Images_Key=images
Fullscreen_banner=Get them all
UPDATE_APP_TITLE=Update available
UPDATE_APP_MESSAGE=A new version of the game is out.
Update_Key=Update
BUY_NO_ADS_TITLE=No ads
BUY_NO_ADS_MSG=Remove the ads for good?
TITLE_TIME_EXPIRED_IOTD=Image of the day
MSG_TIME_EXPIRED_IOTD=The image of the day has expired. Buy it?
PURCHASE_FAILED_POPUP_TITLE_KEY=Sorry
MESSAGE_WINDOW_NOT_SETUP_EMAIL_ACCOUNT=No mail account is set up.
btnDone_Label=Done
SHARE_EMAIL_MSG=I assembled {0} pieces of {1}!
GameScene.AdsInfoTextLabel=Ads keep the game free
GameScene.AdsInfoTextLabelInTrialTime=Preview free for the first minutes
GameScene.AdsInfoTextLabelInFreePackage=Free pack";

        static void RegisterResources()
        {
            Resources.Register("Localization/Language.en", new TextAsset(Language) { name = "Language.en" });
            Resources.Register("Tips", new TextAsset(Tips) { name = "Tips" });
            Resources.Register("Textures/UI/locked_image_small", Tex("locked_image_small"));
            Resources.Register("Textures/UI/Ads/promo_1", Spr("promo_1"));
            Resources.Register("Textures/UI/Ads/promo_2", Spr("promo_2"));
            MenuPrefabs();
            DialogPrefabs();
            ScreenPrefabs();
        }

        static void MenuPrefabs()
        {
            GameObject tile = N("Package", null, typeof(UIWidget), typeof(BoxCollider), typeof(UIButton), typeof(PackageBehavior));
            GameObject status = N("Status", tile, typeof(PackageStatusBehaviour));
            GameObject downloadIcon = N("Download Icon", status, typeof(UI2DSprite)), purchaseIcon = N("Purchase Icon", status, typeof(UI2DSprite));
            status.C<PackageStatusBehaviour>().F("downloadableIcon", downloadIcon.C<UI2DSprite>(),
                "purchasableIcon", purchaseIcon.C<UI2DSprite>(), "costText", L("Cost", purchaseIcon));
            var package = tile.C<PackageBehavior>();
            package.F("text", L("Name", tile), "packageCoverImage", N("Cover", tile, typeof(UITexture)).C<UITexture>(),
                "border", N("Border", tile, typeof(UI2DSprite)).C<UI2DSprite>(), "_ribbonImage", N("Ribbon", tile, typeof(UITexture)).C<UITexture>(), "_status", status.C<PackageStatusBehaviour>());
            status.transform.SetAsLastSibling();
            Wire(tile, package, "PackageClickedWithOpen");
            tilePrefab = Prefab("_editor/Package", tile);

            GameObject page = N("Page", null, typeof(UIWidget), typeof(AnimatedAlpha), typeof(ShowcasePageBehaviour));
            Anim(page, Clip("ShowPage"), Clip("HidePage"));
            GameObject scroller = N("Page Scroller", page, typeof(UIPanel), typeof(UIScrollView), typeof(ScrollHorizontalSnap));
            GameObject content = N("Page Scroller Content", scroller, typeof(UIGrid), typeof(UICenterOnChild));
            scroller.C<ScrollHorizontalSnap>().F("packagesGrid", content.C<UIGrid>());
            page.C<ShowcasePageBehaviour>().F("scrollSnap", scroller.C<ScrollHorizontalSnap>(), "grid", content.C<UIGrid>());
            pagePrefab = Prefab("_editor/Page", page);

            GameObject picture = N("Picture", null, typeof(UIWidget), typeof(BoxCollider), typeof(UIDragScrollView), typeof(ImageBehavior), typeof(ScrollHorizontalMovement));
            picture.C<ImageBehavior>().F("_imageColor", Color.white, "LoadingText", L("Loading", picture, "Loading..."), "_image", N("Image", picture, typeof(UITexture)).C<UITexture>());
            picture.C<ScrollHorizontalMovement>().F("imageBehavior", picture.C<ImageBehavior>());
            picturePrefab = Prefab("_editor/Picture", picture);

            GameObject preview = N("Preview", null, typeof(UIWidget), typeof(AnimatedAlpha), typeof(UITable), typeof(PreviewPageBehaviour));
            Anim(preview, Clip("ShowPage"), Clip("HidePage"));
            GameObject grid = N("Preview Scroller Content", N("Preview Scroller", preview, typeof(UIPanel), typeof(UIScrollView)), typeof(UIGrid));
            preview.C<PreviewPageBehaviour>().F("table", preview.C<UITable>(), "grid", grid.C<UIGrid>());
            previewPrefab = Prefab("_editor/Preview", preview);

            GameObject previewTile = N("Preview Image", null, typeof(UIWidget), typeof(BoxCollider), typeof(PreviewImageBehaviour));
            previewTile.C<PreviewImageBehaviour>().image = N("Image", previewTile, typeof(UITexture)).C<UITexture>();
            previewTile.C<PreviewImageBehaviour>().F("_markers", new[] { N("Free", previewTile, typeof(UIWidget)).C<UIWidget>() });
            previewTilePrefab = Prefab("_editor/PreviewImage", previewTile);

            Prefab("Prefabs/SectionPrefab", Section(false));
            Prefab("Prefabs/BannerSectionPrefab", Section(true));
            GameObject banner = N("Banner", null, typeof(UIWidget), typeof(UIButton), typeof(BoxCollider), typeof(UIDragScrollView), typeof(BannerBehaviour));
            banner.C<BannerBehaviour>().F("_image", N("Image", banner, typeof(UITexture)).C<UITexture>());
            L("Banner Text", banner);
            Prefab("Prefabs/BannerPrefab", banner);

            GameObject intercept = N("InterceptContainer", null, typeof(UIWidget), typeof(InterceptorBehaviour));
            var interceptor = intercept.C<InterceptorBehaviour>();
            GameObject catcher = N("Catcher", intercept, typeof(UIWidget), typeof(BoxCollider), typeof(SizeCatcher));
            GameObject banners = N("Banners", catcher, typeof(UITable));
            catcher.C<SizeCatcher>().F("Victim", banners.transform, "Target", catcher.C<UIWidget>(), "Collider", catcher.C<BoxCollider>());
            interceptor.F("_defaultLabel", L("Label", intercept), "_defaultButtonObject", Btn("Default", intercept, interceptor, "DefaultButtonPressed"),
                "_bannerContainer", banners.transform, "_catcher", catcher.C<SizeCatcher>());
            Btn("Close", intercept, interceptor, "CloseButtonClicked");
            Prefab("Prefabs/InterceptContainer", intercept);
            GameObject interceptBanner = N("InterceptBanner", null, typeof(UIWidget), typeof(BoxCollider), typeof(InterceptorBannerBehaviour));
            interceptBanner.C<InterceptorBannerBehaviour>().F("_text", L("Text", interceptBanner));
            Prefab("Prefabs/InterceptBanner", interceptBanner);
            GameObject offer = N("Offer", null, typeof(UIWidget), typeof(OfferBehaviour));
            var offerBehaviour = offer.C<OfferBehaviour>();
            GameObject buy = Btn("Buy", offer, offerBehaviour, "OfferConfirmed"), unlock = Btn("Unlock", offer, offerBehaviour, "OfferConfirmed");
            buy.SetActive(false); unlock.SetActive(false);
            offerBehaviour.F("_text", L("Text", offer), "_buyButton", buy, "_unlockButton", unlock);
            Prefab("Prefabs/Offer", offer);
        }

        static GameObject Section(bool banners)
        {
            GameObject root = N(banners ? "BannerSection" : "Section", null, typeof(UIWidget), typeof(SectionBehaviour));
            var section = root.C<SectionBehaviour>();
            GameObject toggle = N("Toggle", root, typeof(UIToggle), typeof(BoxCollider));
            GameObject scroll = N("Scroll", root, typeof(UIPanel), typeof(UIScrollView));
            GameObject grid = N("Grid", scroll, typeof(UIGrid), typeof(UIWidget));
            if (banners)
            {
                scroll.AddComponent<BannersSetManager>();
                grid.AddComponent<UICenterOnChild>();
                grid.AddComponent<UIWrapContent>();
            }
            section.F("sectionToggle", toggle.C<UIToggle>(), "graphicOn", N("On", toggle, typeof(UI2DSprite)).C<UI2DSprite>(),
                "graphicOff", N("Off", toggle, typeof(UI2DSprite)).C<UI2DSprite>(), "sectionName", L("Name", root), "itemsList", grid.transform,
                "packageGrid", grid.C<UIGrid>(), "scroll", scroll.C<UIScrollView>(), "bannersList", new System.Collections.Generic.List<GameObject>());
            return root;
        }

        static void DialogPrefabs()
        {
            foreach (Type t in new[] { typeof(YesNoConfirmationDialog), typeof(PurchaseConfirmationDialog), typeof(QuitConfirmationDialog) })
            {
                GameObject dialog = N(t.Name, null, typeof(UIWidget), t);
                GameObject overlay = Btn("Overlay", dialog);
                if (t == typeof(YesNoConfirmationDialog)) Wire(overlay, (MonoBehaviour)dialog.GetComponent(t), "OnOverlayClicked");
                L("Text", dialog);
                GameObject group = N("Buttons", dialog, typeof(ButtonGroupBehaviour));
                foreach (string b in new[] { "No", "Yes" }) L("Label", N(b, group, typeof(UIWidget), typeof(BoxCollider), typeof(ButtonBehaviour)), b);
                Prefab("Prefabs/" + t.Name, dialog);
            }
            GameObject box = N("UIBox", null, typeof(UIWidget), typeof(UIBox));
            L("Text", box);
            GameObject ok = Btn("Button", box);
            box.C<UIBox>().F("UiBoxButton", ok.C<UIButton>(), "ButtonLabel", L("Label", ok, "OK"));
            Prefab("Prefabs/UIBox", box);

            GameObject full = N("FullscreenDisplayPicture", null, typeof(UIWidget), typeof(FullscreenDisplayPicture));
            var display = full.C<FullscreenDisplayPicture>();
            GameObject holder = N("Picture Holder", full, typeof(UIWidget));
            GameObject panel = N("Panel", holder, typeof(UIPanel));
            display.Image = N("Image", panel, typeof(UITexture), typeof(BoxCollider), typeof(UIDragObject)).C<UITexture>();
            display.Border = N("Border", panel, typeof(UI2DSprite)).C<UI2DSprite>();
            display.PanelForPicture = panel.C<UIPanel>();
            display.IconDownload = N("Icon", N("Icon Holder", full, typeof(UIWidget)), typeof(UI2DSprite)).C<UI2DSprite>();
            display.Overlay = N("Overlay", full, typeof(UIStretch), typeof(BoxCollider)).C<UIStretch>();
            holder.SetActive(false);
            Btn("Close", full, display, "Close");
            Btn("Purchase", full, display, "PurchaseButtonClicked");
            Prefab("Prefabs/FullscreenDisplayPicture", full);
        }

        // Screen prefabs: one object per serialized slot of the view (AutoFill).
        static void ScreenPrefabs()
        {
            GameObject loading = View("LOADING_VIEW", typeof(LoadingView), typeof(UIPanel));
            loading.C<UIPanel>().alpha = 0f;
            N("Progress", loading, typeof(UIProgressBar)).C<UIProgressBar>().foregroundWidget = N("Foreground", loading, typeof(UISprite)).C<UISprite>();
            loading.C<LoadingView>().Auto();
            View("LOADING_OVERLAY_VIEW", typeof(LoadingOverlayView));
            var gameMenu = View("GAME_MENU", typeof(GameMenuView)).C<GameMenuView>();
            gameMenu.containerBackground.SetActive(false);
            gameMenu.InfoPaused.SetActive(false);
            View("GAME_PAUSED_VIEW", typeof(GamePausedView));
            View("CONGRATULATIONS_VIEW", typeof(CongratulationsView));
            View("FINISH_GAME_VIEW", typeof(FinishGameView));
            View("MAGNET_VIEW", typeof(MagnetView)).C<MagnetView>().slider.value = 0f;
            View("FULLSCREEN_BANNER_VIEW", typeof(FullScreenBannerView));
            View("DOWNLOADING_PACKAGES_VIEW", typeof(DownloadingPackagesView));
            GameObject friends = View("FRIENDS_VIEW", typeof(FriendsView), null, false);
            GameObject list = N("friendsList", friends, typeof(FriendsListView));
            N("Grid", N("Scroll", list, typeof(UIPanel), typeof(UIScrollView)), typeof(UIGrid));
            friends.C<FriendsView>().F("friendsList", list.C<FriendsListView>()).Auto();
            View("FRIENDS_LIST_ITEM", typeof(FriendItem));
            L("Title", View("CURRENCY_VIEW", typeof(UIWidget)), "Get more coins");
            View("PopUpOKView", typeof(PopUpOKView));
            View("PopUpNoAdsView", typeof(PopUpNoAdsView));
            View("PopUpYesNoView", typeof(PopUpYesNoView));
            GameObject settings = View("SettingsView", typeof(SettingsView), typeof(GameSettings));
            settings.C<GameSettings>().Auto();
            View("StoreCoinsView", typeof(Game.UI.Trading.StoreCoinsView));
        }

        static GameObject View(string name, Type view, Type extra = null, bool fill = true)
        {
            GameObject go = N(name, null, new[] { typeof(UIWidget), extra ?? view, view }.Distinct().ToArray());
            if (fill && go.GetComponent(view) is MonoBehaviour m && !(m is UIWidget)) m.Auto();
            return Prefab("Prefabs/" + name, go);
        }
    }
}
