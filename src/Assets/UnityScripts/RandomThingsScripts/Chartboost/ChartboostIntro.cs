using System;
using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat;

[Serializable]
public class ChartboostIntro : MonoBehaviour
{
	// App IDs for each supported platform.
	public string androidID;
	public string androidSignature;
	
	public string iOSID;
	public string iOSSignature;
	
	/// <summary>
	/// Loaded by name with Application.LoadLevel, so the scene must be in the build settings.
	/// </summary>
	public string m_szSceneToGo;
	
	public virtual void Start()
	{
		// With ads removed the SDK is never initialised and the next scene loads at once.
		if (PlayerPrefsObscured.HasKey(Game.AddsRemovedKey))
		{
			EndChartboost();
			return;
		}

		Chartboost.init( androidID, androidSignature, iOSID, iOSSignature, true );
		Chartboost.cacheInterstitial("default");
		
		// Three-second cap. If no cache event arrives in time, the next scene loads anyway.
		StartCoroutine_Auto( StartTimeOut() );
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
        // Show Chartboost if the add is cached
        if (Chartboost.hasCachedInterstitial("default"))
        {
            StopAllCoroutines(); // the ad shows: its dismissal ends it, not the time-out
            Chartboost.showInterstitial("default");
        }
            // otherwise go to the scene to go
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
	/// Every path ends here, so m_szSceneToGo loads whether or not an ad was shown.
	/// </summary>
	public virtual void EndChartboost()
	{
		Application.LoadLevel( m_szSceneToGo );
	}
}
