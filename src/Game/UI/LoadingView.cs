/*
 * Full-screen loading panel whose visibility is its panel alpha, 1 when shown and 0 when hidden.
 * Init must run first: it stores the static instance that IsActive reads, caches the panel and
 * progress bar, and hooks a double-tap on the background. Progress is driven either from a scene
 * AsyncOperation or by polling downloader tasks or texture lists, with a fake creep that keeps the
 * bar moving. When loading finishes it hides after a delay, and every hide fires the static hidden
 * callback.
 */
using Assets.Scripts.Shared;
using Assets.Scripts.Shared.Engine.UI;
using DLC.Downloader;
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace Game.UI
{
	public class LoadingView : ViewBase
	{

		[SerializeField]
		private UILabel tipsLabel;
		[SerializeField]
		private GameObject background;


		public static bool IsActive
		{
			get
			{
				// Reads the instance stored by Init, so calling this before any Init throws on the
				// null instance.
				return instance.panel.alpha == 1;
			}
		}

		private static LoadingView instance;

		private UIPanel panel;
		private UIProgressBar progressBar;

		public void Init()
		{
			instance = this;
			panel = GetComponent<UIPanel>();
			progressBar = GetComponentInChildren<UIProgressBar>();
			_canCloseByTap = false;

			UIEventListener.Get(background).onDoubleClick = tryHideView;

		}
		bool _canCloseByTap = false;
		/// <summary>
		/// A double-tap hides the view only after the loading coroutine has enabled tapping and
		/// only while the view is visible.
		/// </summary>
		void tryHideView(GameObject sender)
		{
			if(_canCloseByTap && isViewVisible)
			{
				Debug.Log("Immediately hide loading view");
				HideView();
			}
		}

		public void Dispose()
		{
			UIEventListener.Get(background).onDoubleClick = null;
			StopAllCoroutines();
			CancelInvoke();
		}

		public void HideView ()
		{

			// Resetting the tap flag means a later ShowView stays undismissable until a loading
			// coroutine enables tapping again.
			panel.alpha = 0;
			_canCloseByTap = false;
			CallLoadingViewHidingCallBack();
		}

		private static void CallLoadingViewHidingCallBack ()
		{
			if (LoadingViewHidedAction != null)
			{
				LoadingViewHidedAction();
			}
		}

		public void HideViewWithDelay (float delay)
		{
			Debug.Log ("HIDE DELAY");
			// The hide is scheduled by method name, so ShowView's CancelInvoke("HideView") can
			// cancel a pending delayed hide.
			Invoke ("HideView", delay);
		}

		public void ShowView ()
		{
			// When the view is already visible with a tip, it keeps that tip and only cancels any
			// pending hide.
			if (isViewVisible && !string.IsNullOrEmpty(tipsLabel.text))
			{
				CancelInvoke("HideView");
				return;
			}

			tipsLabel.text = LoadingTipsManager.GetRandomTip();
			panel.alpha	= 1;

			CancelInvoke("HideView");
		}

		public void SetProgress (float progress)
		{
			progressBar.value = progress;
		}

		public float GetProgress ()
		{
			return progressBar.value;
		}

		public void StartShowingAsyncOperationProgress (AsyncOperation asyncOperation)
		{
			StartCoroutine(waitGameSceneLoading(asyncOperation));
		}

		private IEnumerator waitGameSceneLoading (AsyncOperation asyncOperation)
		{
			while (!asyncOperation.isDone)
			{
				SetProgress(asyncOperation.progress);
				yield return new WaitForEndOfFrame();
			}
		}

		public void ShowLoadingWhileMonoDownloader(float timeout, System.Action callback)
		{
			StartCoroutine(waitPicturesLoading(timeout, callback));
		}

		public void ShowLoadingWhileCoversLoaded(float timeout, System.Action callback, List<IHaveTexture> TexturesList)
		{
			StartCoroutine (waitPicturesLoading (timeout, callback, TexturesList));
		}

		private IEnumerator waitPicturesLoading (float loadingTimeout, System.Action callback, List<IHaveTexture> TexturesList = null)
		{
			ShowView();

			// mimicking progress
			// to have sense of progress
			yield return new WaitForEndOfFrame();
			if (TexturesList != null && TexturesList.Count > 0)
			{
				yield return new WaitForSeconds (0.6f);
			}

			_canCloseByTap = true;

			float fakeProgress = 0;
			// With a timeout, the fake step spreads one full bar over the timeout's frames; for
			// example, a targetFrameRate of 30 and a timeout of 10 give 1/300 per step. With no
			// timeout the step is 0.001.
			float fakeProgressStep = (loadingTimeout != 0) ? 1f / (Application.targetFrameRate * loadingTimeout) : 0.001f;

			// Counts either the visible textures that are not yet loaded or the downloader's total
			// tasks; if this is 0, the loop is skipped and the hide is scheduled at once.
			int loadingCount = (TexturesList != null) ? TexturesList.FindAll(item => (item.Visible() && !item.TextureLoaded())).Count : MonoSingleton<MonoDownloader>.Instance.TotalTasks;
			int remainingTasks = loadingCount;

			// wait until pictures will in cache
			float deadline = Time.time + loadingTimeout;
			while (remainingTasks > 0)
			{
				remainingTasks = (TexturesList != null) ? TexturesList.FindAll (item => (item.Visible() && !item.TextureLoaded())).Count : MonoSingleton<MonoDownloader>.Instance.TotalTasks;

				// The deadline applies only to a non-zero timeout. On expiry the callback runs
				// only if the view is still visible, and every coroutine on this view is stopped.
				if (loadingTimeout != 0 && Time.time > deadline)
				{
					if (callback != null && isViewVisible)
					{
						callback();
					}

					StopAllCoroutines();
					break;
				}

				// Real progress plus the fake creep; for example, 4 tasks with 1 remaining and
				// fakeProgress 0.01 give 0.75 + 0.01 = 0.76. When the bar already shows this
				// value, the creep grows by one step.
				float progress = fakeProgress + (float)(loadingCount - remainingTasks) / loadingCount;
				// check is equal
				if (Mathf.Approximately(GetProgress(), progress))
				{
					fakeProgress += fakeProgressStep;
				}

				SetProgress(progress);
				yield return new WaitForEndOfFrame();
			}

			// The delayed hide can still be cancelled by ShowView if loading is shown again within
			// 1.5 s.
			HideViewWithDelay(1.5f);
		}

		public bool isViewVisible
		{
			get
			{
				return panel.alpha == 1;
			}
		}

		/// <summary>
		/// Static callback invoked on every HideView.
		/// </summary>
		public static System.Action LoadingViewHidedAction;
	}
}
