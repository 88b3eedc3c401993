/*
 * Builds a scrollable grid of friend rows from the Facebook manager's friend info. Init must run
 * before FillFriends, which adds one row per friend and then lays out the grid and resets
 * scrolling.
 */
using UnityEngine;

using Assets.Scripts.Shared.Socialization;
using Assets.Scripts.Shared;

using System.Collections.Generic;

public class FriendsListView : MonoBehaviour {
	UIScrollView		scroll;
	UIGrid				grid;

	List<FriendItem>	friendsList;

	public void Init() {

		scroll = GetComponentInChildren<UIScrollView>();
		grid = scroll.GetComponentInChildren<UIGrid>();

		friendsList = new List<FriendItem>();

	}


	public	void	FillFriends() {
		Dictionary<string, PlayerInfo> friends = MonoSingleton<FacebookManager>.Instance.getFriendsInfo();

		foreach (PlayerInfo info in friends.Values) {

			GameObject newChild = NGUITools.AddChild(grid.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.FRIENDS_LIST_ITEM));
			FriendItem friend = newChild.GetComponent<FriendItem>();
			// Each row is numbered by the list size before it is added, so three friends get 0, 1
			// and 2. A second fill without Dispose continues from 3.
			friend.Init(friendsList.Count.ToString(), info.UserName, info.AvatarTexture);

			friendsList.Add(friend);
		}

		grid.Reposition();
		scroll.ResetPosition();
	}

	public void Dispose() {
		// Destroys the rows and empties the list, so FillFriends again numbers from 0.
		foreach (FriendItem friend in friendsList) {
			friend.Dispose();
		}
		friendsList.Clear();
	}

}
