/*
 * Calculates coin and piggy-bank rewards for finishing a picture at a difficulty mode, and random
 * piggy shake bonuses. The coin reward is the bonus for reaching the mode minus what the player's
 * earlier progress on the picture already earned. Each per-mode bonus shrinks as more pictures in
 * the pack reach that mode. Pictures from image-of-the-day or my-images packs, or pictures that
 * cannot be looked up, pay only the minimal coin reward, and their full reward goes to the piggy
 * bank instead. All state is static; the singleton instance exists only so that its constructor
 * fills the multiplier table.
 */
using DLC;
using Game.UI;
using Story;
using UnityEngine;
using System.Linq;

public sealed class EconomicsManager {

	private static readonly EconomicsManager _instance = new EconomicsManager();

    private static int _initialCoinsAmount = 2000;

    private static int _initialMagnetAmount = 6;

    private static float _minimalImageCompletionReward = .0f;
    private static float[] _difficultyBonus = new float[] { 39, 38, 37, 36, 35, 34, 33, 32, 31, 30 };
    private static float[] _rotationBonus = new float[] { 40, 39, 38, 37, 36, 35, 34, 33, 32, 31 };
    /// <summary>
    /// Indexed by how many pictures in a pack have reached a mode. Its 31 entries cover counts 0
    /// through 30.
    /// </summary>
    private static float[] _rewardMultiplier;

    private static float _minRewardModeMultiplier = 2f;

    private static int _initialPiggyBalance = 100;

    private static float _defaultSteepRate = 3.0f;

    private static float _goodUserMedianPiggyBreak = 2500;

    private static float _badUserMedianPiggyBreak = 500;

    private static float _piggyBankPercent = 0.02f;

    private static int _piggyShakeBonus = 50;

    private static int _minPiggyShakeBonus = 1;

    private static int _maxPiggyShakeBonus = 100;

    public static EconomicsManager Instance {
        get { return _instance; }
    }

    public static int InitialCoinsAmount {
        get { return _initialCoinsAmount; }
    }

    public static int InitialMagnetAmount
    {
        get { return _initialMagnetAmount; }
    }

    public static int InitialPiggyBankBalance {
        get { return _initialPiggyBalance; }
    }

    public EconomicsManager() {
        _rewardMultiplier = new float[31];

        for (int i = 0; i < _rewardMultiplier.Length; i++) {
            var v = i + 1.0f;
            // Computes (1 - log base 30 of (i+1)) / 2, floored at zero. Index 0 gives 0.5, and
            // index 29 gives 0 because log30(30) is 1, so from 29 completions on a mode pays
            // nothing.
            _rewardMultiplier[i] = Mathf.Max((1.0f - Mathf.Log(v, 30.0f)) / 2.0f, 0);
        }
    }

    public static int GetClaimableCoinsRewardForMode(string alias, int index, int mode, bool rotation) {
        // For piggy-bound packs the player gets only the minimal reward, for example 2 coins in
        // mode 0.
        var score = IsPictureRewardGoesToPiggy(alias, index) ?
            GetMinimalReward(mode) :
            GetNormalClaimableCoinsRewardForMode(alias, index, mode, rotation);
        
        return Mathf.CeilToInt(score);
    }

    public static float GetNormalClaimableCoinsRewardForMode(string alias, int index, int mode, bool rotation) {
        // The minimal reward is a floor. It matters when the incremental reward is 0 because the
        // mode was already completed.
        var score = Mathf.Max(
            GetCoinsRewardForModeAndPackage(alias, index, mode, rotation),
            GetMinimalReward(mode));

        score *= getCoinsRewardMultiplier();

        return score;
    }

    public static int GetPiggyRewardForMode(string alias, int index, int mode, bool rotation) {
        var score = IsPictureRewardGoesToPiggy(alias, index) ?
            GetNormalClaimableCoinsRewardForMode(alias, index, mode, rotation) :
            GetClaimableCoinsRewardForMode(alias, index, mode, rotation) * _piggyBankPercent;

        return Mathf.CeilToInt(score);
    }

    private static float GetCoinsRewardForModeAndPackage(string alias, int index, int mode, bool rotation) {
        var progress = GameProgress.GameProgressState.Load();
        var pic = GameProgress.GameProgressState.Load().GetProgress(alias, index);
        var normalModes = ProgressToMultiplierMap(progress.CollectProgress(alias, false));
        var rotationModes = ProgressToMultiplierMap(progress.CollectProgress(alias, true));
        
        // The rotation bonus table is added only when rotation is on, and it uses progress counts
        // collected separately for rotation.
        var money = GetCoinsRewardForMode(mode, false, normalModes) + (rotation ? GetCoinsRewardForMode(mode, true, rotationModes) : 0);
        // Progress above the current mode is capped at the mode, so replaying a lower mode yields
        // 0 rather than a negative value.
        var prevMode = Mathf.Min(pic.normalProgress, mode);
        var prevModeRotation = Mathf.Min(pic.rotationProgress, mode);

        var prevMoney = GetCoinsRewardForMode(prevMode, false, normalModes) +
                         (rotation ? GetCoinsRewardForMode(prevModeRotation, true, rotationModes) : 0);

        return Mathf.Max(money - prevMoney, 0);
    }

