/*
 * Holds prefab-assigned references to the in-game menu's buttons, slide tween, panels, filter
 * icons and labels, which GameMenuViewController wires to handlers and toggles on and off.
 */
using Assets.Scripts.Shared;
using Assets.Scripts.Shared.Engine.UI;
using Assets.Scripts.Shared.Statistics;
using Soomla.Store;
using Store.Utils;
using UnityEngine;


namespace Game.UI
{
	public class GameMenuView : ViewBase
	{
		public UIToggle btnPictures;
		public GameObject btnBackground;
		public GameObject btnRestart;
		public GameObject btnSettings;
		public GameObject btnMenu;
		public GameObject btnOverlay;
		public GameObject btnBack;
		public GameObject btnFindPieces;
		public TweenPosition tweenMenu;
		public GameObject tableButton;
		public GameObject containerBackground;
		public UIButtonColor btnCornerPieces;
		public GameObject iconCornerFilterEnabled;
		public GameObject iconCornerFilterDisabled;
		public UILabel labelPiecesCount;
		public GameObject labelRotationOn;
		public GameObject labelRotationOff;

		public GameObject InfoPaused;

		/// <summary>
		/// Used to switch the corner-pieces button's hit area on and off; gives null when the
		/// object has no BoxCollider2D.
		/// </summary>
		public BoxCollider2D GetCollider(GameObject gameObjectWithCollider)
		{
			return gameObjectWithCollider.GetComponent<BoxCollider2D>();
		}
	}
}
