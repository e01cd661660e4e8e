// Stand-in for the game's Chartboost ad wrapper: no ad network here, so nothing is ever ready.
using System;

public static class ChartboostManager
{
	public static bool IsReadyForInsterstitial(string location) { return false; }
	public static void ShowInterstitial(string location) { Console.WriteLine("Chartboost interstitial not shown: " + location); }
	public static bool HasMoreApps() { return false; }
	public static bool IsReadyForMoreApps() { return false; }
	public static void ShowMoreApps() { Console.WriteLine("Chartboost more apps not shown"); }
}
