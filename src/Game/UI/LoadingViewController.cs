/*
 * Thin controller that instantiates the loading prefab, calls Init on its LoadingView, and
 * forwards show, hide, progress and wait requests to it. ShowView and HideView replace the base
 * implementation and only change the panel alpha. DisposeView clears the view's listener,
 * coroutines and pending invokes before the base disposal runs.
 */
using Assets.Scripts.Shared.Engine.UI;
using System;
using DLC.Downloader;
using System.Collections.Generic;


namespace Game.UI
{
	public class LoadingViewController : ViewControllerBase
	{
		LoadingView loadingView;


		public LoadingViewController() : 
			base(typeof(LoadingViewController))
		{
			viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.LOADING_VIEW));
			loadingView	= viewObject.GetComponent<LoadingView>();
			loadingView.Init();
		}

		public override void DisposeView()
		{
			loadingView.Dispose();
			base.DisposeView();
		}

		public override void ShowView()
		{
			loadingView.ShowView();
		}

		public override void HideView()
		{
			loadingView.HideView();
		}

		public void HideViewWithDelay(float delay)
		{
			loadingView.HideViewWithDelay(delay);
		}

		public void SetProgress(float progress)
		{
			loadingView.SetProgress(progress);
		}

		public void StartShowingAsyncOperationProgress(UnityEngine.AsyncOperation asyncOperation)
		{
			// Coroutines can only start on an active object, so an inactive view logs an error
			// instead of tracking the operation.
			if (loadingView.gameObject.activeInHierarchy)
			{
				loadingView.StartShowingAsyncOperationProgress(asyncOperation);
			}
			else
			{
				UnityEngine.Debug.LogError("SOMETHING WRONG");
			}
		}

		public void ShowLoadingWhileMonoDownloader(float timeout, Action callback)
		{
			loadingView.ShowLoadingWhileMonoDownloader(timeout, callback);
		}
		public void ShowLoadingWhileCoversLoaded(float timeout, Action callback, List<IHaveTexture> TexturesList)
		{
			loadingView.ShowLoadingWhileCoversLoaded (timeout, callback, TexturesList);
		}

		public bool IsViewVisible()
		{
			return loadingView.isViewVisible;
		}
	}
}
