/*
 * Shows a loading overlay prefab that has no controls of its own. The back action is overridden to
 * do nothing, so the back key cannot dismiss the overlay. Show and hide preparation only defer to
 * the base class.
 */
using Assets.Scripts.Shared.Engine.UI;
using UnityEngine;


namespace Game.UI
{
	public class LoadingOverlayViewController : ViewControllerBase
	{
		private LoadingOverlayView loadingOverlayView;
		 
		public LoadingOverlayViewController() : 
			base(typeof(LoadingOverlayViewController))
		{
			viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.LOADING_OVERLAY_VIEW));
			loadingOverlayView	= viewObject.GetComponent<LoadingOverlayView>();
		}



		public override void HandleBackAction ()
		{
			// empty block, it's should be empty, it's okay!
		}


		public override void PrepareViewBeforeShow()
		{
			base.PrepareViewBeforeShow();
		}

		public override void PrepareViewBeforeHide()
		{
			base.PrepareViewBeforeHide();
		}
	}
}
