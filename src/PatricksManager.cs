/*
 * Runs the patricks only on the days its date check passes, and otherwise destroys itself. It
 * shares its TweenPosition through a static field and initializes every child PatrickObject. It
 * also adds a PatrickSheduler whose event shows one patrick chosen at random. A click grants coins
 * through Soomla's StoreInventory, plays a sound and starts a 1.5-second hide animation.
 */
using System;
using Soomla.Store;
using UnityEngine;

/// <summary>
///     Manager for patricks: patricks sheduling and showing
/// </summary>
public class PatricksManager : MonoBehaviour
{
    private const int RewardSize = 100;

    /// <summary>
    /// Static, so PatrickObject can read the animation curve. It is not cleared on destroy.
    /// </summary>
    public static TweenPosition tweenPosition;

    private PatrickObject[] patrickObjects;
    private PatrickSheduler _patrickSheduler;

    #region Monobeh callbacks

    private void Awake()
    {
        var now = DateTime.Now.Date;
        if (now.Month != 3 || now.Day < 17 || now.Day > 18)
        {
            // After this early return the fields stay null, which is why OnDestroy checks the
            // scheduler for null.
            Destroy(gameObject);
            return;
        }

        tweenPosition = GetComponent<TweenPosition>();

        patrickObjects = GetComponentsInChildren<PatrickObject>(true);
        foreach (var po in patrickObjects)
        {
            po.Init(this);
        }

        // The scheduler is added to this same object, so it is destroyed along with the manager.
        _patrickSheduler = gameObject.AddComponent<PatrickSheduler>();
        _patrickSheduler.OnPatrickShow += ShowPatrick;
    }

    private void OnDestroy()
    {
        if (_patrickSheduler != null)
        {
            _patrickSheduler.OnPatrickShow -= ShowPatrick;
            _patrickSheduler = null;
        }

        patrickObjects = null;

        StopAllCoroutines();
    }

    #endregion

    #region Patrick logic

    public void CallPatrickClicked(PatrickObject patrickObject)
    {
        giveReward();
        MusicPlayer.PlayClickPatrickSound();

        patrickObject.HidePatrickAnimated(1.5f);
    }

    private void giveReward()
    {
        // The coin snapshot is taken before the grant, and the counter step is set after it.
        CoinsCounterUpdater.saveScoreBeforeGame();

        StoreInventory.GiveItem("puzzle.currency.coin", RewardSize);

        CoinsCounterUpdater.Curent.setAddingScoreStep(1f);
    }

    #endregion

    public void ShowPatrick()
    {
        // The exclusive upper bound makes every child a possible pick, but at least one child
        // PatrickObject is required.
        patrickObjects[UnityEngine.Random.Range(0, patrickObjects.Length)].ShowPatrick();
    }
}
