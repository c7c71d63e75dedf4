using UnityEngine;

// One technique of the GlyphManager (Clear1..3, AreaSwipe, AutoPerfect, OneHitOnly, SkipFight, Focus, KeenEye1/2).
// GlyphManager calls StartUp when the technique is chosen, Activate when it takes effect, Trigger when it strikes,
// End when a lasting technique is over.
[System.Serializable]
public class Glyph : MonoBehaviour
{
  public string Name;
  public SkillDisplay SkillDisplay;      // the skill-tree node that unlocks it (Key, ActivationCost)

  public AudioClip CompletedVoice;       // played by GlyphManager on the ninja's voice
  public AudioClip StartUpSound;
  public AudioClip TriggerSound;

  public GameObject Effect;              // shown while a lasting technique is active (GlyphManager ends AreaSwipe,
                                         // AutoPerfect and OneHitOnly; the others leave it unset)
  public ParticleEffect TriggerEffect;   // played when the technique strikes

  [System.NonSerialized]
  public static AudioSource m_AudioSource; // the ninja's glyph audio source (set by Ninja.Awake)

  public void Awake()
  {
    // The effect starts hidden so that only Activate shows it.
    if (Effect)
      Effect.SetActive(false);
  }

  public void StartUp()
  {
    PlaySound(StartUpSound);
  }

  public void Activate()
  {
    if (Effect)
      Effect.SetActive(true);
  }

  public void Trigger()
  {
    PlaySound(TriggerSound);

    if (TriggerEffect)
      TriggerEffect.Play();
  }

  public void End()
  {
    if (Effect)
      Effect.SetActive(false);
  }

  /// <summary>
  /// m_AudioSource is static, so every glyph shares one source. Volume is set before each play so
  /// changes to SFXVolume apply; a null clip plays nothing.
  /// </summary>
  public void PlaySound(AudioClip Clip)
  {
    if (Clip)
    {
      m_AudioSource.volume = Game.Instance.SFXVolume;
      m_AudioSource.PlayOneShot(Clip);
    }
  }
}
