/*
 * Drives one package tile: the name, cover, ribbon, favorite flag, cost and status of a single
 * picture set alias. SetPackageInfo fills the tile. If the cover file is missing, it starts a
 * download whose success is broadcast through UIManager.OnCoverDownloaded, so the matching tile
 * then requests the cover from LocalTextureLoader. While a tile is enabled it listens to shared
 * static actions, and each handler filters by alias, so one broadcast updates only the matching
 * tile. LocalTextureLoaded receives the filled UITextures, caches the cover and ribbon textures
 * and positions the ribbon, and OnDestroy destroys those cached textures.
 */
using System;

using System.Collections.Generic;

using DLC;
using DLC.Downloader;
using Fabric.Crashlytics;
using UnityEngine;
using Diagnostics = System.Diagnostics;

public class PackageBehavior : MonoBehaviour, IHaveTexture
{
    private delegate void TextureLoaded();

    /// <summary>
    /// Static hooks shared by every tile; invoking one reaches all enabled tiles, and each handler
    /// then compares the alias.
    /// </summary>
    public static Action<PictureSet> _UpdatePackageStatus;
    public static Action<string> _UpdateCost;
    public static Action<PictureSet> _PictureSetInfoUpdated;
    public static Action<string> _PackageClicked;

    private string _alias;
    private string _name = string.Empty;

    public GameObject pageObject;
    public PageBehaviour page;

    [SerializeField] private UI2DSprite border;
    [SerializeField] private UILabel text;
    [SerializeField] private UITexture packageCoverImage;

    private Texture CashedCoverTexture;
    private Texture CashedRibbonTexture;

    [SerializeField] private PackageStatusBehaviour _status;

    private PictureSetType setType;
    private bool _isPackageFavorite;
    public bool isPackageAvailable
    {
        get { return _status.packageStatus == PictureSetStatus.AVAILABLE; }
    }

    public bool PackageFavorite
    {
        get { return _isPackageFavorite; }
    }

    [SerializeField] private UITexture _ribbonImage;
    private UIWidget _ribbonWidget;

    private string _texturePath;
    private StoreCoverRibbon _ribbon;

    public bool isPackageMyimages;

    private PackageBehavior instance;

    void Awake()
    {
        instance = this;

        // UITexture derives from UIWidget, so this is the same component, kept as a widget for
        // anchoring and sizing the ribbon.
        _ribbonWidget = _ribbonImage;

        gameObject.GetComponent<UIWidget>().depth = 10;
    }

    void OnEnable()
    {
        _UpdatePackageStatus += UpdatePackageStatus;
        _PictureSetInfoUpdated += PictureSetInfoUpdated;
        _UpdateCost += UpdateCost;
        _PackageClicked += PackageClicked;

        UIManager.OnCoverDownloaded += CoverTextureReady;
    }

    void OnDisable()
    {
        _UpdatePackageStatus -= UpdatePackageStatus;
        _UpdateCost -= UpdateCost;
        _PictureSetInfoUpdated -= PictureSetInfoUpdated;
        _PackageClicked -= PackageClicked;

        UIManager.OnCoverDownloaded -= CoverTextureReady;
    }

    void OnDestroy()
    {
        // Only this tile's handlers leave the shared static actions; the other tiles keep theirs.
        _UpdatePackageStatus -= UpdatePackageStatus;
        _UpdateCost -= UpdateCost;
        _PictureSetInfoUpdated -= PictureSetInfoUpdated;
        _PackageClicked -= PackageClicked;

        UIManager.OnCoverDownloaded -= CoverTextureReady;

        _ribbon = null;
        if (border != null && border.sprite2D != null)
        {
            border.sprite2D = null;
        }

        border = null;

        if (packageCoverImage != null && packageCoverImage.mainTexture != null)
        {
            packageCoverImage.mainTexture = null;
        }

        packageCoverImage = null;

        if (_ribbonImage != null && _ribbonImage.mainTexture != null)
        {
            _ribbonImage.mainTexture = null;
        }

        _ribbonImage = null;

        NGUITools.Destroy(CashedCoverTexture);
        NGUITools.Destroy(CashedRibbonTexture);
    }

    public void AssignPage(GameObject po)
    {
        pageObject = po;
        page = pageObject.GetComponent<PageBehaviour>();
    }

    public string getTexturePath()
    {
        return _texturePath;
    }

    public string PackageName
    {
        get { return _name; }
        set
        {
            _name = value;
            text.text = _name;
        }
    }

