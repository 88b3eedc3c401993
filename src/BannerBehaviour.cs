using System;
using System.Collections.Generic;
using UnityEngine;
using DLC;
using Game.UI;
using Assets.Scripts.Shared.Engine.UI;

/// <summary>
/// A store banner in a banners section, showing the banner's picture; a tap opens its full-screen
/// offer. Only the centred banner's button is enabled.
/// </summary>
public class BannerBehaviour : MonoBehaviour, IHaveTexture
{
    /// <summary>
    /// Raised when a banner's picture has loaded.
    /// </summary>
    public static event Action LoadStop;

    [SerializeField]
    private UITexture _image;

    private StoreBanner _banner;
    private bool _textureLoaded;

    public string ItemID
    {
        get { return _banner.ItemID; }
    }

    public void SetBannerProperties(StoreBanner banner)
    {
        _banner = banner;
        LocalTextureLoader.RequestTexture(this, banner.LocalFullscreenImagePath, _image);
    }

    public void SetEnableButton(bool enable)
    {
        GetComponent<UIButton>().isEnabled = enable;
    }

    void OnClick()
    {
        if (GetComponent<UIButton>().isEnabled)
        {
            NavigationController.PushViewControllerPopUp(new FullScreenBannerViewController(_banner));
        }
    }

    public void LocalTextureLoaded(List<UITexture> victims)
    {
        _textureLoaded = true;
        if (LoadStop != null)
        {
            LoadStop();
        }
    }

    public bool TextureLoaded()
    {
        return _textureLoaded;
    }

    public bool Visible()
    {
        return gameObject.activeInHierarchy;
    }
}
