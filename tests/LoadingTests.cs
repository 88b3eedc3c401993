/*
 * Checks the loading screen, the tip shown in the loading view and dismissing the view by double
 * tap, comparing dumps of the screen against the three known tips.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Loading screen and loading view with a tip.
public class LoadingTests
{
    static readonly string[] Tips = { "Start with the edge pieces.", "The corner filter shows only the corners.", "A magnet finds a piece for you." };

    static void DoubleTap(string path) { GameRun.Click(path); GameRun.Click(path); }

    [Fact]
    public void StartShowsLoadingScreenThenLoadingViewWithTipUntilDownloadsEnd()
    {
        GameRun.Start(0f);
        while (GameObject.Find("Menu") == null) FrameLoop.Step(0.1f);
        Assert.Contains("LoadingScreen/Label \"Loading...\"", GameRun.Screen);
        FrameLoop.Run(0.2f);
        // Captures the tip label text and requires a Progress line further down in the same view
        // dump.
        Match view = Regex.Match(GameRun.Screen, "LOADING_VIEW\\n    tipsLabel \"(.*)\"\\n(.*\\n)*    Progress =");
        Assert.True(view.Success);
        Assert.Contains(view.Groups[1].Value, Tips);
        FrameLoop.Run(6f);
        Assert.DoesNotContain("LOADING_VIEW", GameRun.Screen);
        Assert.DoesNotContain("LoadingScreen", GameRun.Screen);
    }

    [Fact]
    public void TipsComeFromTheTipsFileKeys()
    {
        GameRun.Start(0f);
        // Sixty draws are expected to hit every tip, and the distinct results must be exactly the
        // three known tips.
        Assert.Equal(Tips.OrderBy(t => t), Enumerable.Range(0, 60).Select(i => LoadingTipsManager.GetRandomTip()).Distinct().OrderBy(t => t));
    }

    [Fact]
    public void DoubleTapHidesLoadingViewOnlyOnceWaitingBegan()
    {
        GameRun.Start();
        UIManager.ShowLoadingView();
        // Before waiting has begun, a double tap leaves the view up. After
        // ShowLoadingWhileMonoDownloading and one step, a double tap hides it.
        DoubleTap("LOADING_VIEW/background");
        Assert.Contains("LOADING_VIEW", GameRun.Screen);
        UIManager.ShowLoadingWhileMonoDownloading();
        FrameLoop.Step(0.1f);
        DoubleTap("LOADING_VIEW/background");
        Assert.DoesNotContain("LOADING_VIEW", GameRun.Screen);
    }
}
