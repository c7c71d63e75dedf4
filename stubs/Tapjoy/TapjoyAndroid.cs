// Stand-in for the Tapjoy Android plug-in (offer wall, tap points).
// Instead of contacting Tapjoy there are no offers and no points: init and showOffers are only logged,
// getTapPoints raises tapPointsReceivedEvent(0) on the next frame.
using System;
using UnityEngine;

public static class TapjoyAndroid
{
	public static event Action<int> tapPointsReceivedEvent;

	/// <summary>
	/// The plug-in connects to Tapjoy with appId and secretKey. This stub ignores all three
	/// arguments.
	/// </summary>
	public static void init(string appId, string secretKey, bool enableLogging)
	{
		Debug.Log("Tapjoy: init (stand-in, no offers)");
	}

	public static void getTapPoints()
	{
		Debug.Log("Tapjoy: getTapPoints: 0 points");
		EngineHost.Post(delegate
		{
			Action<int> handler = tapPointsReceivedEvent;
			if (handler != null)
				handler(0);
		});
	}

	public static void showOffers()
	{
		Debug.Log("Tapjoy: showOffers: no offer wall");
	}
}
