/*
 * Keeps the UILabel on the same object showing the game duration, and reformats the text only when
 * the whole-number duration from Statistics changes.
 */
using Assets.Scripts.Shared;
using Assets.Scripts.Shared.Engine.UI;
using Assets.Scripts.Shared.Statistics;
using UnityEngine;

public class GameTimerUpdater : MonoBehaviour
{
	private UILabel _labelTimer;
	private int _oldTime;

	private void Awake()
	{
		_labelTimer	= GetComponent<UILabel>();
	}

	private void Update()
	{
		int time = Statistics.GetGameDuration();

		if (_oldTime != time)
		{
			_labelTimer.text	= Statistics.GetGameDurationFormatted();
			_oldTime = time;
		}
	}
}
