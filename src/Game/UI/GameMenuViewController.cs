/*
 * Drives the in-game side menu, which slides in when an open button owned by the game screen is
 * tapped. PrepareViewBeforeShow hooks every button, including that external one, and syncs the
 * toggles and labels with saved state; PrepareViewBeforeHide unhooks them. Opening plays the tween
 * forward, pauses the game timer and shows the overlay. Any click, press or drag on the overlay
 * plays the tween back and resumes the timer. The menu has two panels, the button table and a
 * background panel; SwitcherSubMenu swaps between them, and the button table is restored once the
 * slide-out finishes.
 */
using Assets.Scripts.Shared;
using Assets.Scripts.Shared.Engine.UI;
using Assets.Scripts.Shared.Statistics;
using UnityEngine;

namespace Game.UI
{
	public class GameMenuViewController : ViewControllerBase
	{
		private GameMenuView _gameMenuView;
		private GameObject _btnOpenMenu;

		public GameMenuViewController(GameObject btnOpenMenu) : 
			base(typeof(GameMenuViewController))
		{
			_btnOpenMenu = btnOpenMenu;

			viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.GAME_MENU));
			_gameMenuView = viewObject.GetComponent<GameMenuView>();
		}

		public override void HandleBackAction()
		{
			OnBtnOverlayClick(null);
		}

		public override void PrepareViewBeforeShow()
		{
			base.PrepareViewBeforeShow();

			UIEventListener.Get(_gameMenuView.btnPictures.gameObject).onClick = OnBtnPictureClick;
			UIEventListener.Get(_gameMenuView.btnBackground).onClick = OnBtnBackgroundClick;
			UIEventListener.Get(_gameMenuView.btnRestart).onClick = OnBtnRestartClick;
			UIEventListener.Get(_gameMenuView.btnSettings).onClick = OnBtnSettingsClick;
			UIEventListener.Get(_gameMenuView.btnMenu).onClick = OnBtnMenuClick;
			UIEventListener.Get(_gameMenuView.btnFindPieces).onClick = OnBtnFindPiecesClick;
			UIEventListener.Get(_gameMenuView.btnOverlay).onClick = OnBtnOverlayClick;
			UIEventListener.Get(_gameMenuView.btnOverlay).onPress = OnBtnOverlayPressed;
			UIEventListener.Get(_gameMenuView.btnOverlay).onDrag = OnBtnOverlayDrag;
			UIEventListener.Get(_btnOpenMenu).onClick = OnBtnOpenMenuClick;
			UIEventListener.Get(_gameMenuView.btnBack).onClick = OnBtnBackClick;
			UIEventListener.Get(_gameMenuView.btnCornerPieces.gameObject).onClick = OnBtnCornerPiecesClick;

			// The overlay is active only if the tween is not resting at its closed position
			// (factor 0), so a menu that was left open keeps its overlay when it is shown again.
			_gameMenuView.btnOverlay.SetActive(_gameMenuView.tweenMenu.tweenFactor != 0);
			_gameMenuView.btnPictures.value = SaveGameManager.state.hintVisible;
			// The finish callback resets the submenu after closing; it is cleared again in
			// PrepareViewBeforeHide.
			_gameMenuView.tweenMenu.SetOnFinished(CloseBackgroundView);
			ChangeIconCornerFilter();
			_gameMenuView.labelPiecesCount.text = GameState._GetNumbersPiecesCount(GameState.Mode).ToString();

			{   // Rotation labels
				bool canRotation = GameState.GetRotation();
				_gameMenuView.labelRotationOff.gameObject.SetActive(!canRotation);
				_gameMenuView.labelRotationOn.gameObject.SetActive(canRotation);
			}
		}

		public override void PrepareViewBeforeHide()
		{
			base.PrepareViewBeforeHide();

			UIEventListener.Get(_gameMenuView.btnPictures.gameObject).onClick = null;
			UIEventListener.Get(_gameMenuView.btnBackground).onClick = null;
			UIEventListener.Get(_gameMenuView.btnRestart).onClick = null;
			UIEventListener.Get(_gameMenuView.btnSettings).onClick = null;
			UIEventListener.Get(_gameMenuView.btnMenu).onClick = null;
			UIEventListener.Get(_gameMenuView.btnFindPieces).onClick = null;
			UIEventListener.Get(_gameMenuView.btnOverlay).onPress = null;
			UIEventListener.Get(_gameMenuView.btnOverlay).onDrag = null;
			UIEventListener.Get(_gameMenuView.btnOverlay).onClick = null;
			UIEventListener.Get(_btnOpenMenu).onClick = null;
			UIEventListener.Get(_gameMenuView.btnBack).onClick = null;
			UIEventListener.Get(_gameMenuView.btnCornerPieces.gameObject).onClick = null;

			_gameMenuView.tweenMenu.onFinished.Clear();
		}

		private void OnBtnPictureClick(GameObject go)
		{
			// Copies the toggle's current value into saved state, saves it, then applies it to the
			// on-board hint.
			SaveGameManager.state.hintVisible	= _gameMenuView.btnPictures.value;
			SaveGameManager.Save();
			Puzzle.Instance.hint.ChangeState(SaveGameManager.state.hintVisible);
		}

		private void OnBtnBackgroundClick(GameObject go)
		{
			SwitcherSubMenu(false);
		}

		private void OnBtnRestartClick(GameObject go)
		{
			GameState.isStartedNewGame = true;
			// Flags a new game and resets the save while keeping the current rotation setting,
			// then reloads the game scene.
			SaveGameManager.Reset(GameState.GetRotation());
			SceneManager.LoadSceneAsync("game");
		}

		private void OnBtnSettingsClick(GameObject go)
		{
			NavigationController.PushViewControllerPopUp(new SettingsViewController());
		}

		private void OnBtnMenuClick(GameObject go)
		{
			// The menu scene loads asynchronously while UIManager shows its progress.
			AsyncOperation ao = SceneManager.LoadSceneAsync("menu");
			UIManager.StartShowingAsyncOperationProgress(ao);
		}

		/// <summary>
		/// Dragging across the overlay closes the menu just like a tap does.
		/// </summary>
		private void OnBtnOverlayDrag(GameObject go, Vector2 delta)
		{
			OnBtnOverlayClick(go);
		}

		private void OnBtnOverlayPressed(GameObject go, bool pressed)
		{
			if (pressed)
			{
				OnBtnOverlayClick(go);
			}
		}

		private void OnBtnOverlayClick(GameObject go)
		{
			// Input is ignored while the slide tween is still enabled, so repeated taps cannot
			// reverse the menu in the middle of its animation.
			if (!_gameMenuView.tweenMenu.isActiveAndEnabled)
			{
				_gameMenuView.btnOverlay.SetActive(false);
				_gameMenuView.InfoPaused.SetActive (false);
				Statistics.TimerResume();
				_gameMenuView.tweenMenu.PlayReverse();
			}
		}

		private void OnBtnFindPiecesClick(GameObject go)
		{
			Puzzle.Instance.FindPieces();
		}

		private void OnBtnOpenMenuClick(GameObject go)
		{
			if (!_gameMenuView.tweenMenu.isActiveAndEnabled)
			{
				ChangeIconCornerFilter();
				// On the first open the tween target is set once from the menu widget's width; for
				// example, a width of 400 gives to = (-400, 0, 0).
				if (_gameMenuView.tweenMenu.to == Vector3.zero)
					_gameMenuView.tweenMenu.to = Vector3.left * _gameMenuView.tweenMenu.gameObject.GetComponent<UIWidget>().width;

				// The timer stays paused while the menu is open and is resumed in
				// OnBtnOverlayClick.
				Statistics.TimerPaused();
				_gameMenuView.tweenMenu.PlayForward();
				_gameMenuView.btnOverlay.SetActive(true);
				_gameMenuView.InfoPaused.SetActive (true);
			}
		}

		private void OnBtnBackClick(GameObject go)
		{
			SwitcherSubMenu(true);
		}

		private void SwitcherSubMenu(bool isDefault)
		{
			_gameMenuView.tableButton.SetActive(isDefault);
			_gameMenuView.containerBackground.SetActive(!isDefault);
		}

		private void CloseBackgroundView()
		{
			// The background panel is switched back to the button table only once the reverse
			// tween has ended at factor 0, so the menu reopens on its default panel.
			if (_gameMenuView.tweenMenu.tweenFactor == 0 && _gameMenuView.containerBackground.activeSelf)
				SwitcherSubMenu(true);
		}

		private void OnBtnCornerPiecesClick(GameObject go)
		{
			// Sets the filter to the opposite of the saved state, then refreshes the button and
			// its icons.
			PiecesFilter._ToggleBorderFilterState(!SaveGameManager.state.filterEnabled);
			ChangeIconCornerFilter();
		}

		private void ChangeIconCornerFilter()
		{
			// With no corner pieces available, the button is greyed out and its collider is
			// disabled so taps cannot reach it.
			if (!PiecesFilter.checkAvailabilityCornerPieces())
			{
				_gameMenuView.btnCornerPieces.SetState(UIButtonColor.State.Disabled, true);
				_gameMenuView.GetCollider(_gameMenuView.btnCornerPieces.gameObject).enabled = false;
			}
			else
			{
				_gameMenuView.btnCornerPieces.SetState(UIButtonColor.State.Normal, true);
				_gameMenuView.GetCollider(_gameMenuView.btnCornerPieces.gameObject).enabled = true;
			}

			// Exactly one of the two icons is active, chosen by the saved filterEnabled flag.
			_gameMenuView.iconCornerFilterDisabled.SetActive(SaveGameManager.state.filterEnabled);
			_gameMenuView.iconCornerFilterEnabled.SetActive(!SaveGameManager.state.filterEnabled);
		}
	}
}
