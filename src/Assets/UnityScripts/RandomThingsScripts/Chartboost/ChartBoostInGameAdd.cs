/*
 * Runs an in-game Chartboost interstitial break and then signals its end. Activate ends the break
 * at once when the ads-removed key is stored. Otherwise it starts a 3-second time-out, requests an
 * interstitial and removes the AdMob banner. The cache, fail and finish handlers, subscribed only
 * while the component is enabled, either show the ad or end the break. EndChartboost puts the
 * banner back unless ads are removed, then dispatches AddsOverEvent.
 */
using System;
using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat;

[Serializable]
public class ChartBoostInGameAdd : DTMonoBehaviour
{

	public virtual void Activate()
	{

		if (PlayerPrefsObscured.HasKey(Game.AddsRemovedKey))
		{
			EndChartboost();
			return;
		}

		// The time-out starts before the request, so a cache that never answers still ends the
		// break after 3 seconds.
		StartCoroutine_Auto(StartTimeOut());
		Chartboost.cacheInterstitial("default");
		AdMob.destroyBanner();
	}

	public virtual IEnumerator StartTimeOut()
	{
		yield return new WaitForSeconds(3);
		EndChartboost();
	}

	public virtual void OnEnable()
	{
		Chartboost.didCacheInterstitialEvent += didCacheInterstitialEvent;
		Chartboost.didFailToCacheInterstitialEvent += didFailToCacheInterstitialEvent;
		Chartboost.didFinishInterstitialEvent += didFinishInterstitialEvent;
	}

	public virtual void OnDisable()
	{
		Chartboost.didCacheInterstitialEvent -= didCacheInterstitialEvent;
		Chartboost.didFailToCacheInterstitialEvent -= didFailToCacheInterstitialEvent;
		Chartboost.didFinishInterstitialEvent -= didFinishInterstitialEvent;
	}

	public virtual void didCacheInterstitialEvent(string param)
	{
		if (Chartboost.hasCachedInterstitial("default"))
		{
			StopAllCoroutines(); // the ad shows: its dismissal ends it, not the time-out
			Chartboost.showInterstitial("default");
		}
		else
		{
			EndChartboost();
		}
	}

	// This event is called whenever an interstitial is dismissed or the user goes to the app store.
	public virtual void didFinishInterstitialEvent(string param)
	{
		EndChartboost();
	}


	public virtual void didFailToCacheInterstitialEvent(string param)
	{
		EndChartboost();
	}

	public virtual void EndChartboost()
	{
        if (!PlayerPrefsObscured.HasKey(Game.AddsRemovedKey))
            AdMob.createBanner(AdMobBanner.SmartBanner, AdMobLocation.BottomCenter);
		DispatchEvent(HSConfirmationDiaplay.AddsOverEvent);
	}
}
