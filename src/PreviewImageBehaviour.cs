/*
 * Displays one cover image in a preview grid, taken either from a given texture or from a cover
 * file path. A path already on disk is requested through LocalTextureLoader at once; otherwise the
 * file is downloaded and, on success, UIManager.OnCoverDownloaded is raised with that path. Every
 * enabled instance hears the event, but only the one waiting on that path loads it. The texture
 * handed to LocalTextureLoaded is kept and destroyed together with the object.
 */
using System.Collections.Generic;
using UnityEngine;
using DLC.Downloader;
using System.IO;

public class PreviewImageBehaviour : MonoBehaviour, IHaveTexture
{
    [HideInInspector]
    public int imageId = 0;

    [SerializeField]
    public UITexture image;
    [SerializeField]
    private UIWidget[] _markers = new UIWidget[0];

    private string _texturePath;
    
    private Texture CashedTexture = null;

    public Texture2D Texture
    {
        set { image.mainTexture = value; }
    }

    private void OnEnable()
    {
        // Only enabled instances are subscribed, so an image that is disabled when its download
        // finishes does not load that cover from the event.
        UIManager.OnCoverDownloaded += CoverTextureReady;
    }

    private void OnDisable()
    {
        UIManager.OnCoverDownloaded -= CoverTextureReady;
    }

    private void OnDestroy()
    {
        DestroyImmediate(CashedTexture);
        CashedTexture = null;
        image.mainTexture = null;
        image = null;
    }

    public void SetImageInfo(int _id, Texture2D texture)
    {
        HideMarker();
        imageId = _id;
        Texture = texture;
    }

    public void SetImageInfo(int _id, string texturePath, string textureUrl)
    {
        HideMarker();
        imageId = _id;
        _texturePath = texturePath;
        if (File.Exists(texturePath))
            LoadCoverTexture(texturePath);
        else
            MonoDownloader.Instance.StartDownload(textureUrl, texturePath, (DLC.DownloaderTask task) =>
            {
                if (task.IsSuccesfull && UIManager.OnCoverDownloaded != null)
                    UIManager.OnCoverDownloaded(texturePath);
            });
    }

    private void LoadCoverTexture(string texturePath)
    {
        LocalTextureLoader.RequestTexture(this, texturePath, image);
    }

    public void CoverTextureReady(string coverPath)
    {
        if (coverPath == _texturePath)
            LoadCoverTexture(coverPath);
    }

    /// <summary>
    /// Out-of-range indices do nothing; a valid index first hides all markers, so at most one
    /// marker shows.
    /// </summary>
    public void ShowMarker(int index)
    {
        if (index >= 0 && index < _markers.Length)
        {
            HideMarker();
            _markers[index].alpha = 1;
        }
    }

    public void HideMarker()
    {
        foreach (var _marker in _markers)
        {
            _marker.alpha = 0;
        }
    }

    public bool TextureLoaded() { return CashedTexture != null; }
    public bool Visible() { return gameObject.activeInHierarchy; }

    public void LocalTextureLoaded(List<UITexture> victims)
    {
        CashedTexture = LocalTextureLoader.GetTextureFromVictims(victims, image);
    }

    /// <summary>
    /// Positions are 1-based, so imageId 1 opens full-screen entry 0. Nothing happens without a
    /// possible connection or while the active set is downloading.
    /// </summary>
    public void CreateFullScreen()
    {
        DLC.PictureSet pSet = DLC.Content.GetActivePictureSet();
        if (InternetStatus.isInternetConnectionPossibleExists() && pSet.Status != DLC.PictureSetStatus.DOWNLOADING)
        {
            DialogBox.GeneratorBehaviour.CreateFullScreen(imageId - 1);
        }
    }

}
