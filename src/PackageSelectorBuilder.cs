/*
 * Builds the main package selection screen from the downloaded content catalogue, and creates the
 * showcase and preview pages for a chosen picture set. Awake starts a content fetch when the
 * catalogue has expired. Start then either rebuilds at once or waits up to five seconds for
 * ContentUpdateFetched. Every rebuild goes through UnlockMenuRoutine, which lays out store
 * sections, the MyImages, Started and Completed packages, placeholder packages, ads and the
 * loading screen. Table layout runs in delayed coroutines after the sections are replaced, and
 * user gallery images are added to the MyImages pages one at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using DLC.Downloader;

public class PackageSelectorBuilder : MonoBehaviour
{
    /// <summary>
    /// Pack code that UnlockMenuRoutine opens on the first game run, while the embedded-pack flag
    /// is still unset.
    /// </summary>
    private const string EMBEDED_PACKAGE_NAME = "Flashes";

    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened builder.
    /// </summary>
    public static PackageSelectorBuilder sharedInstance;
    public UIRoot root;
    /// <summary>
    /// When false, one rebuild leaves the loading screen up; UnlockMenuRoutine sets it back to true
    /// at its end, so the setting lasts for a single rebuild.
    /// </summary>
    private bool NeedHideLoadingScreen = true;

    // Таблица всех паков
    public UITable allPackagesHolder;

    // Таблица обычных паков
    public UITable regularPackagesTable;

    public UIScrollView scroll;
    public Transform lastScrollPoint;

    public GameObject MyImagesPanel;

    // Префаб пака. Используется для создания пака любых типов
    [SerializeField]
    private GameObject packagePrefab;

    // Коллекция для обычных паков
    [SerializeField]
    private Transform packagesContainerRegular;

    // Коллекция для спешл паков (первый / лучший)
    [SerializeField]
    private Transform packagesContainerSpecial;

    // Родительский контейнер с секциями паков
    [SerializeField]
    private Transform sectionsContainer;
    private GameObject setSectionPrefab;
    private GameObject bannerSectionPrefab;
    private GameObject bannerPrefab;

    // Префаб окна предварительного просмотра
    [SerializeField]
    private GameObject previewPrefab;

    // Префаб картинки предварительного просмотра
    [SerializeField]
    private GameObject previewImagePrefab;

    // Префаб страницы для паков
    [SerializeField]
    private GameObject pagePrefab;

    // Префаб картинки для главной страницы
    [SerializeField]
    private GameObject puzzleImagePrefab;

    // Родительский контейнер страниц паков
    [SerializeField]
    private UIWidget pagesContainer;
    [SerializeField]
    public Transform packageList;

    [SerializeField]
    private Sprite completedPackageBorderSprite;
    [SerializeField]
    private Sprite startedPackageBorderSprite;

    [SerializeField]
    private Texture2D MyImagesCover;

    [SerializeField]
    private Sprite PackageBorder; //border of cover image

    /// <summary>
    /// Running id given to each section pack during one CreateSections pass; it is reset to 0 at
    /// the start of that pass.
    /// </summary>
    private int _setsCreated = 0;

    /// <summary>
    /// Placeholder cover shown for pictures hidden as locked; loaded from Resources in Awake.
    /// </summary>
    private Texture2D gridLockedPicture;

    public UIManager uiManager;

    private PackageBehavior MyImagesPackage;
    /// <summary>
    /// AddSetToRow flags the package it builds as MyImages when given this id; Started and
    /// Completed use 1 and 2, so they are never flagged.
    /// </summary>
    private int MyImagesPackageId = 100;

    /// <summary>
    /// Placeholder packages labelled "Loading..." that createFakePackages makes when the catalogue
    /// has two or fewer picture sets; AddSetToRow can reuse them in order, tracked by
    /// currentFakePackagePosition.
    /// </summary>
    private GameObject[] fakePackages;
    private int currentFakePackagePosition = 0;

    /// <summary>
    /// Row that receives the placeholder packages: the regular container until CreateSections runs,
    /// then the items list of the last section built.
    /// </summary>
    private Transform lastSectionContainer;

    /// <summary>
    /// True from Awake's fetch until ContentUpdateFetched. The timer below is shared:
    /// WaitForContentFetch counts it down from 5 s, and UnlockMenuRoutine resets it to 0.5 s for
    /// its own wait.
    /// </summary>
    private bool _updateFetchIsInProgress = false;
    // сколько секунд ожидать возможного ответа сервера.
    private float _waitingTimer = 5.0f;

    /// <summary>
    /// Runs before Start, so the fetch flag is already set when Start chooses between rebuilding at
    /// once and waiting.
    /// </summary>
    private void Awake()
    {
        sharedInstance = this;
        uiManager = GetComponent<UIManager>();
        if (DLC.ContentLoader.IsExpired)
        {
            DLC.ContentLoader.Fetch();
            _updateFetchIsInProgress = true;
        }

        gridLockedPicture = Resources.Load(@"Textures/UI/locked_image_small") as Texture2D;

        // Section and banner prefabs come from Resources rather than the inspector;
        // getSectionPrefabBySectionType and CreateSections depend on them being loaded here.
        setSectionPrefab = Resources.Load("Prefabs/SectionPrefab") as GameObject;
        bannerSectionPrefab = Resources.Load("Prefabs/BannerSectionPrefab") as GameObject;
        bannerPrefab = Resources.Load("Prefabs/BannerPrefab") as GameObject;

        changeScreenSize();
    }

	/// <summary>
	/// Stops this builder's pending waits and delayed layout coroutines.
	/// </summary>
	void OnDestroy()
	{
		StopAllCoroutines();
	}


	void Start()
    {
        // Placeholder packages go to the regular row unless CreateSections later builds sections.
        lastSectionContainer = packagesContainerRegular.transform;
        currentFakePackagePosition = 0;
        // The loading screen stays up until UnlockMenuRoutine hides it or hands control to the
        // package click handler.
        LoadingScreen.Instance.ShowLoadingScreen();
        if (!_updateFetchIsInProgress)
        {
            UnlockMenu();
        }
        else
        {
			StartCoroutine(WaitForContentFetch());
        }
    }

    /// <summary>
    /// Counts the shared timer down one frame at a time. If ContentUpdateFetched clears the flag
    /// first, the loop ends and nothing more happens here, because that callback has already
    /// rebuilt. If five seconds pass with the flag still set, the menu is built from the content
    /// already on hand.
    /// </summary>
    private IEnumerator WaitForContentFetch()
    {
        while (_waitingTimer > 0.0f && _updateFetchIsInProgress)
        {
            _waitingTimer -= Time.deltaTime;
			yield return null;
        }
        if (_updateFetchIsInProgress)
        {
            UnlockMenu();
        }
    }

    /// <summary>
    /// Clearing the flag before rebuilding makes WaitForContentFetch exit without a rebuild of its
    /// own.
    /// </summary>
    public void ContentUpdateFetched()
    {
        _updateFetchIsInProgress = false;
        UnlockMenu();
    }

    private void UnlockMenu()
    {
        StartCoroutine(UnlockMenuRoutine());
    }

    /// <summary>
    /// Public rebuild entry point. Passing false keeps the loading screen showing after this
    /// rebuild, except where the last-opened-pack branch in UnlockMenuRoutine hides it.
    /// </summary>
    public void RebuildBackageBuilder(bool NeedHideLoadingScreen = true)
    {
        this.NeedHideLoadingScreen = NeedHideLoadingScreen;
        StartCoroutine(UnlockMenuRoutine());
    }

    /// <summary>
    /// Rebuilds the whole selector. It first waits up to 0.5 s, one frame at a time, for
    /// LocalTextureLoader to finish its active texture requests. It then builds in a fixed order:
    /// sections, removal of the old special packages, the MyImages package, Started and Completed,
    /// then placeholders, so each row is appended in that order. The package storage, startup pack,
    /// ads and special grid width are updated only after the packages exist.
    /// </summary>
    private IEnumerator UnlockMenuRoutine()
    {
        _waitingTimer = 0.5f;
        while (_waitingTimer > 0.0f && LocalTextureLoader.ActiveRequests > 0)
        {
            _waitingTimer -= Time.deltaTime;
            yield return null;
        }

        CreateSections();
        DestroySpecialPackages();

        // Create MyImages before specials
        MyImagesGallery.CreateMyImagesPackage();
        AddMyImagesPackageToRow();
        CreateSpecialPackages();

        // Runs after CreateSections so that lastSectionContainer already points at the last
        // section's items list.
        createFakePackages();

        uiManager.UpdatePackageStorage();

        // если есть флаг первого запуска и эмбеденный пак ещё не открывался
        if (Assets.Scripts.Shared.Statistics.Statistics.IsFirstGameRun && !Assets.Scripts.Shared.Statistics.Statistics.IsEmbededPackageOpen)
        {
            // The flag is set at once, so later rebuilds skip this step for as long as the flag
            // stays set.
            PackageCodeKeeper.LastPackageCode = EMBEDED_PACKAGE_NAME;
            Assets.Scripts.Shared.Statistics.Statistics.IsEmbededPackageOpen = true;
        }

        // Reopens the last pack only when a click handler is registered and the code is in the
        // regular catalogue. When the set's files are found, the handler is invoked and the
        // loading screen is left to it. Otherwise the screen is hidden, even if
        // NeedHideLoadingScreen is false.
        if (!string.IsNullOrEmpty(PackageCodeKeeper.LastPackageCode) &&
            PackageBehavior._PackageClicked != null &&
            DLC.Content.Regular.ContainsKey(PackageCodeKeeper.LastPackageCode))
        {
            DLC.PictureSet set = DLC.Content.GetPictureSet(PackageCodeKeeper.LastPackageCode);

            if (set != null && set.FilesFound)
            {
                PackageBehavior._PackageClicked.Invoke(PackageCodeKeeper.LastPackageCode);
            }
            else
            {
                LoadingScreen.Instance.HideLoadingScreen();
            }
        }
        else
        {
            if (NeedHideLoadingScreen)
            {
                LoadingScreen.Instance.HideLoadingScreen();
            }
        }

        // добавлено избавление от admob если куплен no ads
        if (FeatureManager.UsedFeature.ContainsKey(FeatureManager.AVAILABLE_SDK.ADMOB) &&
            AdsDestroyer.isNoAdsPurchased() &&
            ManagerAdMob.getInstance() != null)
        {
            // With AdMob in use and no-ads purchased, the AdMob manager object is destroyed; the
            // banner below is shown only when no-ads has not been bought.
            Destroy(ManagerAdMob.getInstance().gameObject);
        }

        if (MmediaBanner.Instance != null && !AdsDestroyer.isNoAdsPurchased())
        {
            MmediaBanner.Instance.showBanner();
        }

        // уведмляем спешн пак контейнер чтобы он скорректировал ширину грида если есть нехватка картинок
        UIManager.Instance.SpecialPackageContainer.UpdateSpecialPackagesGridWidth();

        CrystalsPromoButtonBehavior.ShowPromoBehavior();
        // Restores the default so that a later rebuild hides the loading screen unless told
        // otherwise.
        NeedHideLoadingScreen = true;

        GCCollector.GCCollect();
    }

    /// <summary>
    /// On screens flagged by ScreenSizeHelper, fixes the UIRoot's manual height at 600 and rescales
    /// the UI at once.
    /// </summary>
    private void changeScreenSize()
    {
        if (ScreenSizeHelper.NeedChangeScreenSize())
        {
            root.manualHeight = 600;
            root.UpdateScale();
        }
    }

    /// <summary>
    /// Re-enables every BoxCollider on active objects under the packages table; colliders on
    /// inactive objects are not found and stay as they are.
    /// </summary>
    public void UpdateBoxColliders()
    {
        BoxCollider[] boxColliders = allPackagesHolder.GetComponentsInChildren<BoxCollider>();                
        foreach (var item in boxColliders)
        {
            item.enabled = true;
        }
    }
    
    /// <summary>
    /// Forwards to the gallery only when the argument is exactly "true", case-sensitive; any other
    /// text, including "True", is ignored.
    /// </summary>
    public void IsImageFromGalleryChosen (string Sucsess)
     {
         if(Sucsess.Equals("true")){
             MyImagesGallery.Instance.IsImageFromGalleryChosen ();
         }
     }

    /// <summary>
    /// Adds the MyImages package to the special row using the MyImages id, then replaces its cover
    /// with the inspector cover texture and border sprite.
    /// </summary>
    private void AddMyImagesPackageToRow()
    {
        MyImagesPackage = AddSetToRow(MyImagesPackageId, DLC.Content.MyImages, packagesContainerSpecial);
        MyImagesPackage.SetCoverImageTexture(this.MyImagesCover, PackageBorder);
    }

    /// <summary>
    /// With three or more picture sets nothing is created, and the fakePackages array keeps its
    /// previous value.
    /// </summary>
    private void createFakePackages()
    {
        if (DLC.Content.Instance.PictureSets.Count <= 2)
        {
            fakePackages = new GameObject[2];
            for (int i = 0; i < fakePackages.Length; i++)
            {
                fakePackages[i] = NGUITools.AddChild(lastSectionContainer.gameObject, packagePrefab);
                fakePackages[i].GetComponent<UIButton>().enabled = false;

                fakePackages[i].GetComponentInChildren<UILabel>().text = "Loading...";
            }
        }
    }

    /// <summary>
    /// True when any active PackageBehavior under the UI manager has the given alias, so saves are
    /// kept only for packs currently on screen. Each call walks the whole hierarchy, once per saved
    /// game in CreateSpecialPackages.
    /// </summary>
    private bool IsSaveAllowedToLoad(string Alias)
    {
        PackageBehavior[] packages = uiManager.GetComponentsInChildren<PackageBehavior>();
        if (packages != null)
        {
            foreach (var package in packages)
            {
                if (package.GetAlias.Equals(Alias))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Builds the Started and Completed rows from the saved games. Each call creates new, empty
    /// sets, so pictures from an earlier rebuild are not carried over; with no saves at all it
    /// returns before that, leaving the previous sets in DLC.Content. Each save is matched to its
    /// picture by pack code and image index, and is dropped if the pack is not on screen or the
    /// picture is unknown. A picture with a completed save at one difficulty and an unfinished save
    /// at another ends up in both sets.
    /// </summary>
    public void CreateSpecialPackages()
    {
        SavedGameFile[] games = SaveGameManager.LoadSavedGamesList().ToArray();

        if (games.Length == 0)
        {
            return;
        }

        DLC.Content.Started = new DLC.PictureSet("Started", DLC.PictureSetType.STARTED);
        DLC.Content.Completed = new DLC.PictureSet("Completed", DLC.PictureSetType.COMPLETED);

        if (DLC.Content.Started != null && DLC.Content.Completed != null)
        {
            foreach (SavedGameFile savedGame in games)
            {
                DLC.Picture current = DLC.Content.GetPictureByAliasAndIndex(savedGame.packageCode, savedGame.image);
                if (IsSaveAllowedToLoad(savedGame.packageCode) &&
                    current != null)
                {
                    if (DLC.Content.MyImages != null && savedGame.packageCode.Equals("MyImages"))
                    {
                        current.IsStrictlyFree = true;
                    }

                    if (savedGame.completed)
                    {
                        // Status is set per difficulty, so the save's difficulty picks which entry
                        // changes.
                        current.SetStatus(savedGame.difficulty, DLC.PictureStatusState.COMPLETED);
                        DLC.Content.Completed.AddPicture(current);
                    }
                    else
                    {
                        current.SetStatus(savedGame.difficulty, DLC.PictureStatusState.STARTED);
                        DLC.Content.Started.AddPicture(current);
                    }

                    // Creates the rotation map when it is absent so that SetRotationState below
                    // has a dictionary to write to.
                    if (current.PieceRotation == null)
                    {
                        current.PieceRotation = new SerializableDictionary<int, bool>();
                    }
                    current.SetRotationState(savedGame.difficulty, savedGame.rotation);
                }
            }


            // A row is added only for a set that received pictures, and each of the two rows gets
            // its own border sprite.
            if (DLC.Content.Started.Pictures.Length > 0)
            {
                DLC.Content.Started.UpdateStatus();
                PackageBehavior startedPackage = AddSetToRow(1, DLC.Content.Started, packagesContainerSpecial);
                startedPackage.ChangeBorderSprite(startedPackageBorderSprite);
            }

            if (DLC.Content.Completed.Pictures.Length > 0)
            {
                DLC.Content.Completed.UpdateStatus();
                PackageBehavior completedPackage = AddSetToRow(2, DLC.Content.Completed, packagesContainerSpecial);
                completedPackage.ChangeBorderSprite(completedPackageBorderSprite);
            }
        }
    }

    /// <summary>
    /// Picture-set sections use the set section prefab; every other content type falls through to
    /// the banner section prefab.
    /// </summary>
    private GameObject getSectionPrefabBySectionType(DLC.StoreSectionContentType type)
    {
        switch (type)
        {
            case DLC.StoreSectionContentType.PICTURE_SET:
                {
                    return setSectionPrefab;
                }
            default:
                {
                    return bannerSectionPrefab;
                }
        }

    }

    /// <summary>
    /// DestroyImmediate removes the packages within this call, unlike Destroy, so the container is
    /// empty before the new MyImages, Started and Completed packages are appended.
    /// </summary>
    private void DestroySpecialPackages ()
    {
        PackageBehavior[] specialPackages = packagesContainerSpecial.GetComponentsInChildren<PackageBehavior>();
        for (int i = 0; i < specialPackages.Length; i++)
        {
            DestroyImmediate(specialPackages[i].gameObject);
        }
    }

    /// <summary>
    /// Replaces all store sections with ones built from the current catalogue, in the order
    /// produced by sorting the StoreSection values. Old section objects are recognised by their
    /// SectionBehaviour, so other children of the container survive. Each new section gets its
    /// packages and then its banners. The table layout and the scroll reset run later from
    /// coroutines, after the deferred Destroy calls have taken effect.
    /// </summary>
    public void CreateSections()
    {
        DLC.Content.Instance.RemovePreCompiledContentFromInstance();
        List<DLC.StoreSection> sections = DLC.Content.Instance.StoreSections.Values.ToList();
        sections.Sort();
        _setsCreated = 0;

        // чистим таблицу с секциями от секций ( оставшихся от предыдущей сессии )
        foreach (Transform item in sectionsContainer.transform)
        {
            if (item.gameObject.GetComponent<SectionBehaviour>() != null)
            {
                Destroy(item.gameObject);
            }
        }


        foreach (DLC.StoreSection section in sections)
        {
            //По типу контента нужно создавать соответствующую секцию
            GameObject sectionPrefab = getSectionPrefabBySectionType(section.ContentType);
            GameObject newSectionObj = NGUITools.AddChild(sectionsContainer.gameObject, sectionPrefab);
            newSectionObj.name = section.SectionUIObjectName;

            SectionBehaviour newSection = newSectionObj.GetComponent<SectionBehaviour>();
            newSection.SetSectionProperties(section.Name, section.AlwaysShowInFilter, section.ContentType);
            CreatePackages(newSection, section);
            BannerLayout bannerLayout = new BannerLayout(bannerPrefab);
            bannerLayout.CreateBanners(newSection, section);
            // Left pointing at the last section built; createFakePackages adds its placeholders
            // there.
            lastSectionContainer = newSection.itemsList;
        }

        UpdateSectionsTable();
        StartCoroutine(ResetScrollPosition());
    }

    /// <summary>
    /// Immediate relayout. Every grid, including grids on inactive objects, is repositioned first
    /// so that the tables measure current sizes. The tables are then repositioned with banner text
    /// hidden, and the scroll view is reset to its start.
    /// </summary>
    public void UpdatePackagesHolder()
    {
        UIGrid[] grids = allPackagesHolder.GetComponentsInChildren<UIGrid>(true);
        foreach (UIGrid grid in grids)
        {
            grid.Reposition();
        }

        DisableBannerText(true);

        // Moving the marker to the last sibling keeps it after every section in the table's child
        // order.
        lastScrollPoint.SetAsLastSibling();
        allPackagesHolder.Reposition();
        regularPackagesTable.Reposition();

        DisableBannerText(false);

        scroll.ResetPosition();
    }

    // новое поведение если вызывать метод в одном кадре -- то баннер перекрывается системной плашкой с ошибкой ( ошибка в самом нгуи, пришлось пойти на эти неудобства потому что секции пропадали на моторолах х2, х3 или х2а )
    public void UpdateSectionsTable(float initDelay = 0.1f, float rebuildingDelay = 0.5f)
    {
        StartCoroutine(UpdateTableCoroutine(initDelay, rebuildingDelay));
    }

    /// <summary>
    /// Toggles only active UILabels named "Banner Text" under this object, since
    /// GetComponentsInChildren skips inactive ones; any exception in the loop is swallowed so that
    /// layout continues.
    /// </summary>
    private void DisableBannerText(bool needDisable)
    {
        try
        {
            UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
            foreach (var item in labels)
            {
                if (item.gameObject.name.Equals("Banner Text"))
                {
                    item.enabled = !needDisable;
                }
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Same table relayout as UpdatePackagesHolder, without the grid pass, run after initDelay.
    /// After a further rebuildingDelay, the scroll view is pulled back inside its bounds with
    /// animation instead of being reset; with the defaults that happens 0.6 s after the call.
    /// </summary>
    private IEnumerator UpdateTableCoroutine(float initDelay = 0.1f, float rebuildingDelay = 0.5f)
    {
        yield return new WaitForSeconds(initDelay);

        DisableBannerText(true);

        lastScrollPoint.SetAsLastSibling();
        allPackagesHolder.Reposition();
        regularPackagesTable.Reposition();

        DisableBannerText(false);

        yield return new WaitForSeconds(rebuildingDelay);
        scroll.RestrictWithinBounds(false);
    }

    /// <summary>
    /// With the default delays this runs after the 0.1 s table relayout started by CreateSections.
    /// </summary>
    private IEnumerator ResetScrollPosition()
    {
        yield return new WaitForSeconds(0.2f);
        scroll.ResetPosition();
    }

    /// <summary>
    /// Fills a picture-set section's items list with one package per set that is non-null and
    /// ShouldBeDisplayed, taking ids from the shared _setsCreated counter. For example, a first
    /// section with three shown sets uses ids 0 to 2, and the next section continues at 3. Banner
    /// sections are left untouched. The section is shown and realigned when its list has children,
    /// and deactivated otherwise.
    /// </summary>
    public void CreatePackages(SectionBehaviour uiSection, DLC.StoreSection section)
    {
        if (section.ContentType != DLC.StoreSectionContentType.PICTURE_SET)
        {
            return;
        }

        foreach (Transform child in uiSection.itemsList)
        {
            Destroy(child.gameObject);
        }

        List<DLC.PictureSet> sets = section.PictureSets;

        foreach (DLC.PictureSet set in sets)
        {
            if (set != null && set.ShouldBeDisplayed)
            {
                // The counter starts again at each build of the sections, so no section pack
                // reaches 100, the MyImages id.
                AddSetToRow(_setsCreated++, set, uiSection.itemsList);
            }
        }

        if (uiSection.itemsList.childCount > 0)
        {
            uiSection.gameObject.SetActive(true);
            uiSection.UpdateAligment();
        }
        else
        {
            uiSection.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Creates or reuses a package object for a set. With isPackageFake true and a placeholder
    /// left, the next placeholder is re-enabled and used in place; otherwise a new package is added
    /// under row. Status is refreshed before SetPackageInfo so that the package shows the set's
    /// current state.
    /// </summary>
    private PackageBehavior AddSetToRow(int id, DLC.PictureSet set, Transform row, bool isPackageFake = false)
    {
        GameObject go = null;
        if (isPackageFake && fakePackages.Length > currentFakePackagePosition)
        {
            go = fakePackages[currentFakePackagePosition];
            go.GetComponent<UIButton>().enabled = true;

            currentFakePackagePosition++;
        }
        else
        {
            go = NGUITools.AddChild(row.gameObject, packagePrefab);
        }

        PackageBehavior p = go.GetComponent<PackageBehavior>();
        if (id == MyImagesPackageId)
        {
            p.isPackageMyimages = true;
        }

        set.UpdateStatus();
        p.SetPackageInfo(set);
        return p;
    }

    /// <summary>
    /// Returns the first active PageBehaviour under the pages container whose code matches exactly;
    /// returns null for a null or empty code, or when nothing matches.
    /// </summary>
    public PageBehaviour getPageByCode(string code)
    {
        if (!string.IsNullOrEmpty(code))
        {
            PageBehaviour[] pages = pagesContainer.gameObject.GetComponentsInChildren<PageBehaviour>();
            foreach (var page in pages)
            {
                if (page.code == code)
                {
                    return page;
                }
            }
            return null;
        }
        else
        {
            return null;
        }
    }

    public GameObject CreatePage<T>(string alias)
    {
        return CreatePage<T>(DLC.Content.GetPictureSet(alias));
    }

    /// <summary>
    /// Picks the page kind from the type argument: a showcase page for ShowcasePageBehaviour, with
    /// MyImages handling when the alias is "MyImages"; a preview page for PreviewPageBehaviour;
    /// null for any other type.
    /// </summary>
    public GameObject CreatePage<T>(DLC.PictureSet pictureSet)
    {
        if (typeof(T) == typeof(ShowcasePageBehaviour))
        {
            return CreateShowcase(pictureSet, pictureSet.Alias == "MyImages");
        }
        if (typeof(T) == typeof(PreviewPageBehaviour))
        {
            return CreatePreview(pictureSet, false);
        }
        return null;
    }

    /// <summary>
    /// Adds a page named "Page_" plus the alias, then finds its content holder by a hierarchy path
    /// built from that name, so the name must be set first. The page's listener gets the count of
    /// available pictures, and each picture is added with a 1-based index, for example positions 1
    /// to 4 for four pictures. With no available pictures the page is returned empty.
    /// </summary>
    private GameObject CreateShowcase(DLC.PictureSet pictureSet, bool isPackageMyImages)
    {
        GameObject container = NGUITools.AddChild(pagesContainer.cachedGameObject, pagePrefab);
        container.name = "Page_" + pictureSet.Alias;

        ShowcasePageBehaviour page = container.GetComponent<ShowcasePageBehaviour>();
        GameObject puzzleContainer = GameObject.Find(container.name + "/Page Scroller/Page Scroller Content");
        page.SetPageInfo(pictureSet.Alias);

        page.isMyImagesPackageActive = isPackageMyImages;

        int avalSize = pictureSet.AvailableSize;
        if (pictureSet != null && avalSize > 0)
        {
            page.SetListener(avalSize, uiManager.gameObject);
            for (int z = 0; z < avalSize; z++)
            {
                DLC.Picture pic = pictureSet.GetAvailablePicture(z);
                addImgToScene(pictureSet.Alias, pic, puzzleContainer, z + 1);
            }
        }

        return container;
    }

    // isPreviewGrid - true means that current page is downloaded from preview panel on main screen so here we change image color instead of opening panel
    public GameObject CreatePreview(DLC.PictureSet pictureSet, bool isPreviewGrid)
    {
        GameObject previewContainer = NGUITools.AddChild(pagesContainer.cachedGameObject, previewPrefab);
        previewContainer.name = "Page_" + pictureSet.Alias;

        PreviewPageBehaviour page = previewContainer.GetComponent<PreviewPageBehaviour>();
        GameObject puzzleContainer = GameObject.Find(previewContainer.name + "/Preview Scroller/Preview Scroller Content");
        UIScrollView scrollContainer = GameObject.Find(previewContainer.name + "/Preview Scroller").GetComponent<UIScrollView>();

        if (!isPreviewGrid)
        {
            page.SetPageInfo(pictureSet.Alias);
        }

        page.Description = pictureSet.Description;

        for (int i = 0; i < pictureSet.AvailableSize; i++)
        {
            GameObject puzzle = PreviewImageGameobject(puzzleContainer, pictureSet.GetAvailablePicture(i), i + 1, pictureSet.HideLocked);
            UIDragScrollView dragScrollView = puzzle.AddComponent<UIDragScrollView>();
            dragScrollView.scrollView = scrollContainer;

            if (pictureSet.IsPaid && pictureSet.CouldBePurchased && pictureSet.GetAvailablePicture(i).IsStrictlyFree && !pictureSet.SuppressStatusPaid)
            {
                puzzle.SendMessage("ShowMarker", 0, SendMessageOptions.DontRequireReceiver);
            }

            if (!isPreviewGrid && 
                pictureSet.IsPaid && 
                pictureSet.CouldBePurchased &&
                !pictureSet.HasFreePictures && 
                !pictureSet.HideLocked)
            {
                RequeredPurchaseOnImage(puzzle);
            }
        }

        return previewContainer;
    }

    /// <summary>
    /// The button tweens the image widget on press, and the click looks up PreviewImageBehaviour at
    /// click time to open the full-screen view.
    /// </summary>
    private void RequeredPurchaseOnImage(GameObject img)
    {
        UIButton btn = img.AddComponent<UIButton>();
        btn.tweenTarget = img.GetComponent<PreviewImageBehaviour>().image.cachedGameObject;
        btn.onClick.Add(new EventDelegate(delegate() { img.GetComponent<PreviewImageBehaviour>().CreateFullScreen(); }));
    }

    /// <summary>
    /// Shows the real cover when locks are not hidden, when the picture is free, or when the set is
    /// paid but cannot be bought; otherwise it shows the locked placeholder loaded in Awake. The
    /// collider is then resized to fit the widget.
    /// </summary>
    private GameObject PreviewImageGameobject(GameObject parent, DLC.Picture picture, int position, bool hideLocked = false)
    {
        GameObject img = NGUITools.AddChild(parent, previewImagePrefab);
        PreviewImageBehaviour ib = img.GetComponent<PreviewImageBehaviour>();
        if (!hideLocked || picture.IsFree || (hideLocked && picture.PictureSet.IsPaid && !picture.PictureSet.CouldBePurchased))
        {
            ib.SetImageInfo(position, picture.CoverPath, picture.ExternalCoverPath);
        }
        else
        {
            ib.SetImageInfo(position, gridLockedPicture);
        }
        img.GetComponent<UIWidget>().ResizeCollider();
        return img;
    }

    /// <summary>
    /// Adds one gallery image to the in-memory MyImages set and to the open MyImages pages. The
    /// buttons panel animation plays only when the set was empty before this image. Positions come
    /// from the set size after adding, so with two images already present the new one lands at
    /// position 3 on both the showcase and the preview page. An active page that has faded fully
    /// out is made visible again.
    /// </summary>
    public void addImageToMyImagesPackage(int index, string CoverPath)
    {
        // Play showing animation of the whole panel with image galery button
        if (DLC.Content.MyImages.Size == 0)
        {
            GetComponent<Animation>().Play("ShowButtonsPanel");
        }

        // Add image in memory
        DLC.Picture pic = new DLC.Picture("MyImages", index);
        pic.IsStrictlyFree = true;
        DLC.Content.MyImages.AddPicture(pic);
        DLC.Content.MyImages.UpdatePicturesAvailability();

        // Add image in scene
        addMyImageToScene("MyImages", pic);

        // Add in preview screen
        uiManager.previewPageHelper.UpdatePreviewPage();
        if (uiManager.previewPageHelper.GetPreviewPageParent() != null)
        {
            uiManager.previewPageHelper.AddImage(PreviewImageGameobject(uiManager.previewPageHelper.GetPreviewPageParent(), pic, DLC.Content.MyImages.Size));
        }

        AnimatedAlpha alpha = uiManager.ActivePage.GetComponent<AnimatedAlpha>();
        if (alpha != null && alpha.alpha == 0)
        {
            alpha.alpha = 1;
        }
    }
    private void addMyImageToScene(string PackageCode, DLC.Picture picture)
    {
        // Requires the MyImages showcase page to exist, found by the name that CreateShowcase
        // gives it.
        GameObject showcasePageGO = GameObject.Find("Page_MyImages");
        ShowcasePageBehaviour showcasePage = showcasePageGO.GetComponent<ShowcasePageBehaviour>();
        GameObject puzzleContainer = GameObject.Find(showcasePageGO.name + "/Page Scroller/Page Scroller Content");
        // The listener is set for the first image. This method is called after the add, so the
        // size is 1 then.
        if (DLC.Content.MyImages.Size <= 1)
        {
            showcasePage.SetListener(DLC.Content.MyImages.Size, uiManager.gameObject);
        }
        addImgToScene(PackageCode, picture, puzzleContainer, DLC.Content.MyImages.Size);

        showcasePage.RepositionPackageGrid();

        showcasePage.scrollSnap.UpdateTextureManager();
        showcasePage.scrollSnap.UpdateSnapinfo(DLC.Content.MyImages.Size);
    }

    /// <summary>
    /// Adds one puzzle image to a showcase scroller and skips null pictures. The set is looked up
    /// again from the picture's own alias. The purchase marker follows the same rule as in
    /// CreatePreview, and the texture is dynamic under the same rule PreviewImageGameobject uses
    /// for showing the real cover.
    /// </summary>
    private void addImgToScene(string PackageCode, DLC.Picture picture, GameObject pageScroller, int index)
    {
        if (picture != null)
        {
            GameObject img = NGUITools.AddChild(pageScroller, puzzleImagePrefab);
            ImageBehavior ib = img.GetComponent<ImageBehavior>();
            DLC.PictureSet pictureSet = DLC.Content.GetPictureSet(picture.PictureSetAlias);
            bool isRequeiredPurchaseMarkerNeeded = pictureSet.CouldBePurchased && picture.IsStrictlyFree && pictureSet.IsPaid && !pictureSet.SuppressStatusPaid;
            ib.IsTextureDynamic = !pictureSet.HideLocked || picture.IsFree || (pictureSet.HideLocked && pictureSet.IsPaid && !pictureSet.CouldBePurchased);
            ib.SetImageInfo(PackageCode, index, 0, picture.SpritePath, isRequeiredPurchaseMarkerNeeded);
            ib.ImageFileIndex = picture.ImageFileIndex;
            ib.Description = picture.Description;
        }
    }
}