    private static bool IsPictureRewardGoesToPiggy(string alias, int index) {
        try {
            var picture = Content.GetPictureSet(alias).Pictures[index];
            var pack = Content.GetPictureSet(picture.PictureSetAlias);
            // The picture's own PictureSetAlias is looked up, which can differ from alias, for
            // example when alias names a collection of pictures.
            return pack.IsImageOfTheDay || pack.IsMyImages;
        } catch (System.Exception ex) {
            Debug.LogError(ex);
            // Any lookup failure is logged and counts as piggy-bound, so only the minimal reward
            // is paid.
            return true;
        }
    } 

    private static int[] ProgressToMultiplierMap(int[] progress) {
        var modes = new int[_difficultyBonus.Length];

        for (int i = 0; i < progress.Length; i++) {
            // Each picture with progress P increments modes[0..P], so modes[p] counts pictures
            // that have reached at least mode p. A progress of -1 adds nothing.
            for (int p = 0; p <= progress[i]; p++) {
                modes[p]++;
            }
        }

        return modes;
    }

    private static int GetCoinsRewardForMode(int mode, bool rotation, int[] modes) {
        var score = _minimalImageCompletionReward;
        var bonuses = rotation ? _rotationBonus : _difficultyBonus;
        // Sums the bonuses for modes 0 through mode, capped at the table length of 10. For mode 1
        // in the normal table with no prior completions, this is 39*0.5 + 38*0.5 = 38.5, which
        // rounds up to 39.
        var modeBound = Mathf.Min(bonuses.Length, mode + 1);

        for (int i = 0; i < modeBound; i++) {
            var k = modes[i];
            score += bonuses[i] * _rewardMultiplier[k];
        }

        return (Mathf.CeilToInt(score));
    }

    public static int GetMinimalReward(int mode) {
        // Two coins per mode level: mode 0 gives 2 and mode 3 gives 8.
        var score = _minRewardModeMultiplier * (mode + 1);
        return Mathf.CeilToInt(score);
    }

    private static float getCoinsRewardMultiplier() {
        float multiplier = 1.0f;

        // Owning the my-images feature raises every normal reward by 10%.
        if(DLC.Purchases.GoodOldPuzzlesStore.isItemPurchased("puzzles.feature.myimages")) {
            multiplier += 0.1f;
        }

        return multiplier;
    }

    public static int GetPiggyShakeBonus(int currentBalance) {
        // Draws a bell-shaped random integer in 1..100 centred on the expected value for the
        // balance. For example, balance 100 gives an expected value of about 42.
        return haussIntRange(_minPiggyShakeBonus, _maxPiggyShakeBonus, Mathf.RoundToInt(expectedValuePiggy(currentBalance)));
    }

    public static bool BreakPiggyRoll(int currentBalance, bool isGoodUser) {
        return false;
    }

    private static float breakPiggyChance(int currentBalance, bool isGoodUser) {
        var median = isGoodUser ? _goodUserMedianPiggyBreak : _badUserMedianPiggyBreak;

        return currentBalance > median ?
            0.005f + 0.18f * Mathf.Exp(-Mathf.Pow((median - currentBalance) / 1000.0f, 2.0f)) :
            0.005f;
    }

    private static float getHaussFloat(float steepRate) {
        float result = 0;

        var roundedRate = Mathf.CeilToInt(steepRate);
        var additionalLast = steepRate - roundedRate;

        for(int i = 0; i < roundedRate; i++) {
            // With the default rate of 3.0, this is the mean of three uniform samples: a bell
            // shape on 0..1 centred at 0.5.
            result += Random.value;
        }

        if (additionalLast > 0) {
            result += Random.value * additionalLast;
        }

        return result / steepRate;
    }

    private static int haussIntRange(int min, int max, int median) {
        // Starts outside the range to force at least one draw. It then rejects draws until one
        // lands within [min, max].
        float result = max + 1;
        while (result > max || result < min) {
            var sample = getHaussFloat(_defaultSteepRate);
            // The range is twice the larger distance from the median to a bound. For min 1, max
            // 100 and median 42 it is 116, so sample 0.5 maps to 42 and sample 0.0 maps to -16,
            // which is rejected.
            var range = System.Math.Max(Mathf.Abs(median - min), Mathf.Abs(max - median)) * 2;
            result = (sample - 0.5f) * range + median;
        }

        return Mathf.CeilToInt(result);
    }

    private static float expectedValuePiggy(int currentBalance) {
        // Computes 50 - ln(b+1)^2 / e, clamped to 0..50. A balance of 0 gives 50, and larger
        // balances give smaller expected bonuses.
        return Mathf.Clamp((50f - Mathf.Pow(Mathf.Log(currentBalance + 1), 2.0f) / Mathf.Exp(1)), 0f, 50f);
    }
}
