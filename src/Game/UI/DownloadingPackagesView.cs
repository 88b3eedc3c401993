/*
 * Holds the download screen's back button, count and name labels, progress bar and cover item for
 * its controller.
 */
using UnityEngine;

namespace Game.UI
{
    public class DownloadingPackagesView : Assets.Scripts.Shared.Engine.UI.ViewBase {
        public GameObject btnBack;
        public UILabel labelCountDowloaded;
        public UILabel labelNameBundle;
        public UILabel labelNameAndCountPackages;
        public UIProgressBar progresBar;
        public CoverDownloadingPackagesItem coverLoader;
    }
}
