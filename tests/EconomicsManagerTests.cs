/*
 * Checks the coin and piggy-bank rewards of EconomicsManager against a small content set built in
 * the constructor.
 */
using System.IO;
using DLC;
using SimpleJSON;
using Story;
using UnityEngine;
using Xunit;

public class EconomicsManagerTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets fresh frame state and its own
    /// temporary data folder, and saved progress does not carry from one test to another.
    /// </summary>
    public EconomicsManagerTests()
    {
        FrameLoop.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory("econ").FullName;
        // Two packs: econ_reg, a regular pack with two pictures, and econ_day, an image_of_the_day
        // pack with one.
        Content.Instance.Merge(new Content(JSONNode.Parse(
            "{\"packs\":[{\"alias\":\"econ_reg\",\"pictures\":[{},{}]},{\"alias\":\"econ_day\",\"type\":\"image_of_the_day\",\"pictures\":[{}]}]}")));
        var mine = new PictureSet(Content.MY_IMAGES, PictureSetType.MY_IMAGES);
        mine.AddPicture(new Picture(Content.MY_IMAGES, 1));
        Content.MyImages = mine;
        GameState.PictureSetAlias = "econ_reg";
    }

    [Fact]
    public void RewardGrowsWithModeAndRotation()
    {
        // Mode 0 pays 20 and mode 1 pays 39; with rotation mode 1 pays 79, about twice as much,
        // plus 2 into the piggy bank.
        Assert.Equal(20, EconomicsManager.GetClaimableCoinsRewardForMode("econ_reg", 0, 0, false));
        Assert.Equal(39, EconomicsManager.GetClaimableCoinsRewardForMode("econ_reg", 0, 1, false));
        Assert.Equal(79, EconomicsManager.GetClaimableCoinsRewardForMode("econ_reg", 0, 1, true));
        Assert.Equal(2, EconomicsManager.GetPiggyRewardForMode("econ_reg", 0, 1, true));
    }

    [Fact]
    public void CompletedProgressIsNotPaidTwice()
    {
        // Once mode 1 of picture 0 is completed it pays the minimal reward, while other modes and
        // pictures still pay their own amounts, 19 and 16.
        GameProgress.GameProgressState.Load().SetCompleted("econ_reg", 0, 1, false);
        Assert.Equal(EconomicsManager.GetMinimalReward(1), EconomicsManager.GetClaimableCoinsRewardForMode("econ_reg", 0, 1, false));
        Assert.Equal(19, EconomicsManager.GetClaimableCoinsRewardForMode("econ_reg", 0, 2, false));
        Assert.Equal(16, EconomicsManager.GetClaimableCoinsRewardForMode("econ_reg", 1, 0, false));
    }

    // The picture's own pack decides, whatever set is active (a Started or Completed page holds other packs' pictures).
    [Theory]
    [InlineData("econ_reg", "econ_day", 4, 39)]
    [InlineData(Content.MY_IMAGES, Content.MY_IMAGES, 4, 39)]
    [InlineData("econ_reg", "missing", 4, 39)]
    [InlineData("econ_day", "econ_reg", 39, 1)]
    public void PiggyPicturesPayMinimalCoinsAndTheRewardIntoThePiggyBank(string activeSet, string alias, int coins, int piggy)
    {
        // Pictures of the image_of_the_day pack, of My Images or of an unknown pack pay 4 coins
        // and put 39 into the piggy bank; a regular pack's picture pays 39 and 1, even while the
        // day pack is the active set.
        GameState.PictureSetAlias = activeSet;
        Assert.Equal(coins, EconomicsManager.GetClaimableCoinsRewardForMode(alias, 0, 1, false));
        Assert.Equal(piggy, EconomicsManager.GetPiggyRewardForMode(alias, 0, 1, false));
    }

    [Fact]
    public void ShakeBonusStaysWithinItsBounds()
    {
        // Many draws are made because a single one could land inside the bounds by chance.
        for (int i = 0; i < 300; i++)
        {
            Assert.InRange(EconomicsManager.GetPiggyShakeBonus(1000), 1, 100);
        }
    }
}
