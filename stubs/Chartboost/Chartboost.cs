// Stand-in for the Chartboost Unity plug-in (interstitial ads).
// Instead of showing ads it never has one: init and showInterstitial are only logged, hasCachedInterstitial is
// always false, and cacheInterstitial raises didFailToCacheInterstitialEvent(location) on the next frame.
using System;
using UnityEngine;

public static class Chartboost
{
#pragma warning disable 0067 // raised by the real plug-in when an ad is cached or closed; never here (no ads)
	public static event Action<string> didCacheInterstitialEvent;
	public static event Action<string> didFinishInterstitialEvent;
#pragma warning restore 0067
	public static event Action<string> didFailToCacheInterstitialEvent;

	public static void init(string androidAppId, string androidAppSignature, string iosAppId, string iosAppSignature, bool shouldRequestInterstitialsInFirstSession)
	{
		Debug.Log("Chartboost: init (stand-in, no ads)");
	}

	public static void cacheInterstitial(string location)
	{
		Debug.Log("Chartboost: cacheInterstitial(" + location + "): no ad available");
		EngineHost.Post(delegate
		{
			Action<string> handler = didFailToCacheInterstitialEvent;
			if (handler != null)
				handler(location);
		});
	}

	public static bool hasCachedInterstitial(string location)
	{
		return false;
	}

	public static void showInterstitial(string location)
	{
		Debug.Log("Chartboost: showInterstitial(" + location + "): nothing cached, nothing shown");
	}
}