    public string GetAlias
    {
        get { return _alias; }
    }

    /// <summary>
    /// _alias must be set before UpdateSelfCost, ChangePackageFavoriteState and SetPackageStatus,
    /// because each looks up or compares by it; ChangePackageFavoriteState calls _alias.Equals and
    /// would throw while _alias is null.
    /// </summary>
    public void SetPackageInfo(PictureSet set)
    {
        gameObject.name = "Package " + set.Alias;

        _alias = set.Alias;
        setType = set.PictureSetType;
        PackageName = set.Name;
        _texturePath = set.CoverPath;

        UpdateRibbon(set.CoverRibbon);

        UpdateSelfCost();
        ChangePackageFavoriteState(_alias, set.PackageFavorite);
        SetPackageStatus(set.Alias, set.Status);

        if (set.isCoverAvailable)
            UpdateCoverSprite();
        else
        {
            // A missing cover is downloaded to set.CoverPath. On success the path is broadcast,
            // and CoverTextureReady on the tile whose _texturePath matches loads it; a failed
            // download leaves the cover empty.
            MonoDownloader.Instance.StartDownload(set.ExternalCoverPath, set.CoverPath, delegate(DownloaderTask task)
            {
                if (task.IsSuccesfull && UIManager.OnCoverDownloaded != null)
                {
                    UIManager.OnCoverDownloaded(set.CoverPath);
                }
            });
        }
    }

    private void PictureSetInfoUpdated(PictureSet set)
    {
        if (set.Alias == _alias)
        {
            PackageName = set.Name;
            setType = set.PictureSetType;
            UpdateSelfCost();
        }
    }

    public void CoverTextureReady(string coverPath)
    {
        if (coverPath == _texturePath)
        {
            UpdateCoverSprite();
        }
    }

    /// <summary>
    /// A null ribbon, or one with an empty image URL, leaves _ribbon and the ribbon image as they
    /// were.
    /// </summary>
    public void UpdateRibbon(StoreCoverRibbon ribbon)
    {
        if (ribbon != null && !String.IsNullOrEmpty(ribbon.ImageURL))
        {
            _ribbon = ribbon;

            LocalTextureLoader.RequestTexture(this, ribbon.ImageURL, _ribbonImage, true, ribbon.RibbonColor);
        }
    }

    public void UpdateCoverSprite()
    {
        UpdateCoverSprite(_texturePath);
    }

    /// <summary>
    /// My-images tiles request no cover here; they get theirs through SetCoverImageTexture or
    /// UpdateCoverSprite(Sprite).
    /// </summary>
    public void UpdateCoverSprite(string texturePath)
    {
        if (!isPackageMyimages)
        {
            if (!String.IsNullOrEmpty(texturePath))
            {
                LocalTextureLoader.RequestTexture(this, texturePath, packageCoverImage);
            }
        }
    }

    public void UpdateCoverSprite(Sprite cover)
    {
        packageCoverImage.mainTexture = cover.texture;
    }

    /// <summary>
    /// Reports loaded once LocalTextureLoaded has cached a cover texture.
    /// </summary>
    bool IHaveTexture.TextureLoaded() { return CashedCoverTexture != null; }
    public bool Visible() { return gameObject.activeInHierarchy; }

