/*
 * Shows a picture set's cover in the downloading screen. A cover already stored locally is loaded
 * directly; otherwise it is first downloaded to the local cover path. LocalTextureLoader reports
 * back through LocalTextureLoaded, which hides the loading label, and textures replaced by
 * ChangePicture are kept until Dispose destroys them together.
 */
using System.IO;

using DLC;

using UnityEngine;

using TextureLoader;
using System.Collections.Generic;
using Assets.Scripts.Shared;

namespace Game.UI
{
    public class CoverDownloadingPackagesItem : MonoBehaviour, IHaveTexture
    {
        public GameObject labelLoading;
        public UITexture packageTexture;
        /// <summary>
        /// Holds the textures with empty names left behind by ChangePicture. Dispose destroys them
        /// and sets the list to null, and the next Init recreates it.
        /// </summary>
        List<Texture> cachedTextures;
        PictureSet pictureSet;
        
        [SerializeField]
        private CoverLoader coverLoader;
        
        private bool _textureLoaded;

        public void Init(PictureSet picture)
        {
            pictureSet = picture;
            if (cachedTextures == null)
                cachedTextures = new List<Texture>();
            initCover();
        }

        private void initCover()
        {


            // A cover flagged UpdateCover is downloaded again even when the file exists. A failed
            // download leaves the loading label showing.
            if (File.Exists(pictureSet.CoverPath) && !pictureSet.UpdateCover)
                UpdateCover();
            else
            {

                Assets.Scripts.Shared.MonoSingleton<DLC.Downloader.MonoDownloader>.Instance.StartDownload(
                    pictureSet.ExternalCoverPath, pictureSet.CoverPath, (task) =>
                    {
                        if (task.IsSuccesfull)
                        {
                            pictureSet.UpdateCover = false;
                            UpdateCover();
                        }
                    });
            }
        }
        
        public void UpdateCover()
        {
            // this != null uses Unity's destroyed-object check, so a callback that arrives after
            // the component is destroyed does nothing.
            if (this != null && pictureSet != null && packageTexture != null)
                LocalTextureLoader.RequestTexture(this, pictureSet.CoverPath, packageTexture);
        }

        public void LocalTextureLoaded(List<UITexture> victims)
        {
            if (this != null && labelLoading != null)
                labelLoading.SetActive(false);
            
            _textureLoaded = true;
        }

        public bool TextureLoaded()
        {
            return _textureLoaded;
        }

        public bool Visible()
        {
            return coverLoader.Visible;
        }

        public void ChangePicture(PictureSet picture)
        {
            // Only textures with an empty name are cached for later destruction; named ones are
            // left alone.
            if (string.IsNullOrEmpty(packageTexture.mainTexture.name))
                cachedTextures.Add(packageTexture.mainTexture);

            Init(picture);
        }

        public void Dispose() {
            if (packageTexture != null && packageTexture.mainTexture != null) {
                if (string.IsNullOrEmpty(packageTexture.mainTexture.name))
                    NGUITools.Destroy(packageTexture.mainTexture);
                packageTexture.mainTexture = null;
            }

            foreach (var texture in cachedTextures)
                NGUITools.Destroy(texture);
            cachedTextures.Clear();

            cachedTextures = null;
        }

    }
}
