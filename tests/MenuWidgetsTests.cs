/*
 * Exercises menu widgets through clicks and Escape: the special panel toggle, the settings window
 * and the back-button state, the quit confirmation, the rotating promo button and the social
 * buttons. Back presses Escape and steps two frames of 0.1 s. Output redirects Console.Out around
 * an action so logged events and OpenURL lines can be asserted, and restores the old writer even
 * when the action throws.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuWidgetsTests
{
    /// <summary>
    /// Reads the sprite name in parentheses after Show Button in the dump; it throws if the button
    /// is not listed.
    /// </summary>
    static string ShowButtonSprite { get { return GameRun.Screen.Split("Show Button (")[1].Split(')')[0]; } }

    [Fact]
    public void SpecialPanelButtonTogglesAndPressElsewhereHides()
    {
        GameRun.Start();
        GameRun.Click("Special Panel/Show Button");
        Assert.Equal("hide_panel", ShowButtonSprite);
        // A press anywhere else closes the panel.
        GameRun.Click("Background");
        Assert.Equal("show_panel", ShowButtonSprite);
        GameRun.Click("Special Panel/Show Button");
        // Two presses in a row return the panel to closed.
        GameRun.Click("Special Panel/Show Button");
        Assert.Equal("show_panel", ShowButtonSprite);
    }

    [Fact]
    public void SettingsWindowOpensClosesAndBackButtonFollows()
    {
        GameRun.Start();
        Assert.DoesNotContain("Settings Window", GameRun.Screen);
        Assert.False(Host.Program.Click("Settings Window/Close"));   // hidden: takes no tap
        GameRun.Click("Settings Button");
        Assert.Contains("Settings Window", GameRun.Screen);
        // An open UI box makes back close it; once the box is closed, back returns to leaving the
        // package.
        Assert.Equal(BackButtonHelper.BACK_BUTTON_STATE.CLOSE_UI_BOX, BackButtonHelper.CurrentState);
        GameRun.Click("Settings Window/Close");
        Assert.DoesNotContain("Settings Window", GameRun.Screen);
        Assert.Equal(BackButtonHelper.BACK_BUTTON_STATE.EXIT_FROM_PACKAGE, BackButtonHelper.CurrentState);

        GameRun.Click("Settings Button");
        // The first back closes the window and keeps the pack open; the second closes the pack.
        Back();
        Assert.DoesNotContain("Settings Window", GameRun.Screen);
        Assert.Contains("Page_JuicyFruits", GameRun.Screen);
        Back();
        FrameLoop.Run(2);
        Assert.DoesNotContain("Page_JuicyFruits", GameRun.Screen);
    }

    [Fact]
    public void PackClosedUnderTheSettingsWindowLeavesBackOnTheMenuTop()
    {
        GameRun.Start();
        GameRun.Click("Settings Button");
        // The pack is closed while the settings window is open. After the window closes, back acts
        // on the menu top and asks to quit.
        GameRun.Click("Back Button");
        FrameLoop.Run(2);
        GameRun.Click("Settings Window/Close");
        Back();
        Assert.Contains("Do you really want to quit game?", GameRun.Screen);
    }

    [Fact]
    public void BackOnMenuAsksBeforeQuittingNoKeepsAskingYesLeavesWithInterstitial()
    {
        GameRun.Start();
        // The first back closes the reopened pack; only the second reaches the quit question.
        Back();
        FrameLoop.Run(2);
        Back();
        Assert.Contains("Do you really want to quit game?", GameRun.Screen);
        GameRun.Click("QuitConfirmationDialog/Buttons/No");
        FrameLoop.Run(1);
        Assert.DoesNotContain("QuitConfirmationDialog", GameRun.Screen);
        Back();
        Assert.Contains("Do you really want to quit game?", GameRun.Screen);

        UIManager menu = UIManager.Instance;
        // Yes requests an interstitial, logs no Quit line and rebuilds the menu with a new
        // UIManager.
        string log = Output(() => { GameRun.Click("QuitConfirmationDialog/Buttons/Yes"); FrameLoop.Run(6); });
        Assert.Contains("interstitial requested", log);
        Assert.DoesNotContain("Quit\n", log);
        Assert.True(UIManager.Instance != null && UIManager.Instance != menu);
        Assert.DoesNotContain("QuitConfirmationDialog", GameRun.Screen);
    }

    [Fact]
    public void PromoRotatesEvery15SecondsAndTapOpensShownPromo()
    {
        GameRun.Start();
        var promo = GameObject.Find("Promo Button");
        // Starts on promo 2 with its Stars 2 decoration. After 15 s it shows promo 1, and each tap
        // opens the promo on show.
        Assert.Equal("promo_2", promo.GetComponent<UI2DSprite>().sprite2D.name);
        Assert.True(GameObject.Find("Promo Button/Stars 2") != null && GameObject.Find("Promo Button/Stars") == null);
        Assert.Contains("OpenURL: https://promo.example/android/app2", Output(() => GameRun.Click("Promo Button")));
        FrameLoop.Run(15);
        Assert.Equal("promo_1", promo.GetComponent<UI2DSprite>().sprite2D.name);
        Assert.True(GameObject.Find("Promo Button/Stars") != null && GameObject.Find("Promo Button/Stars 2") == null);
        Assert.Contains("OpenURL: https://promo.example/android/app1", Output(() => GameRun.Click("Promo Button")));
    }

    [Fact]
    public void SocialButtonsLogTheClickAndOpenTheirNetwork()
    {
        GameRun.Start();
        GameRun.Click("Settings Button");
        // Each tuple holds a button, the log line it must write and a fragment of the address it
        // opens. The log line must come before OpenURL.
        foreach (var b in new[] { ("btnRateUs", "Rate us", "play.google.com/store/apps/details?id="), ("btnFacebok", "Social button FACEBOOK", "facebook.com"),
            ("btnTwitter", "Social button TWITTER", "twitter.com"), ("btnInstagram", "Social button INSTAGRAM", "instagram.com"), ("btnVk", "Social button VK", "vk.com") })
        {
            string log = Output(() => GameRun.Click("Settings Window/Social/" + b.Item1));
            Assert.Contains(b.Item2, log);
            Assert.Contains("OpenURL: https://", log);
            Assert.Contains(b.Item3, log);
            Assert.True(log.IndexOf(b.Item2) < log.IndexOf("OpenURL"));
        }
    }

    /// <summary>
    /// The tests rely on two 0.1 s steps for the key press to be read and acted on.
    /// </summary>
    static void Back() { Input.SetKeyDown(KeyCode.Escape); FrameLoop.Step(0.1f); FrameLoop.Step(0.1f); }

    static string Output(Action run)
    {
        TextWriter old = Console.Out;
        var w = new StringWriter();
        Console.SetOut(w);
        try { run(); } finally { Console.SetOut(old); }
        return w.ToString();
    }
}
