/*
 * Lets the player set music, sound-effect and voice volume with sliders. Init records the current
 * game volumes and loads them into the sliders, the Update methods apply each slider to the game
 * live, Comfirm writes the three slider values to obscured player prefs, and Cancel restores what
 * Init recorded, so Init must run before Cancel. Start narrows the panel to fit the screen, and
 * the test buttons play a sample with a small press animation.
 */
using System;

[System.Serializable]
public class OptionsManager : UnityEngine.MonoBehaviour {
	public UISlider MusicVolumeSlider;
	public UISlider SFXVolumeSlider;
	public UISlider VoiceVolumeSlider;
	public UnityEngine.GameObject m_TestVoiceButton;
	public UnityEngine.GameObject m_TestSoundButton;
	public UnityEngine.GameObject m_DefaultButton;
	public UnityEngine.GameObject m_TopScroll;
	private float BaseMusicVolume;
	private float BaseSFXVolume;
	private float BaseVoiceVolume;
	private float m_fBaseButtonScale;
	public UnityEngine.AudioSource SFXTestAudioSource;

	public virtual void Start() {
		// Read from the sound test button's x only, then reused for both test buttons and both
		// axes.
		m_fBaseButtonScale = m_TestSoundButton.transform.localScale.x;
		// Only a scroll wider than the screen is shrunk, and only along x. Example: screen width
		// 10, scroll width 12.5 and x scale 1 give ratio 0.8 and a new x scale of 0.8.
		if( !(m_TopScroll.renderer.bounds.size.x <= Game.Instance.m_fScreenWorldWidth)) {
			float fitRatio = Game.Instance.m_fScreenWorldWidth/m_TopScroll.renderer.bounds.size.x;
			float scaledWidth = this.transform.localScale.x*fitRatio;
			UnityEngine.Vector3 scale = this.transform.localScale;
			scale.x = scaledWidth;
			this.transform.localScale = scale;
		}
	}

	public virtual void Comfirm() {
		CodeStage.AntiCheat.PlayerPrefsObscured.SetFloat(Game.Instance.SFXVolumeKey, SFXVolumeSlider.Value);
		CodeStage.AntiCheat.PlayerPrefsObscured.SetFloat(Game.Instance.MusicVolumeKey, MusicVolumeSlider.Value);
		CodeStage.AntiCheat.PlayerPrefsObscured.SetFloat(Game.Instance.VoiceVolumeKey, VoiceVolumeSlider.Value);
	}

	/// <summary>
	/// Restores live game volumes only; stored prefs are untouched.
	/// </summary>
	public virtual void Cancel() {
		Game.Instance.SFXVolume = BaseSFXVolume;
		Game.Instance.MainAudioSource.volume = BaseMusicVolume;
		Game.Instance.VoiceVolume = BaseVoiceVolume;
	}

	public virtual void Init() {
		BaseSFXVolume = SFXVolumeSlider.Value = SFXVolumeSlider.defaultValue = Game.Instance.SFXVolume;
		BaseMusicVolume = MusicVolumeSlider.Value = MusicVolumeSlider.defaultValue = Game.Instance.MainAudioSource.volume;
		BaseVoiceVolume = VoiceVolumeSlider.Value = VoiceVolumeSlider.defaultValue = Game.Instance.VoiceVolume;
	}

	public virtual void UpdateMusicVolume() {
		Game.Instance.MainAudioSource.volume = MusicVolumeSlider.Value;
	}

	public virtual void UpdateSFXVolume() {
		Game.Instance.SFXVolume = SFXVolumeSlider.Value;
	}

	public virtual void UpdateVoiceVolume() {
		Game.Instance.VoiceVolume = VoiceVolumeSlider.Value;
	}

	/// <summary>
	/// Applies the game's base volumes to both the sliders and the live audio; nothing is saved
	/// until Comfirm.
	/// </summary>
	public virtual void ResetToDefault() {
		Game.Instance.DoButtonScaleBump(m_DefaultButton, 1.5f);
		Game.Instance.MainAudioSource.volume = MusicVolumeSlider.Value = Game.Instance.BaseMusicVolume;
		Game.Instance.SFXVolume = SFXVolumeSlider.Value = Game.Instance.BaseSFXVolume;
		Game.Instance.VoiceVolume = VoiceVolumeSlider.Value = Game.Instance.BaseVoiceVolume;
		Game.Instance.PlayButtonSound();
	}

	public virtual void TestVoice() {
		Game.Instance.m_Ninja.PlayAttackVoiceAudio();
		// Snapping to the base scale first means iTween.ScaleFrom, which animates from the given
		// scale back to the current one, always ends at base size even if a previous bump was
		// still running.
		UnityEngine.Vector3 scale = m_TestVoiceButton.transform.localScale;
		scale.x = m_fBaseButtonScale;
		m_TestVoiceButton.transform.localScale = scale;
		scale = m_TestVoiceButton.transform.localScale;
		scale.y = m_fBaseButtonScale;
		m_TestVoiceButton.transform.localScale = scale;
		iTween.ScaleFrom(m_TestVoiceButton, iTween.Hash(new object[]{"x",m_fBaseButtonScale * 0.8f,"y",m_fBaseButtonScale * 0.8f,"time",0.25f,"easetype",iTween.EaseType.easeOutQuad}));
	}

	public virtual void TestSFX() {
		Game.Instance.PlayTestSound();
		UnityEngine.Vector3 scale = m_TestSoundButton.transform.localScale;
		scale.x = m_fBaseButtonScale;
		m_TestSoundButton.transform.localScale = scale;
		scale = m_TestSoundButton.transform.localScale;
		scale.y = m_fBaseButtonScale;
		m_TestSoundButton.transform.localScale = scale;
		iTween.ScaleFrom(m_TestSoundButton, iTween.Hash(new object[]{"x",m_fBaseButtonScale * 0.8f,"y",m_fBaseButtonScale * 0.8f,"time",0.25f,"easetype",iTween.EaseType.easeOutQuad}));
	}
}
