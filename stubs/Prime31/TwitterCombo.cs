// Stand-in for the Prime31 Twitter combo (TwitterCombo, TwitterManager events).
// Instead of a Twitter account the player is never logged in: isLoggedIn is false, showLoginDialog raises
// TwitterManager.loginFailedEvent and postStatusUpdate raises requestDidFailEvent on the next frame, each with
// "not signed in"; logout is only logged.
using System;
using UnityEngine;

public static class TwitterCombo
{
	public static bool isLoggedIn()
	{
		return false;
	}

	public static void showLoginDialog()
	{
		Debug.Log("Twitter: login dialog: not signed in");
		EngineHost.Post(delegate { TwitterManager.RaiseLoginFailed("not signed in"); });
	}

	public static void postStatusUpdate(string status)
	{
		Debug.Log("Twitter: post \"" + status + "\": not signed in");
		EngineHost.Post(delegate { TwitterManager.RaiseRequestDidFail("not signed in"); });
	}

	public static void logout()
	{
		Debug.Log("Twitter: logout");
	}
}

public static class TwitterManager
{
#pragma warning disable 0067 // raised by the real plug-in after a successful login or post; never here
	public static event Action<string> loginSucceededEvent;
	public static event Action<object> requestDidFinishEvent;
#pragma warning restore 0067
	public static event Action<string> loginFailedEvent;
	public static event Action<string> requestDidFailEvent;

	internal static void RaiseLoginFailed(string error)
	{
		Action<string> handler = loginFailedEvent;
		if (handler != null)
			handler(error);
	}

	internal static void RaiseRequestDidFail(string error)
	{
		Action<string> handler = requestDidFailEvent;
		if (handler != null)
			handler(error);
	}
}
