using Xunit;

public class MenuStartTests
{
    [Fact]
    public void MenuShowsSamplePacksAndReopensLastPack()
    {
        GameRun.Start();
        string screen = GameRun.Screen;
        Assert.Contains("Package Castles", screen);
        Assert.Contains("Cost \"$0.99\"", screen);
        Assert.Contains("Page_JuicyFruits", screen);
    }

    [Fact]
    public void SecondStartInSameProcessIsClean()
    {
        GameRun.Start();
        GameRun.Click("Back Button");
        FrameLoopRun(2);
        GameRun.Click("Package Castles");
        FrameLoopRun(2);
        Assert.Contains("Page_Castles", GameRun.Screen);
    }

    static void FrameLoopRun(float s) { UnityEngine.FrameLoop.Run(s); }
}
