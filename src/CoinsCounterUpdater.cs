/*
 * Shows the coin balance in a UILabel and moves the shown value toward the store balance every
 * frame. It rises by the step per frame, capped at the balance, and drops at once when the balance
 * falls. Awake starts from the balance saved by saveScoreBeforeGame when one exists, so a reward
 * earned since then counts up visibly.
 */
using Store.Utils;
using UnityEngine;

/// <summary>
/// Coin balance label; after a reward it counts up from the balance saved before it, step coins a frame.
/// </summary>
public class CoinsCounterUpdater : MonoBehaviour
{
    public static CoinsCounterUpdater Curent;

    /// <summary>
    /// -1 means nothing was saved. Nothing here resets it, so every later counter starts from the
    /// same saved value.
    /// </summary>
    private static int _scoreBeforeGame = -1;
    private UILabel _label;
    private float _shown;
    private float _step = 1f;

    private void Awake()
    {
        Curent = this;
        _label = GetComponent<UILabel>();
        _shown = _scoreBeforeGame >= 0 ? _scoreBeforeGame : StoreHelper.GetCurrencyCoinsCount();
        _label.text = ((int)_shown).ToString();
    }

    private void OnDestroy()
    {
        if (Curent == this)
        {
            Curent = null;
        }
    }

    public static void saveScoreBeforeGame()
    {
        _scoreBeforeGame = StoreHelper.GetCurrencyCoinsCount();
    }

    public void setAddingScoreStep(float step)
    {
        _step = step;
    }

    private void Update()
    {
        int balance = StoreHelper.GetCurrencyCoinsCount();
        if ((int)_shown != balance)
        {
            // Example: shown 10, balance 13, step 1 gives 11, 12, 13 over three frames.
            _shown = _shown < balance ? Mathf.Min(_shown + _step, balance) : balance;
            _label.text = ((int)_shown).ToString();
        }
    }
}
