/*
 * Drives a rain effect that fades in after the object is enabled and then fires lightning strikes
 * at random intervals. OnEnable records BirthTime. LateUpdate ramps rain alpha, volume, emission
 * rate, specular wetness and sprite darkness from 0 to 1 over FadeInDuration. After that it decays
 * the flash brightness that each strike sets to 1. Lightning can strike only after the fade-in
 * finishes. SetActive pauses this processing without deactivating the object, and ResetValues
 * restores the dry, normal-brightness material state.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RainManager : MonoBehaviour
{
	public LightningStrike m_LightningStrike;
	public Camera m_Camera;
	public float FadeInDuration;
	   int CurrentRaindrop;
	public Renderer RainRenderer;
	   float BirthTime;
	
	public float InScreenLightningMaxX;
	public float RandomLightningMaxX;
	public float MinRandomLightningDelay;
	public float MaxRandomLightningDelay;
	public AudioSource m_RainAudioSource;
	public AudioSource m_LightningStrikeAudioSource;
	public AudioClip[] m_StrikeSounds;
	   float NextLightningStikeTime;
	public float MaxSound;
	public List<Material> MaterialsAffectedByRain = new List<Material>   ();
	public Color DrySpecularColor;
	public Color WetSpecularColor;
	public List<Material> MaterialsAffectedByRainDarkness = new List<Material>   ();
	public List<tk2dSprite> SpritesAffectedByRainDarkness = new List<tk2dSprite>   ();
	public Color NormalBrightnessColor;
	public Color DarkBrightnessColor;
	public Color LightningBrightnessColor;
	   float MaxEmissionRate;
	   float FadeInPercentage;
	   bool LerpAtMax;
	   float m_fLightningBrightness;
	   bool m_bActive = true;
	public float m_fLightningBrightnessSpeed = 1;
	public ParticleSystem RainParticleSystem;
	/// <summary>
	/// Stores the inspector emission rate as the fade-in target before zeroing it, so the rain
	/// starts invisible and silent.
	/// </summary>
	public virtual void Awake ()
	{
		m_LightningStrike.gameObject.SetActive (false);
		m_RainAudioSource.volume = 0;
		NextLightningStikeTime = Time.time + Random.Range (MinRandomLightningDelay, MaxRandomLightningDelay);
		MaxEmissionRate = RainParticleSystem.emissionRate;
		RainParticleSystem.emissionRate = 0;
	}
	public virtual void LateUpdate ()
	{
		if (!m_bActive) return;
		int i;
		// Example: with FadeInDuration 4 and 2 seconds since enabling, the value is 0.5; it is
		// capped at 1.
		FadeInPercentage = Mathf.Min ((Time.time - BirthTime) / FadeInDuration, 1);
		// The frame that reaches 1 still applies the full values here; later frames move on to the
		// flash decay.
		if (!LerpAtMax) {
			if (FadeInPercentage >= 1) {
				LerpAtMax = true;
				FadeInPercentage = 1;
			}
			RainRenderer.sharedMaterial.color = new Color (RainRenderer.sharedMaterial.color.r, RainRenderer.sharedMaterial.color.g, RainRenderer.sharedMaterial.color.b, FadeInPercentage);
			m_RainAudioSource.volume = Game.Instance.SFXVolume * FadeInPercentage * MaxSound;
			for (i = 0; i < MaterialsAffectedByRain.Count; i++) {
				MaterialsAffectedByRain [i].SetColor ("_SpecColor", Color.Lerp (DrySpecularColor, WetSpecularColor, FadeInPercentage));
				MaterialsAffectedByRain [i].SetFloat ("_Shininess", Mathf.Lerp (1.0f, 0.5f, FadeInPercentage));
			}
			// During fade-in only the sprites darken; the darkness materials are left alone until
			// a flash recolours them.
			for (i = 0; i < SpritesAffectedByRainDarkness.Count; i++) {
				SpritesAffectedByRainDarkness [i].color = Color.Lerp (NormalBrightnessColor, DarkBrightnessColor, FadeInPercentage);
			}
			RainParticleSystem.emissionRate = Mathf.Lerp (0, MaxEmissionRate, FadeInPercentage);
		} else {
			if (m_fLightningBrightness > 0) {
				// With speed 1 a flash fades over one second: materials return from the lightning
				// colour to normal, and sprites return to dark.
				m_fLightningBrightness = Mathf.Max (m_fLightningBrightness - Time.deltaTime * m_fLightningBrightnessSpeed, 0);
				for (i = 0; i < MaterialsAffectedByRainDarkness.Count; i++) {
					MaterialsAffectedByRainDarkness [i].color = Color.Lerp (NormalBrightnessColor, LightningBrightnessColor, m_fLightningBrightness);
				}
				for (i = 0; i < SpritesAffectedByRainDarkness.Count; i++) {
					SpritesAffectedByRainDarkness [i].color = Color.Lerp (DarkBrightnessColor, LightningBrightnessColor, m_fLightningBrightness);
				}
			}
		}
		// If the strike is refused, the time is not rescheduled, so it is retried every frame
		// until a strike happens.
		if (Time.time >= NextLightningStikeTime) {
			LighningStrike (false);
		}
	}
	/// <summary>
	/// Acts only after fade-in, while the object is active and no strike is already showing.
	/// ForceInScreen picks the in-screen horizontal limit instead of the random one.
	/// </summary>
	public virtual void  LighningStrike (bool ForceInScreen)
	{
		if (LerpAtMax && gameObject.activeInHierarchy && !m_LightningStrike.gameObject.activeSelf) {
			PlayLightningSFX (m_LightningStrikeAudioSource);
			m_LightningStrike.Strike (!ForceInScreen ? RandomLightningMaxX : InScreenLightningMaxX);
			NextLightningStikeTime = Time.time + Random.Range (MinRandomLightningDelay, MaxRandomLightningDelay);
			m_fLightningBrightness = 1;
		}
	}
	public virtual void  PlayLightningSFX (AudioSource pAudioSource)
	{
		// The integer overload of Random.Range excludes its upper bound, so every index is valid;
		// the array needs at least one clip.
		pAudioSource.clip = m_StrikeSounds [Random.Range (0, m_StrikeSounds.Length)];
		pAudioSource.volume = Game.Instance.SFXVolume;
		pAudioSource.Play ();
	}
	
	/// <summary>
	/// Leaves the audio volume and emission rate as they are.
	/// </summary>
	public virtual void ResetValues ()
	{
		int i;
		for (i = 0; i < MaterialsAffectedByRain.Count; i++) {
			MaterialsAffectedByRain [i].SetColor ("_SpecColor", DrySpecularColor);
			MaterialsAffectedByRain [i].SetFloat ("_Shininess", 1.0f);
		}
		for (i = 0; i < MaterialsAffectedByRainDarkness.Count; i++) {
			MaterialsAffectedByRainDarkness [i].color = NormalBrightnessColor;
		}
		for (i = 0; i < SpritesAffectedByRainDarkness.Count; i++) {
			SpritesAffectedByRainDarkness [i].color = NormalBrightnessColor;
		}
		RainRenderer.sharedMaterial.color = new Color (RainRenderer.sharedMaterial.color.r, RainRenderer.sharedMaterial.color.g, RainRenderer.sharedMaterial.color.b, 0);
	}
	public virtual void OnEnable ()
	{
		m_bActive = true;
		LerpAtMax = false;
		BirthTime = Time.time;
		RainParticleSystem.Play ();
	}
	public virtual void OnDisable ()
	{
		// Unity's object test skips the call when the system is unassigned or already destroyed.
		if (RainParticleSystem)
			RainParticleSystem.Stop ();
	}
	/// <summary>
	/// Only gates LateUpdate; the GameObject stays active, and OnEnable sets the flag back to true.
	/// </summary>
	public virtual void SetActive (bool bActive)
	{
		m_bActive = bActive;
	}
}
