/*
 * Shows a paused-game popup with the piece count and rotation status. The back action, the
 * back-to-menu button and the overlay all resume the game timer and pop the view. Handlers are
 * attached before show and cleared before hide.
 */
using Assets.Scripts.Shared.Engine.UI;
using Assets.Scripts.Shared.Statistics;
using UnityEngine;

namespace Game.UI
{
	public class GamePausedViewController : ViewControllerBase
	{
		private GamePausedView _gamePausedView;

		public GamePausedViewController() :
			base(typeof(GamePausedViewController))
		{
			viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.GAME_PAUSED_VIEW));
			_gamePausedView	= viewObject.GetComponent<GamePausedView>();
		}
	

		public override void HandleBackAction ()
		{
			Statistics.TimerResume();
			NavigationController.PopViewController();
		}


		public override void PrepareViewBeforeShow()
		{
			base.PrepareViewBeforeShow();

			UIEventListener.Get(_gamePausedView.btnBackToGameMenu).onClick = OnBtnOverlayClick;
			UIEventListener.Get(_gamePausedView.btnOverlay).onClick = OnBtnOverlayClick;
			_gamePausedView.labelCountPieces.text = GameState._GetNumbersPiecesCount(GameState.Mode).ToString();

			{   // Rotation labels
				bool canRotation = GameState.GetRotation();
				_gamePausedView.labelRottationOff.gameObject.SetActive(!canRotation);
				_gamePausedView.labelRotationOn.gameObject.SetActive(canRotation);
			}
		}

		public override void PrepareViewBeforeHide()
		{
			base.PrepareViewBeforeHide();

			UIEventListener.Get(_gamePausedView.btnBackToGameMenu).onClick = null;
			UIEventListener.Get(_gamePausedView.btnOverlay).onClick = null;
		}

		private void OnBtnOverlayClick(GameObject sender)
		{
			HandleBackAction();
		}

		public override void DisposeView()
		{
			// The timer is also resumed on dispose, which covers removal paths that do not go
			// through HandleBackAction.
			Statistics.TimerResume();

			base.DisposeView();
		}

	}
}
