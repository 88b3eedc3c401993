/*
 * Decides when a patrick should be shown and raises OnPatrickShow. On every minute tick from
 * Statistics, it compares the minutes since the last show with a random delay that is chosen
 * lazily. The last show time is kept in PlayerPrefs as a DateTime string. When a show is due too
 * soon after startup, or while loading or puzzle work is active, it rewrites that stored time
 * instead of raising the event.
 */
using Assets.Scripts.Shared.Statistics;
using Game.UI;
using System;
using UnityEngine;

/// <summary>
///     Логика расчета времени, когда можно показывать патрика и рассчет following delay
/// </summary>
public class PatrickSheduler : MonoBehaviour
{
    private const string LastPatrickShowDateTime = "last_patrick_show_date_time";
    private const int MinutesBeforeShowingMIN = 10; // Время показа патрика в минутах
    private const int MinutesBeforeShowingMAX = 30;
    private const int SecondsAfterStartGameBeforShowing = 20; // Время после старта игры, секунды, после которых патрик может появиться

    #region Public properties

    public event Action OnPatrickShow;

    #endregion

    #region Private variables

    private DateTime LastShowingDateTime
    {
        get
        {
            DateTime value;
            var date = PlayerPrefs.GetString(LastPatrickShowDateTime);
            if (DateTime.TryParse(date, out value)) return value;
            // A missing or unparseable value is replaced with MinValue, so the first check after
            // install is always due.
            PlayerPrefs.SetString(LastPatrickShowDateTime, DateTime.MinValue.ToString());
            return DateTime.MinValue;
        }
    }

    private int nextShowingDelay = -1;

    #endregion

    #region Update last visit date

    private void updateShowingDate()
    {
        updateShowingDate(DateTime.Now.ToString());
    }

    private void updateShowingDate(string date)
    {
        PlayerPrefs.SetString(LastPatrickShowDateTime, date);
    }

    #endregion

    #region Monobeh callbacks

    private void Awake()
    {
        Statistics.OnTimerMinuteTick += OnTimerMinuteTick;
    }

    private void OnDestroy()
    {
        // Drops every subscriber so none of them outlives this component.
        OnPatrickShow = null;

        Statistics.OnTimerMinuteTick -= OnTimerMinuteTick;
    }

    #endregion

    #region Check timer fire

    private void OnTimerMinuteTick()
    {
        if ((DateTime.Now - LastShowingDateTime).TotalMinutes > getNextDelay())
        {
            if (Time.time < SecondsAfterStartGameBeforShowing)
            {
                transferShowingOnStartGame();
                return;
            }

            if (LoadingView.IsActive || Puzzle.IsPuzzleCutting || Puzzle.IsPuzzlePlacing)
            {
                transferShowingOnLoading();
                return;
            }

            // Clearing the delay makes the next cycle pick a new random delay.
            resetNextDelay();
            updateShowingDate();
            OnPatrickShow.CallAction();
        }
    }

    private void transferShowingOnStartGame()
    {
        // Moves the last show back by about one delay, with offsets of −5..4 minutes and −59..58
        // seconds. For a delay of 15, a −3 offset and 20 seconds, the elapsed time becomes 12:20.
        // That is below 15, so the show comes about three minutes later.
        var newDate = DateTime.Now - new TimeSpan(0, 0, getNextDelay() + UnityEngine.Random.Range(-5, 5), UnityEngine.Random.Range(-59, 59));
        updateShowingDate(newDate.ToString());
    }

    private void transferShowingOnLoading()
    {
        // Pushes the stored time forward by 1..4 minutes and 1..58 seconds, which postpones the
        // show by that amount.
        var newDate = LastShowingDateTime + new TimeSpan(0, 0, UnityEngine.Random.Range(1, 5), UnityEngine.Random.Range(1, 59));
        updateShowingDate(newDate.ToString());
    }

    private int getNextDelay()
    {
        if (nextShowingDelay == -1)
        {
            // The integer Range excludes its upper bound, so the delay is 10..29 minutes.
            nextShowingDelay = UnityEngine.Random.Range(MinutesBeforeShowingMIN, MinutesBeforeShowingMAX);
        }
        return nextShowingDelay;
    }

    private void resetNextDelay()
    {
        nextShowingDelay = -1;
    }

    #endregion
}
