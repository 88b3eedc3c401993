/*
 * Downloads a list of picture sets one after another, showing each set's cover, name, picture
 * count and progress. When the last set finishes, it replaces the navigation stack with the play
 * screen for that set. ShowView starts the chain, and each completion calls
 * OnDownloadedOnePackagesBundle, which advances currentPackage and starts the next set. Sets whose
 * files are already present complete at once, so one call can run through several of them. In
 * non-cancellable mode, back is hidden and ignored, and each set is marked autoload.
 */
using DLC;

using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Shared.Engine.UI;
using SmartLocalization;

namespace Game.UI
{
    public class DownloadingPackagesViewController : ViewControllerBase
    {
        private DownloadingPackagesView downloadPackagesView;

        private List<PictureSet> listDownloadPackages;
        /// <summary>
        /// Index of the set being downloaded. It equals the number of sets finished and reaches the
        /// list size only when all of them are done.
        /// </summary>
        private int currentPackage;

        /// <summary>
        /// Holds only the current set's tasks. Each RequestPictureSet call replaces the list, so
        /// RemoveTasks stops just that set's downloads.
        /// </summary>
        private List<DownloaderTask> tasksList = new List<DownloaderTask>();

        private bool _isCanCancel = true;
        
        public DownloadingPackagesViewController(StoreBundle bundle, bool isCanCancel = true) : base(typeof(DownloadingPackagesViewController))
        {
            _isCanCancel = isCanCancel;
            
            listDownloadPackages = new List<PictureSet>();
            // Bundle items without a matching picture set are skipped, so this list can be shorter
            // than the bundle.
            foreach (var item in bundle.TradingItems)
            {
                PictureSet pictureSet = Content.GetPictureSetByProductID(item.ProductID);
                if (pictureSet != null)
                {
                    listDownloadPackages.Add(pictureSet);
                }
            }
            
            viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.DOWNLOADING_PACKAGES_VIEW));
        }

        public DownloadingPackagesViewController(List<PictureSet> listPackages, bool isCanCancel = true) : base(typeof(DownloadingPackagesViewController))
        {
            _isCanCancel = isCanCancel;

            listDownloadPackages = new List<PictureSet>();
            foreach (var item in listPackages)
            {
                if (item != null)
                {
                    listDownloadPackages.Add(item);
                }
            }

            viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.DOWNLOADING_PACKAGES_VIEW));
        }
        

        /// <summary>
        /// Must run before PrepareViewBeforeShow, which reads the view component set here.
        /// </summary>
        public override void OnViewCreation() {
            downloadPackagesView = viewObject.GetComponent<DownloadingPackagesView>();
        }

        public override void HandleBackAction()
		{
            if (_isCanCancel)
            {
                RemoveTasks();
                // Only the set in progress is reset; sets already finished keep their status.
                listDownloadPackages[currentPackage].Status = PictureSetStatus.NOT_DOWNLOADED;

                NavigationController.PopViewController();
            }
		}

        public override void PrepareViewBeforeShow()
        {
            if (_isCanCancel)
            {
                UIEventListener.Get(downloadPackagesView.btnBack).onClick = OnBackBtnClick;
            }
            else
            {
                downloadPackagesView.btnBack.SetActive(false);
            }

            downloadPackagesView.labelCountDowloaded.text = string.Format(LanguageManager.Instance.GetTextValue("Download_bundle"), currentPackage.ToString(), listDownloadPackages.Count.ToString());
            downloadPackagesView.coverLoader.Init(listDownloadPackages[currentPackage]);
        }

        public override void ShowView()
		{
			// Downloads start before the base class shows the view.
			downloadPackagesBundle();

			base.ShowView();
		}

        public override void PrepareViewBeforeHide()
        {
            if (_isCanCancel)
            {
                UIEventListener.Get(downloadPackagesView.btnBack).onClick = null;
            }
        }

        public override void OnViewConstructed()
        {
        }

        public override void DisposeView()
        {
            // Destroys the cover's textures, then empties and drops both lists before the base
            // disposal.
            downloadPackagesView.coverLoader.Dispose();
            
            listDownloadPackages.Clear();
            listDownloadPackages = null;
            tasksList.Clear();
            tasksList = null;


            base.DisposeView();
        }

        private void OnBackBtnClick(GameObject sender)
        {
            HandleBackAction();
        }

        private void downloadPackagesBundle()
        {
            if (listDownloadPackages[currentPackage] != null)
            {
                string imagesText = LanguageManager.Instance.GetTextValue("Images_Key");
			
                downloadPackagesView.labelNameAndCountPackages.text = listDownloadPackages[currentPackage].TranslatedName + " (" + listDownloadPackages[currentPackage].Size.ToString() + " " + imagesText + ")";

                if (!listDownloadPackages[currentPackage].FilesFound)
                {
                    if(!_isCanCancel)
                        setPackageAutoload(listDownloadPackages[currentPackage]);

                    tasksList = ContentLoader.RequestPictureSet(listDownloadPackages[currentPackage].Alias, (progress) =>
                    {
                        downloadPackagesView.progresBar.value = progress;
                    }, () =>
                    {
                        listDownloadPackages[currentPackage].UpdateStatus(); 
                        OnDownloadedOnePackagesBundle();
                    });						
                }
                else
                {
                    OnDownloadedOnePackagesBundle();
                }
            }
        }

        private void OnDownloadedOnePackagesBundle()
        {
            currentPackage++;

            // With three sets, the format gets 1 and 3 after the first one finishes. The localized
            // Download_bundle text decides the wording.
            downloadPackagesView.labelCountDowloaded.text = string.Format(LanguageManager.Instance.GetTextValue("Download_bundle"), currentPackage.ToString(), listDownloadPackages.Count.ToString());

            downloadPackagesView.progresBar.value = 0f;

            if (currentPackage < listDownloadPackages.Count)
            {
                downloadPackagesView.coverLoader.ChangePicture(listDownloadPackages[currentPackage]);
                downloadPackagesBundle();
            }
            else
            {
                // Resets the last opened picture index to 0 and opens the play screen for the last
                // set in the list, at index currentPackage - 1.
                SettingsManager.SetInt("last_open_picture_index", 0);
                NavigationController.PushViewControllerToRoot(new PlayPackageViewController(listDownloadPackages[currentPackage - 1]));
            }
        }

        private void RemoveTasks()
        {
            if (tasksList != null)
            {
                foreach (DownloaderTask task in tasksList)
                {
                    if (task != null)
                    {
                        Assets.Scripts.Shared.MonoSingleton<DLC.Downloader.MonoDownloader>.Instance.StopDownload(task);
                    }
                }
                tasksList.Clear();
            }
        }

        void setPackageAutoload(PictureSet set)
        {
            set.Autoload = true;
            ContentLoader.Save();
        }
  }
}
