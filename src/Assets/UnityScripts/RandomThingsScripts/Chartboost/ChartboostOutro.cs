using System;
using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat;

[Serializable]
public class ChartboostOutro : MonoBehaviour
{
	
	/// <summary>
	/// m_bCallAd holds the ad request back by one frame, and m_bAdCalled makes it go out only once.
	/// </summary>
	private bool m_bCallAd;
	private bool m_bAdCalled;
	
	public virtual void Start()
	{
		// The banner is removed whether or not ads were removed.
		AdMob.destroyBanner();
		
		StartCoroutine_Auto( StartTimeOut() );
	}

	
	public virtual IEnumerator StartTimeOut()
	{
		yield return new WaitForSeconds(3);
		EndChartboost();
	}
		
	public virtual void Update()
	{
		// The first Update only sets m_bCallAd, so the request goes out on the second frame. By
		// then the time-out from Start is already running.
		if( m_bCallAd && !m_bAdCalled )
		{
			if (PlayerPrefsObscured.HasKey(Game.AddsRemovedKey)) 
				EndChartboost();
			else
				Chartboost.cacheInterstitial("default");
			
			m_bAdCalled = true;
		}
		m_bCallAd = true;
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
		// Show Chartboost if the add is cached
		if (Chartboost.hasCachedInterstitial("default"))
		{
			StopAllCoroutines(); // the ad shows: its dismissal ends it, not the time-out
			Chartboost.showInterstitial("default");
		}
		else EndChartboost();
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

	/// <summary>
	/// Time-out, cache failure, no cached ad, dismissal and removed ads all quit the application.
	/// </summary>
	public virtual void EndChartboost()
	{
        // Quit the application
        Application.Quit();
	}
}
