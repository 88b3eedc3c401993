/*
 * Holds the full-screen banner's buttons, cost label, image and gold puzzle object. It reports
 * texture loading through IHaveTexture and always answers that it is visible.
 */
using UnityEngine;

using Assets.Scripts.Shared.Engine.UI;

using System.Collections.Generic;

using DLC;

namespace Game.UI
{
    public class FullScreenBannerView : ViewBase, IHaveTexture
    {
		public GameObject btnBuy;
		public GameObject btnClose;
        public GameObject btnOverlay;
        public UILabel labelCost;
        public UITexture image;
		public GameObject goldPuzzle;

		private bool _textureLoaded;

		public void LocalTextureLoaded(List<UITexture> victims)
        {
			_textureLoaded = true;
        }

		public bool TextureLoaded()
		{
			return _textureLoaded;
		}

		public bool Visible()
		{
			return true;
		}

        public void Dispose()
        {
            // An image texture with an empty name is destroyed, while a named one is only
            // unhooked; the image reference is cleared as well.
            if (string.IsNullOrEmpty(image.mainTexture.name))
                Texture2D.Destroy(image.mainTexture);
                
            image.mainTexture = null;
            
            image = null;
        }
    }
}
