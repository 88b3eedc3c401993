/*
 * Covers the friends screen, opened by the host and closed by its back button or the device back
 * key, and PatricksManager: present only on the days it checks for, with a tapped patrick that
 * pays 100 coins once and then goes away.
 */
using System;
using UnityEngine;
using Xunit;

public class FriendsAndPatricksTests
{
    [Fact]
    public void FriendsScreenOpenedByHostListsNoFriendsAndClosesByItsBackButtonOrDeviceBack()
    {
        GameRun.Start();
        GameRun.Show("FriendsViewController");
        FrameLoop.Run(1);
        Assert.Contains("FRIENDS_VIEW", GameRun.Screen);
        Assert.Equal(0, GameObject.Find("FRIENDS_VIEW/friendsList/Scroll/Grid").transform.childCount);
        GameRun.Click("FRIENDS_VIEW/btnBack");
        FrameLoop.Run(1);
        Assert.DoesNotContain("FRIENDS_VIEW", GameRun.Screen);

        GameRun.Show("FriendsViewController");
        FrameLoop.Run(1);
        // Escape stands for the device back key; it closes the view and leaves the pack's page
        // showing.
        Input.SetKeyDown(KeyCode.Escape);
        FrameLoop.Run(1);
        Assert.DoesNotContain("FRIENDS_VIEW", GameRun.Screen);
        Assert.Contains("Page_JuicyFruits", GameRun.Screen);
    }

    [Fact]
    public void PatricksManagerRemovesItselfOutsidePatrickDays()
    {
        GameRun.Start();
        DateTime today = DateTime.Now;
        // The expectation is worked out from today's date, so the test holds on any day it runs.
        bool patrickDay = today.Month == 3 && (today.Day == 17 || today.Day == 18);
        Assert.Equal(patrickDay, GameObject.Find("UI Root/Menu/Patricks") != null);
    }

    [Fact]
    public void TappedPatrickGivesHundredCoinsOnceAndHides()
    {
        GameRun.Start();
        int before = Store.Utils.StoreHelper.GetCurrencyCoinsCount();
        // A manager as a patrick day would wake it, built asleep: its Awake holds the date check.
        GameObject holder = Host.B.N("Patricks Asleep", null);
        holder.SetActive(false);
        PatricksManager manager = holder.AddComponent<PatricksManager>();
        PatricksManager.tweenPosition = holder.AddComponent<TweenPosition>();
        // The patrick is built by hand with the children it uses: a hidden particle system and a
        // coins label whose tween is off.
        GameObject patrick = Host.B.N("Patrick", GameObject.Find("UI Root/Menu"), typeof(UI2DSprite), typeof(BoxCollider), typeof(PatrickObject));
        Host.B.N("Particles", patrick, typeof(ParticleSystem)).SetActive(false);
        Host.B.N("Coins", patrick, typeof(UILabel), typeof(TweenPosition)).GetComponent<TweenPosition>().enabled = false;
        patrick.GetComponent<PatrickObject>().Init(manager);
        patrick.GetComponent<PatrickObject>().ShowPatrick();

        GameRun.Click("UI Root/Menu/Patrick");
        // The second tap must not pay again: the balance rises by exactly 100.
        GameRun.Click("UI Root/Menu/Patrick");
        Assert.Equal(before + 100, Store.Utils.StoreHelper.GetCurrencyCoinsCount());
        FrameLoop.Run(11);
        // Eleven seconds later the patrick is gone and the coins label shows the new balance.
        Assert.Null(GameObject.Find("UI Root/Menu/Patrick"));
        Assert.Contains("Coins \"" + (before + 100) + "\"", GameRun.Screen);
    }
}
