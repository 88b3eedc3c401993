/*
 * Holds the friends screen's back button and friend list component.
 */
using UnityEngine;

using Assets.Scripts.Shared.Engine.UI;

namespace Game.UI
{
	public class FriendsView : ViewBase
	{
		public GameObject btnBack;
		public FriendsListView friendsList;
	}
}
