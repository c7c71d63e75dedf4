// Stand-in for the Prime31 In-App Billing combo (Google Play purchases).
// Instead of billing, every purchase comes back unpaid: the completion handler gets false on the next frame.
// Only a test's own GrantNextPurchaseForTest(productId) makes the next purchase of that product succeed (once).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IAP
{
	static readonly List<string> s_Granted = new List<string>();

	public static void purchaseConsumableProduct(string productId, Action<bool> completionHandler)
	{
		bool paid = s_Granted.Remove(productId);
		Debug.Log("IAP: purchase " + productId + (paid ? ": paid (granted by test)" : ": not paid"));
		EngineHost.Post(delegate
		{
			if (completionHandler != null)
				completionHandler(paid);
		});
	}

	// For tests only: the next purchase of productId succeeds, later ones are unpaid again.
	public static void GrantNextPurchaseForTest(string productId)
	{
		s_Granted.Add(productId);
	}
}
