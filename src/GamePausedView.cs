/*
 * Prefab-assigned buttons and labels for the paused-game popup, read by GamePausedViewController.
 */
using UnityEngine;
using Assets.Scripts.Shared.Engine.UI;

public class GamePausedView : ViewBase
{
	public GameObject btnBackToGameMenu;
	public GameObject btnOverlay;
	public UILabel labelCountPieces;
	public GameObject labelRotationOn;
	public GameObject labelRottationOff;
}
