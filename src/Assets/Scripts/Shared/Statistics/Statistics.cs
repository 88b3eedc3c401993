/*
 * Keeps one static game timer and an app-wide clock, both driven by a hidden Ticker component that
 * EnsureTicker creates on first need and keeps across scene loads. Each frame, Tick adds
 * Time.deltaTime to the game duration only while the timer runs and is not paused, but always adds
 * it to the clock. The clock fires the second event once for every whole second crossed and the
 * minute event on every sixtieth. Subscribing to either tick event, or starting the timer, creates
 * the ticker; until then nothing advances. StopGameTimer, TrackGameEnd and GameCompleted each stop
 * the timer but leave the duration readable.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Shared.Statistics
{
    /// <summary>
    /// Game timer (game time, paused while a menu is open) and second and minute ticks of the app's clock.
    /// </summary>
    public static class Statistics
    {
        private const string FirstRunKey = "statistics_first_run";

        private static float _duration;
        private static bool _running;
        private static bool _paused;
        private static float _clock;
        /// <summary>
        /// Null until first read, then holds the answer for the rest of the process.
        /// </summary>
        private static bool? _isFirstGameRun;
        private static Ticker _ticker;
        private static Action _minuteTick;
        private static Action _secondTick;

        public static event Action OnTimerMinuteTick
        {
            add { EnsureTicker(); _minuteTick += value; }
            remove { _minuteTick -= value; }
        }

        public static event Action OnTimerSecondTick
        {
            add { EnsureTicker(); _secondTick += value; }
            remove { _secondTick -= value; }
        }

        public static event Action<object> OnGameComplete;

        public static bool IsEmbededPackageOpen { get; set; }

        /// <summary>
        /// True through the whole first session of the app.
        /// </summary>
        public static bool IsFirstGameRun
        {
            get
            {
                if (_isFirstGameRun == null)
                {
                    // Read before the key is written, so the first session sees true. Later reads
                    // in the same process keep that answer even though the key now exists.
                    _isFirstGameRun = !SettingsManager.HasKey(FirstRunKey);
                    SettingsManager.SetBoolean(FirstRunKey, true);
                }
                return _isFirstGameRun.Value;
            }
        }

        /// <summary>
        /// Runs the game timer from the given seconds (those of a continued save).
        /// </summary>
        public static void StartGameTimer(int seconds)
        {
            EnsureTicker();
            // Whole seconds come from the caller; Tick accumulates fractions from here on.
            _duration = seconds;
            _running = true;
            _paused = false;
        }

        public static void StopGameTimer()
        {
            _running = false;
        }

        public static void TimerPaused()
        {
            _paused = true;
        }

        public static void TimerResume()
        {
            _paused = false;
        }

        public static int GetGameDuration()
        {
            // Truncates, so 59.9 seconds reports 59.
            return (int)_duration;
        }

        public static string GetGameDurationFormatted()
        {
            int seconds = GetGameDuration();
            // Example: 3725 seconds gives 1:02:05 and 125 seconds gives 02:05; the hours field
            // only appears from one hour up.
            return seconds >= 3600
                ? string.Format("{0}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60)
                : string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
        }

        public static void TrackGameEnd()
        {
            _running = false;
            Debug.Log("Game end: mode " + GameState.Mode + ", time " + GetGameDurationFormatted());
        }

        public static void GameCompleted(object puzzle)
        {
            _running = false;
            if (OnGameComplete != null)
            {
                OnGameComplete(puzzle);
            }
        }

        private static void Tick(float deltaTime)
        {
            if (_running && !_paused)
            {
                _duration += deltaTime;
            }
            // Walks every whole second crossed during this frame. A long frame that moves the
            // clock from 0.9 to 3.2 fires the second event three times, for seconds 1, 2 and 3.
            // The minute event fires only for seconds 60, 120 and so on.
            int previous = (int)_clock;
            _clock += deltaTime;
            for (int second = previous + 1; second <= (int)_clock; second++)
            {
                if (_secondTick != null) _secondTick();
                if (second % 60 == 0 && _minuteTick != null) _minuteTick();
            }
        }

        private static void EnsureTicker()
        {
            if (_ticker == null)
            {
                var go = new GameObject("StatisticsTicker");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _ticker = go.AddComponent<Ticker>();
            }
        }

        /// <summary>
        /// The only caller of Tick; it exists so that static code receives Unity's per-frame
        /// Update.
        /// </summary>
        private class Ticker : MonoBehaviour
        {
            private void Update()
            {
                Tick(Time.deltaTime);
            }
        }
    }
}
