// Stand-in for the MoVend Android billing plug-in (Amazon build purchases).
// Instead of billing, every purchase comes back unpaid: purchaseCompletedEvent(productId, false) on the next frame.
// Only a test's own GrantNextPurchaseForTest(productId) makes the next purchase of that product succeed (once).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MoVendAndroid
{
	public static event Action<string, bool> purchaseCompletedEvent;

	static readonly List<string> s_Granted = new List<string>();

	public static void purchaseProduct(string productId)
	{
		bool paid = s_Granted.Remove(productId);
		Debug.Log("MoVend: purchase " + productId + (paid ? ": paid (granted by test)" : ": not paid"));
		EngineHost.Post(delegate
		{
			Action<string, bool> handler = purchaseCompletedEvent;
			if (handler != null)
				handler(productId, paid);
		});
	}

	// For tests only: the next purchase of productId succeeds, later ones are unpaid again.
	public static void GrantNextPurchaseForTest(string productId)
	{
		s_Granted.Add(productId);
	}
}
