// Stands in for the Vungle video-ad plugin: no ad is ever available.
using System;
using UnityEngine;

public class AdFinishedEventArgs : EventArgs
{
	public bool IsCompletedView { get; set; }
}

public class Vungle
{
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

	public static void init(string androidAppId, string iosAppId, string winAppId)
	{
		Debug.Log("Vungle init (no ads here)");
	}

	public static bool isAdvertAvailable() { return false; }

	// With no ad there is nothing to play, and no ad finishes.
	public static void playAd(bool incentivized, string user, int orientation) { }

	// Test-only: raises onAdFinishedEvent as the SDK does when a video ends; no production code or host calls it.
	public static void SimulateAdFinishedForTests(bool isCompletedView)
	{
		if (onAdFinishedEvent != null) onAdFinishedEvent(new AdFinishedEventArgs { IsCompletedView = isCompletedView });
	}
}
