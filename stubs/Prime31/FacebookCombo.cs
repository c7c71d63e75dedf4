// Stand-in for the Prime31 Facebook combo (FacebookCombo, FacebookManager events, FacebookSessionDefaultAudience).
// Instead of a Facebook session there is never one: isSessionValid is false, a login raises
// FacebookManager.loginFailedEvent and a reauthorization raises reauthorizationFailedEvent on the next frame,
// each with the error "not signed in"; logout is only logged.
using System;
using Prime31;
using UnityEngine;

public enum FacebookSessionDefaultAudience
{
	OnlyMe
}

public static class FacebookCombo
{
	public static bool isSessionValid()
	{
		return false;
	}

	public static void loginWithReadPermissions(string[] permissions)
	{
		Debug.Log("Facebook: login (" + string.Join(", ", permissions ?? new string[0]) + "): not signed in");
		EngineHost.Post(delegate { FacebookManager.RaiseLoginFailed(new P31Error("not signed in")); });
	}

	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
	{
		Debug.Log("Facebook: reauthorize (" + string.Join(", ", permissions ?? new string[0]) + "): not signed in");
		EngineHost.Post(delegate { FacebookManager.RaiseReauthorizationFailed(new P31Error("not signed in")); });
	}

	public static void logout()
	{
		Debug.Log("Facebook: logout");
	}
}

public static class FacebookManager
{
#pragma warning disable 0067 // raised by the real plug-in on a successful sign-in; never here
	public static event Action sessionOpenedEvent;
	public static event Action reauthorizationSucceededEvent;
#pragma warning restore 0067
	public static event Action<P31Error> loginFailedEvent;
	public static event Action<P31Error> reauthorizationFailedEvent;

	internal static void RaiseLoginFailed(P31Error error)
	{
		Action<P31Error> handler = loginFailedEvent;
		if (handler != null)
			handler(error);
	}

	internal static void RaiseReauthorizationFailed(P31Error error)
	{
		Action<P31Error> handler = reauthorizationFailedEvent;
		if (handler != null)
			handler(error);
	}
}
