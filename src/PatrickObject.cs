/*
 * Shows one clickable on-screen patrick and plays its hide animation. Init caches the manager and
 * the child particle system, label and label tween. ShowPatrick starts a position tween toward the
 * serialized target and queues hidePatrick to run when the tween finishes. A click is passed to
 * the manager, which calls HidePatrickAnimated. That call freezes the tween, shows the coins label
 * and particles, waits, then resets everything through hidePatrick.
 */
using System.Collections;
using Game.UI;
using Soomla.Store;
using UnityEngine;

/// <summary>
///     Logic for showing patrick on screen
/// </summary>
public class PatrickObject : MonoBehaviour
{
    private const float TweenDuration = 2f;
    private UILabel _labelCoins;
    private GameObject _gameObject;
    private PatricksManager _patricksManager;
    private ParticleSystem _particleSystem;
    /// <summary>
    /// Set while the click animation runs, so clicks are ignored until hidePatrick clears it.
    /// </summary>
    private bool _animated;

    [SerializeField] private Vector3 to;
    private TweenPosition _tweenPatrickPosition;
    private TweenPosition _tweenCoinsPosition;

    #region Monobeh callbacks

    private void OnEnable()
    {
        // Assigning onClick, rather than adding to it, keeps repeated enable cycles from stacking
        // handlers.
        UIEventListener.Get(gameObject).onClick = onPatrickClicked;
    }

    private void OnDisable()
    {
        UIEventListener.Get(gameObject).onClick = null;
    }

    private void OnDestroy()
    {
        UIEventListener.Get(gameObject).onClick = null;

        if (_tweenPatrickPosition != null)
        {
            // Clearing the finish callbacks keeps hidePatrick from running against a destroyed
            // object.
            _tweenPatrickPosition.onFinished.Clear();
            _tweenPatrickPosition = null;
        }

        _gameObject = null;
        _patricksManager = null;
    }

    #endregion

    #region Public API

    public void Init(PatricksManager patricksManager)
    {
        _patricksManager = patricksManager;
        _gameObject = gameObject;

        _particleSystem = GetComponentInChildren<ParticleSystem>(true);
        _labelCoins = GetComponentInChildren<UILabel>(true);
        // Requires the child label to carry a TweenPosition, which hidePatrick and
        // particleAnimation use without checks.
        _tweenCoinsPosition = _labelCoins.GetComponent<TweenPosition>();
    }

    public void ShowPatrick()
    {
        _tweenPatrickPosition = TweenPosition.Begin(gameObject, TweenDuration, to);
        _tweenPatrickPosition.delay = 0.01f;
        // Reads the static tween that PatricksManager.Awake assigns, so Init must come from that
        // manager.
        _tweenPatrickPosition.animationCurve = PatricksManager.tweenPosition.animationCurve;
        _tweenPatrickPosition.duration = TweenDuration;
        // Clearing before adding keeps repeated shows from queueing hidePatrick more than once.
        _tweenPatrickPosition.onFinished.Clear();
        _tweenPatrickPosition.AddOnFinished(hidePatrick);

        SetActiveState(true);
    }

    /// <summary>
    ///     Hides the patrick.
    /// </summary>
    private void hidePatrick()
    {
        SetActiveState(false);

        // Rewinds both tweens, so the next show and the next click animation start again from
        // their beginnings.
        _tweenPatrickPosition.ResetToBeginning();
        _particleSystem.gameObject.SetActive(false);
        _labelCoins.cachedGameObject.SetActive(false);
        _tweenCoinsPosition.ResetToBeginning();

        _animated = false;
    }

    public void HidePatrickAnimated(float delay)
    {
        _animated = true;
        StartCoroutine(particleAnimation(delay));
    }

    private IEnumerator particleAnimation(float delay)
    {
        // Disabling the movement tween stops the patrick where it is, so the tween cannot finish
        // and call hidePatrick before the delay ends.
        _tweenPatrickPosition.enabled = false;
        _labelCoins.cachedGameObject.SetActive(true);

        _tweenCoinsPosition.enabled = true;
        _particleSystem.gameObject.SetActive(true);

        yield return new WaitForSeconds(delay);

        hidePatrick();
    }

    public void SetActiveState(bool isActive)
    {
        _gameObject.SetActive(isActive);
    }

    #endregion

    #region Actions

    /// <summary>
    ///     Прокликали патрика
    /// </summary>
    private void onPatrickClicked(GameObject go)
    {
        if (_animated) return;
        _patricksManager.CallPatrickClicked(this);
    }

    #endregion
}
