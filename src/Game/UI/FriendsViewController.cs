/*
 * Shows the friends screen. Creation initializes and fills the list once, and show and hide wire
 * and clear the back button. Back pops the screen, and disposal destroys the friend rows before
 * the base class disposes the view.
 */
using UnityEngine;

using Assets.Scripts.Shared.Engine.UI;

namespace Game.UI
{
	public class FriendsViewController : ViewControllerBase {
		FriendsView friendsView;
		public FriendsViewController() : base(typeof(FriendsViewController))
		{
			viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.FRIENDS_VIEW));
			friendsView = viewObject.GetComponent<FriendsView>();

		}
		public override void OnViewCreation() {
			base.OnViewCreation();
			// Init must come first, because FillFriends uses the grid and list that Init sets up.
			friendsView.friendsList.Init();
			friendsView.friendsList.FillFriends();
		}

		public override void HandleBackAction()
		{
			NavigationController.PopViewController();
		}
		public override void PrepareViewBeforeShow()
		{
			base.PrepareViewBeforeShow();
			UIEventListener.Get(friendsView.btnBack).onClick = OnBackClick;
		}
		public override void PrepareViewBeforeHide() {
			base.PrepareViewBeforeHide();
			UIEventListener.Get(friendsView.btnBack).onClick = null;
		}

		public override void DisposeView() {
			friendsView.friendsList.Dispose();
			base.DisposeView();
		}

		private void OnBackClick(GameObject go)
		{
			HandleBackAction();
		}
	}
}
