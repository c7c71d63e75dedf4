// Stand-in for the Prime31 AdMob plug-in (banner ads).
// Instead of showing a banner it only logs the calls.
using UnityEngine;

public enum AdMobBanner
{
	SmartBanner
}

public enum AdMobLocation
{
	BottomCenter
}

public static class AdMob
{
	public static void init(string androidPublisherId, string iosPublisherId)
	{
		Debug.Log("AdMob: init (stand-in, no ads)");
	}

	public static void createBanner(AdMobBanner type, AdMobLocation placement)
	{
		Debug.Log("AdMob: createBanner(" + type + ", " + placement + "): no banner shown");
	}

	public static void destroyBanner()
	{
		Debug.Log("AdMob: destroyBanner");
	}
}
