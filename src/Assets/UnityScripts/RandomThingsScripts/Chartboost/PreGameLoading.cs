/*
 * Loading screen that sets up AdMob (with a banner unless ads are removed) and Tapjoy in Start,
 * and shows the version text. It then loads m_szSceneToGo asynchronously and mirrors the load
 * progress in the label and bar.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat;

[Serializable]
public class PreGameLoading : MonoBehaviour
{
	
	public string m_szSceneToGo;
	public SpriteText m_Progress;
	public UIProgressBar m_ProgressBar;
	public SpriteText m_Version;
	
	private bool m_bLoadLevel;
	private AsyncOperation m_LoadOp;
	
	// App IDs for each supported platform.
	public string admobAndroidID;
	public string admobiOSID;
	
	public string tapjoyAndroidID;
	public string tapjoyAndroidKey;
	
	public virtual void Start()
	{
		m_ProgressBar.Value = 0.0f;
		
		// Banner
		AdMob.init(admobAndroidID, admobiOSID);
        if (!PlayerPrefsObscured.HasKey(Game.AddsRemovedKey))
            AdMob.createBanner(AdMobBanner.SmartBanner, AdMobLocation.BottomCenter);
		
		// Tapjoy
		TapjoyAndroid.init(tapjoyAndroidID, tapjoyAndroidKey, true );
		
		// Version
		m_Version.Text = ("Version " + Game.VersionNumber);
		
	}

	
	public virtual void Update()
	{
		// The first Update only sets m_bLoadLevel, so the load starts on the second frame, and
		// only once. A progress of 0.5 shows as "50".
		if(m_bLoadLevel && m_LoadOp == null) m_LoadOp = Application.LoadLevelAsync(m_szSceneToGo);
		m_bLoadLevel = true;
		
		if(m_LoadOp != null)
		{
			m_Progress.Text = string.Empty + Mathf.RoundToInt(m_LoadOp.progress*100);
			m_ProgressBar.Value = m_LoadOp.progress;
		}		
	}
}
