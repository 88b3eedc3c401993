/*
 * Shows one picture of the active picture set full screen, and lets the user pinch to zoom and
 * drag it once zoomed. SetParametrs sizes the frame and either loads the texture from disk or
 * waits on a downloader task, showing its progress on an icon until OnDownload calls download.
 * Update then handles pinch and drag every frame, and Close detaches from the task and frees the
 * texture.
 */
using DLC;
using DLC.Downloader;

using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

public class FullscreenDisplayPicture : MonoBehaviour, IHaveTexture
{
    public UITexture Image;
    public UI2DSprite Border;
    public UIPanel PanelForPicture;
    public UI2DSprite IconDownload;
    public UIStretch Overlay;

    private int _index;
    private string _path = string.Empty;
    private DownloaderTask _currentTask = null;
    private bool _isDownloading;
    private int _heightMin;
    /// <summary>
    /// Upper limit for the image height when zooming; the lower limit, _heightMin, is set in
    /// SetParametrs.
    /// </summary>
    private int _heightMax = 1916;
    /// <summary>
    /// Pixels of height added per pixel of change in the distance between two fingers.
    /// </summary>
    private float _coeffSize = 30f;
    private float _persentOfParent = 0.9f;
    private float _persentOfBorder = 0.94f;
    private UnityEngine.Texture _cashedTexture = null;
    private UIDragObject drag;
    private Vector3 _startPosition;

    public void SetParametrs(int index)
    {
        Input.multiTouchEnabled = true;
        // The border takes 90% of the UI height and the picture 94% of the border: with
        // HeightWidget 1000, Border.height is 900 and _heightMin is 846.
        Border.height = (int)(UIManager.Instance.HeightWidget * _persentOfParent);
        PanelForPicture.SetRect(0, 0, Border.width * _persentOfBorder, Border.height * _persentOfBorder);
        _index = index;
        _heightMin = (int)(Border.height * _persentOfBorder);
        Image.height = _heightMin;
        // Saved so the image can snap back here when it is fully zoomed out.
        _startPosition = Image.transform.position;
        string externalPath = Content.GetActivePictureSet().GetAvailablePicture(index).ExternalTexturePath;
        string downloadPath = Content.GetActivePictureSet().GetAvailablePicture(index).TexturePath;

        // Three cases: the file is missing and nothing is downloading, so a download starts; a
        // task for this URL already exists, so its finish event is joined; or the file is already
        // on disk, so it loads at once.
        if (!File.Exists(downloadPath) && !Analytics.MonoSingleton<MonoDownloader>.Instance.HasTask(externalPath))
        {
            Analytics.MonoSingleton<MonoDownloader>.Instance.StartDownload(externalPath, downloadPath, OnDownload);
            _currentTask = Analytics.MonoSingleton<MonoDownloader>.Instance.GetTask(externalPath);
            _isDownloading = true;
        }
        else if (Analytics.MonoSingleton<MonoDownloader>.Instance.HasTask(externalPath))
        {
            _currentTask = Analytics.MonoSingleton<MonoDownloader>.Instance.GetTask(externalPath);
            _currentTask.taskFinishedSucsess += OnDownload;
            _isDownloading = true;
        }
        else
        {
            download();
        }
    }

    private void OnDownload(DownloaderTask task)
    {
        // A failed download leaves the progress icon; there is no picture to show.
        if (task.IsSuccesfull)
        {
            download();
        }
    }

    private void download()
    {

        _path = Content.GetActivePictureSet().GetAvailablePicture(_index).TexturePath;

        // The texture loads from the local path; the progress icon is then hidden and the picture
        // panel shown.
        LocalTextureLoader.RequestTexture(this, _path, Image);
        _isDownloading = false;
        IconDownload.parent.gameObject.SetActive(false);
        PanelForPicture.transform.parent.gameObject.SetActive(true);
    }

    void Awake()
    {
        drag = Image.GetComponent<UIDragObject>();
        drag.enabled = false;
        Overlay.uiCamera = UnityEngine.Camera.main;
    }

    void Update()
    {
        if (_isDownloading)
        {
            IconDownload.fillAmount = _currentTask.Progress;

        }
        // A two-finger touch turns dragging off and zooms. After zooming, dragging comes back on
        // and the image is kept within the panel, while at minimum height the image returns to its
        // start position.
        if (Input.touchCount == 2)
        {
            drag.enabled = false;
            resize();
        }
        else if (!drag.enabled && _heightMin != Image.height)
        {
            drag.enabled = true;
            findBounds();
        }
        else if (_heightMin == Image.height)
        {
            Image.transform.position = _startPosition;
        }



    }

    void resize()
    {

        Touch touchZero = Input.GetTouch(0);
        Touch touchOne = Input.GetTouch(1);

        Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
        Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

        // Finger distance in the previous frame against this frame. For example 100 px growing to
        // 110 px gives a diff of 10, which adds 30 × 10 = 300 px of height.
        float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
        float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

        float deltaMagnitudeDiff = touchDeltaMag - prevTouchDeltaMag;

        // The result is clamped between _heightMin and _heightMax: an image at 1800 with +300
        // becomes 1916.
        if (Image.height + (int)(_coeffSize * deltaMagnitudeDiff) <= _heightMin)
            Image.height = _heightMin;
        else  if (Image.height + (int)(_coeffSize * deltaMagnitudeDiff) >= _heightMax)
            Image.height = _heightMax;
        else
            Image.height += (int)(_coeffSize * deltaMagnitudeDiff);
    }

    public bool TextureLoaded() { return _cashedTexture != null; }
    public bool Visible() { return gameObject.activeInHierarchy; }

    public void LocalTextureLoaded(List<UITexture> victims)
    {
        // Unity's overloaded null check is false for a destroyed object, so a texture arriving
        // after Close isn't cached.
        if (this != null) {
            _cashedTexture = LocalTextureLoader.GetTextureFromVictims(victims, Image);
        }
    }

    public void Close()
    {
        if (_currentTask != null) {
            _currentTask.DestroyEvent();
        }
        // Update still runs in this frame before the destroy, and it reads Image.
        enabled = false;
        // References to the textures and sprites are cleared before the object and the cached
        // texture are destroyed.
        Image.mainTexture = null;
        Image = null;
        IconDownload.sprite2D = null;
        IconDownload = null;
        Destroy(gameObject);
        Destroy(_cashedTexture);
    }

    void findBounds() {
        Bounds bounds = Image.CalculateBounds();

        // When the constrain call returns false, the image goes back to its start position.
        if (!PanelForPicture.ConstrainTargetToBounds(Image.transform, ref bounds,false))
        {
            Image.transform.position = _startPosition;
        }
    }

    public void PurchaseButtonClicked()
    {
        // A purchase is asked for only if old market purchases haven't been restored; the view
        // closes either way.
        if (!DLC.Purchases.RestorePurchasesService.IsOldMarketPurchasedRestored)
            UIManager.Instance.PurchaseRequired();
        Close();
    }
}
