/*
 * Shows one image thumbnail in an NGUI UITexture and loads its file from disk with a coroutine,
 * but only for dynamic thumbnails near the last used picture. SetImageInfo records the ids and
 * path, then either starts LoadImageTexture or falls back to the placeholder state. LoadTexture
 * can restart loading later from the stored path. DeleteTexture puts the placeholder back and
 * destroys the cached texture. isTextureLoading stops LoadTexture from starting a second load
 * while one is running.
 */
using System;
using System.Collections;
using DLC;
using UnityEngine;
using Color = UnityEngine.Color;
using Object = UnityEngine.Object;

public class ImageBehavior : MonoBehaviour
{
    /// <summary>
    /// Setting it also pushes the text to the label and shows the description block only when the
    /// text is not null or empty.
    /// </summary>
    public string Description
    {
        get { return _description; }
        set
        {
            _description = value;

            if (descriptionText != null)
            {
                descriptionText.text = _description;
            }

            if (descriptionBlock != null)
            {
                descriptionBlock.cachedGameObject.SetActive(!string.IsNullOrEmpty(_description));
            }
        }
    }

    [SerializeField] private Color _imageColor;
    [SerializeField] private UILabel LoadingText;

    public int PackageId;
    public int ImageId;
    public int ImageFileIndex;
    private bool isTextureLoading;
    private string _description = string.Empty;
    private string texturePath = string.Empty;

    /// <summary>
    /// Texture produced by LoadImageTexture; LoadTexture starts no load while it is set, and
    /// DeleteTexture and OnDestroy destroy it.
    /// </summary>
    private Texture CashedTexture;

    protected bool _textureLoaded;

    public bool IsTextureDynamic;

    [SerializeField] private UITexture _image;
    [SerializeField] private Texture blackTexture;
    [SerializeField] private UILabel descriptionText;
    [SerializeField] private UIWidget descriptionBlock;
    [SerializeField] private GameObject freeRibbon;

    public bool TextureLoaded
    {
        get { return _textureLoaded; }
    }

    public void SetImageInfo(string PackageCode, int id, int packageId, string texturePath, bool showRibbon)
    {
        PackageId = packageId;
        ImageId = id;
        this.texturePath = texturePath;

        // Loading needs all three: the file exists, the image is within two positions of the last
        // used picture, and the thumbnail is dynamic; otherwise it counts as loaded and gets the
        // placeholder.
        if (System.IO.File.Exists(texturePath) && NeedLoadingTexture(PackageCode) && IsTextureDynamic)
        {
            StartCoroutine(LoadImageTexture(texturePath));
        }
        else
        {
            _textureLoaded = true;
            EnableLoadingTexture();
        }

        if (freeRibbon != null && !showRibbon)
        {
            Destroy(freeRibbon);
        }
    }

    void OnDestroy()
    {
        StopAllCoroutines();
        if (CashedTexture != null)
        {
            Destroy(CashedTexture);
        }
        CashedTexture = null;
        _image.mainTexture = null;
        _image = null;

        if (freeRibbon != null)
        {
            Destroy(freeRibbon);
        }
    }

    public void DeleteTexture()
    {
        if (CashedTexture != null)
        {
            EnableLoadingTexture();
            Destroy(CashedTexture);
        }
    }

    /// <summary>
    /// The placeholder is the black texture tinted half transparent plus the loading label;
    /// non-dynamic thumbnails are left unchanged.
    /// </summary>
    private void EnableLoadingTexture()
    {
        if (IsTextureDynamic)
        {
            _image.mainTexture = blackTexture;
            _image.color = new Color(0, 0, 0, 0.5f);
            LoadingText.enabled = true;
        }
    }

    IEnumerator DeleteCashedTexture()
    {
        while (isTextureLoading)
            yield return new WaitForFixedUpdate();
    }

    public void LoadTexture()
    {
        if (CashedTexture == null && !isTextureLoading)
        {
            if (IsTextureDynamic)
            {
                StartCoroutine(LoadImageTexture(texturePath));
            }
        }
    }

    IEnumerator LoadImageTexture(string path)
    {
        isTextureLoading = true;

        using (var www = new WWW("file://" + path))
        {
            yield return www;
            Texture texture = www.textureNonReadable;
            _image.mainTexture = texture;
            CashedTexture = texture;
            _image.color = _imageColor;
            isTextureLoading = false;
            LoadingText.enabled = false;
            _textureLoaded = true;
        }
    }

    private bool NeedLoadingTexture(string PackageCode)
    {
        int imageIndex = getImageIndex(PackageCode);

        // Five-image window: with imageIndex 7, ImageIds 5 through 9 load.
        if (ImageId >= imageIndex - 2 && ImageId <= imageIndex + 2)
            return true;

        return false;
    }

    /// <summary>
    /// For the last used picture set, returns that picture's position among the available pictures
    /// plus one; for any other package it returns 1, so only ImageIds -1 to 3 pass
    /// NeedLoadingTexture.
    /// </summary>
    private int getImageIndex(string PackageCode)
    {
        var lastUsed = Content.LastUsed;

        if (lastUsed != null && PackageCode == lastUsed.PictureSetAlias)
        {
            var set = Content.GetPictureSet(Content.LastUsed.PictureSetAlias);
            return set.GetPictureIndexInAvailables(lastUsed.IndexInPictureSet) + 1;
        }

        return 1;
    }
}