    /// <summary>
    /// victims holds the UITextures the loader filled. The cover and ribbon textures are read back
    /// from them for caching, and the ribbon is laid out only when its widget is in the list. The
    /// check on this relies on Unity's overloaded equality, which treats a destroyed component as
    /// null.
    /// </summary>
    public void LocalTextureLoaded(List<UITexture> victims)
    {
        try
        {
            if (this != null && packageCoverImage != null && _ribbonImage != null && victims != null)
            {
                Texture coverTexture = LocalTextureLoader.GetTextureFromVictims(victims, packageCoverImage);
                if (coverTexture != null)
                {
                    CashedCoverTexture = coverTexture;
                }

                Texture ribbonTexture = LocalTextureLoader.GetTextureFromVictims(victims, _ribbonImage);

                if (ribbonTexture != null)
                {
                    CashedRibbonTexture = ribbonTexture;
                }

                foreach (UITexture uiTexture in victims)
                {
                    if (uiTexture == _ribbonImage)
                    {
                        if (_ribbonWidget == null)
                        {
                            _ribbonWidget = _ribbonImage;
                            if (_ribbonWidget == null)
                            {
                                Crashlytics.RecordCustomException("PackageBehavior LocalTextureLoaded",
                                    "_ribbonWidget is null", new Diagnostics.StackTrace());

                                return;
                            }
                        }

                        // Anchors the ribbon at _ribbon.Position from the left and bottom, then
                        // sizes it to half the texture's pixels: a 200x80 texture gives a 100x40
                        // widget.
                        if (_ribbon != null && _ribbonWidget.leftAnchor != null)
                        {
                            _ribbonWidget.leftAnchor.Set(0, _ribbon.Position.x);
                            _ribbonWidget.bottomAnchor.Set(0, _ribbon.Position.y);

                            _ribbonWidget.ResetAndUpdateAnchors();

                            _ribbonWidget.SetDimensions(_ribbonImage.mainTexture.width / 2,
                                _ribbonImage.mainTexture.height / 2);

                            _ribbonWidget.Update();
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Any exception is logged and reported to Crashlytics together with the ribbon state,
            // instead of reaching the caller.
            Debug.LogException(e);
            Crashlytics.RecordCustomException("PackageBehavior LocalTextureLoaded", e.ToString() + " this " + this + " victims count " + victims.Count
                + " packageCoverImage  _ribbonImage " + _ribbonImage + " _ribbon " + _ribbon, new Diagnostics.StackTrace());
        }
    }

    public void SetCoverImageTexture(Texture2D myImagesSprite, Sprite borderSprite)
    {
        packageCoverImage.mainTexture = myImagesSprite;
        border.sprite2D = borderSprite;
    }

    public void ArchiveProcessed(ContentLoaderEvent newEvent)
    {
        SetPackageStatus(newEvent.Alias, newEvent.Status);
    }

    /// <summary>
    /// Acts only when code is this tile's alias and the set exists; the status shown is whatever
    /// SetStatus reads from the current set.
    /// </summary>
    public void SetPackageStatus(string code, PictureSetStatus status)
    {
        PictureSet set = Content.GetPictureSet(code);

        if (_alias == code && set != null)
        {
            _status.SetStatus(set);
        }
    }

    public void StartArchiveDownload(string code)
    {
        PictureSet set = Content.GetPictureSet(code);

        if (_alias == code && set != null)
        {
            _status.SetStatus(set);
        }
    }

    public void ChangePackageFavoriteState(string code, bool isPackageFavorite)
    {
        if (_alias.Equals(code))
        {
            _isPackageFavorite = isPackageFavorite;
        }
    }

    /// <summary>
    /// A broadcast click for this alias is handled as a click that does not open the package.
    /// </summary>
    public void PackageClicked(string code)
    {
        if (_alias == code)
        {
            PackageClickedWithOutOpen();
        }
    }

    /// <summary>
    /// Passes isUserOpenPackage to UIManager, along with the fixed arguments false and 0.
    /// </summary>
    private void PackageClicked(bool isUserOpenPackage)
    {
        UIManager.Instance.PackageWasClicked(_alias, isUserOpenPackage, false, 0);
    }

    public void PackageClickedWithOpen()
    {
        // The special panel is hidden before the open click is reported.
        UIManager.Instance.SpecialPackageContainer.HideSpecialPanel();
        PackageClicked(true);
    }

    public void PackageClickedWithOutOpen()
    {
        PackageClicked(false);
    }

    public void ChangeBorderSprite(Sprite spr)
    {
        border.sprite2D = spr;
    }

    /// <summary>
    /// Only purchasable sets refresh the cost, by way of the product id; UpdateCost then looks the
    /// set up again by that id.
    /// </summary>
    public void UpdateSelfCost()
    {
        PictureSet set = Content.GetPictureSet(_alias);

        if (set != null && set.CouldBePurchased)
        {
            UpdateCost(set.ProductID);
        }
    }

    private void UpdatePackageStatus(PictureSet set)
    {
        if (_alias == set.Alias)
        {
            Debug.Log("UpdatePackageStatus " + set.Alias);
            _status.SetStatus(set);
        }
    }

    private void UpdateCost(string productID)
    {
        PictureSet set = Content.GetPictureSetByProductID(productID);
        UpdateCostBySet(set);
    }

    /// <summary>
    /// A null set (unknown product id), another alias or a set that cannot be purchased leaves the
    /// cost unchanged; exceptions from SetCost are logged and swallowed.
    /// </summary>
    private void UpdateCostBySet(PictureSet set)
    {
        if (set != null)
        {
            if ((set.Alias == _alias) && set.CouldBePurchased)
            {
                try
                {
                    _status.SetCost(set.Cost);
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                }
            }
        }
    }
}
