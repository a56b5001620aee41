// Stand-ins for the ad SDKs the game calls: Unity Ads, AdMob, Heyzap and Chartboost. No ad is ever
// ready or available; each call that would show, fetch, load or cache an ad prints one line naming it.
using System;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool IsReady() => false;

		public static void Show() => Console.WriteLine("Advertisement.Show()");
	}
}

namespace admob
{
	public enum AdSize { MediumRectangle }

	public enum AdPosition { MIDDLE_LEFT }

	public class Admob
	{
		static readonly Admob instance = new Admob();

		public static Admob Instance() => instance;

		public void showBannerRelative(AdSize size, AdPosition position, int marginY, string instanceName) =>
			Console.WriteLine($"Admob.showBannerRelative({size}, {position}, {marginY}, {instanceName})");

		public bool isInterstitialReady() => false;

		public void showInterstitial() => Console.WriteLine("Admob.showInterstitial()");

		public void loadInterstitial() => Console.WriteLine("Admob.loadInterstitial()");
	}
}

namespace Heyzap
{
	public static class HZInterstitialAd
	{
		public static bool IsAvailable() => false;

		public static void fetch() => Console.WriteLine("HZInterstitialAd.fetch()");

		public static void show() => Console.WriteLine("HZInterstitialAd.show()");
	}
}

namespace ChartboostSDK
{
	public enum CBLocation { LevelComplete, GameOver }

	public static class Chartboost
	{
		public static bool hasInterstitial(CBLocation location) => false;

		public static void showInterstitial(CBLocation location) => Console.WriteLine($"Chartboost.showInterstitial({location})");

		public static void cacheInterstitial(CBLocation location) => Console.WriteLine($"Chartboost.cacheInterstitial({location})");
	}
}
