using System;

namespace Game.UI
{
    /// <summary>
    /// Tells who waits (GameManager) that a pack's page of thumbnails has been built.
    /// </summary>
    public static class ThumbnailsBuilder
    {
        public static event Action OnPreviewBuilded;

        public static void PreviewBuilded()
        {
            if (OnPreviewBuilded != null)
            {
                OnPreviewBuilded();
            }
        }
    }
}
