/*
 * Holds the finish screen's exit, puzzle-toggle, wallpaper and email button objects for its
 * controller.
 */
using UnityEngine;

using Assets.Scripts.Shared.Engine.UI;

public class FinishGameView : ViewBase {
	public GameObject btnExit;
	public GameObject btnUpdatePuzzle;
	public GameObject btnSetAsWallpaper;
	public GameObject btnSendEmail;
}
