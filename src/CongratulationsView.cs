/*
 * Holds inspector-assigned references to the puzzle-solved screen's buttons, labels and rotation
 * toggles, built on ViewBase, with no behaviour of its own.
 */
using UnityEngine;
using Assets.Scripts.Shared.Engine.UI;

/// <summary>
/// Widgets of the puzzle-solved screen; wired up by CongratulationsViewController.
/// </summary>
public class CongratulationsView : ViewBase
{
	public GameObject btnQuit;
	public GameObject btnNext;
	public GameObject btnRestart;
	public GameObject btnMail;
	public GameObject IosbtnDone;
	public GameObject Overlay;
	public GameObject AndroidBtnStorage;
	public GameObject IosBtnStorage;
	public UILabel TimerLabel;
	public UILabel piecesCountLabel;
	public UILabel coinsCountLabel;
	public UILabel labelPiggyBank;
	public GameObject rotationOn;
	public GameObject rotationOff;
}
