/*
 * Runs an animated tutorial with four pages that OnNext cycles through in order. Show must be
 * called first, since Update does nothing while the tutorial is hidden. Page 0 loops three demos
 * (follow, cross and poke), and page 1 loops a shuriken demo. Each demo runs on a timer that
 * respawns it every 2.5 seconds with a scale pop. Page 2 pulses the alpha of three icons, and page
 * 3 has no animation. SetPage resets the timers and objects of the page it opens, so each demo
 * restarts from the beginning.
 */
using System;
using UnityEngine;

[Serializable]
public class Tutorial : MonoBehaviour
{
    public GameObject m_PanelEasy;
    public GameObject m_PanelNormal;
    public GameObject m_PanelHard;
    public GameObject m_PanelOther;
    public GameObject m_NextButton;
    public GameObject m_Cross;
    public GameObject m_Follow;
    public GameObject m_Poke;

    public UISlider m_FollowLine;
    public UISlider m_CrossLine;
    public PackedSprite m_PokeTap;

    public GameObject m_FollowHand;
    public GameObject m_CrossHand;
    public GameObject m_PokeHand;

    public GameObject m_Shuriken;
    public UISlider m_ShurikenLine;
    public GameObject m_ShurikenHand;

    public GameObject m_HardCross;
    public GameObject m_HardFollow;
    public GameObject m_HardPoke;

    /// <summary>
    /// Each progress value counts seconds into its demo's current loop. The matching duration stays
    /// 0 until the first spawn sets it to 2.5.
    /// </summary>
    float m_fFollowProgress;
    float m_fFollowDuration = 0;
    float m_fCrossProgress;
    float m_fCrossDuration = 0;
    float m_fPokeProgress;
    float m_fPokeDuration = 0;
    float m_fShurikenProgress;
    float m_fShurikenDuration = 0;
	
	float m_fPokeHandBaseScale;
	
	float m_fHardFadeValue;
	
	float m_fFollowScale;
	float m_fCrossScale;
	float m_fPokeScale;
	float m_fShurikenScale;

    int m_iPage;
	
	bool m_bShown;

    public virtual void Awake()
    {
        // Base scales are cached so each respawn can restore them before the pop tween, and
        // repeated loops start from the same size.
        m_fPokeHandBaseScale = m_PokeHand.transform.localScale.x;

        m_fFollowScale = m_Follow.transform.localScale.x;
        m_fCrossScale = m_Cross.transform.localScale.x;
        m_fPokeScale = m_Poke.transform.localScale.x;
        m_fShurikenScale = m_Shuriken.transform.localScale.x;
    }
	
	public virtual void Show()
	{
		m_bShown = true;
		SetPage(0);
		
		// Panels are moved to x 0 while their y and z are kept.
		m_PanelEasy.transform.localPosition = new Vector3(0f, m_PanelEasy.transform.localPosition.y, m_PanelEasy.transform.localPosition.z);
		m_PanelNormal.transform.localPosition = new Vector3(0f, m_PanelNormal.transform.localPosition.y, m_PanelNormal.transform.localPosition.z);
		m_PanelHard.transform.localPosition = new Vector3(0f, m_PanelHard.transform.localPosition.y, m_PanelHard.transform.localPosition.z);
		m_PanelOther.transform.localPosition = new Vector3(0f, m_PanelOther.transform.localPosition.y, m_PanelOther.transform.localPosition.z);
	}
	
	public virtual void Hide()
	{
		m_bShown = false;
	}
	
	public virtual void SetPage(int iPage)
	{
		m_iPage = iPage;
		m_PanelEasy.SetActive(m_iPage == 0);
		m_PanelNormal.SetActive(m_iPage == 1);
		m_PanelHard.SetActive(m_iPage == 2);
		m_PanelOther.SetActive(m_iPage == 3);
		
		// Zeroed progress with inactive objects makes the next Update respawn each demo straight
		// away.
		if(m_iPage == 0)
		{
			m_fFollowProgress = 0;
			m_fCrossProgress = 0;
			m_fPokeProgress = 0;
			
			m_Follow.SetActive(false);
			m_Cross.SetActive(false);
			m_Poke.SetActive(false);
			
			m_FollowHand.SetActive(false);
			m_CrossHand.SetActive(false);
			m_PokeHand.SetActive(false);
			
			m_PokeTap.gameObject.SetActive(false);
		}
		else if(m_iPage == 1)
		{
			m_fShurikenProgress = 0;
			m_Shuriken.SetActive(false);
			m_ShurikenHand.SetActive(false);
		}
		else if(m_iPage == 2)
		{
			// A fade value of 0 gives cos 0, so Update also starts the icons fully opaque,
			// matching the alpha of 1 set here.
			m_fHardFadeValue = 0;
			Color crossColor = m_HardCross.renderer.material.color;
			m_HardCross.renderer.material.color = new Color(crossColor.r, crossColor.g, crossColor.b, 1f);
			Color followColor = m_HardFollow.renderer.material.color;
			m_HardFollow.renderer.material.color = new Color(followColor.r, followColor.g, followColor.b, 1f);
			Color pokeColor = m_HardPoke.renderer.material.color;
			m_HardPoke.renderer.material.color = new Color(pokeColor.r, pokeColor.g, pokeColor.b, 1f);
		}
	}
	
	public virtual void OnNext()
	{
		Game.Instance.PlayButtonSound();
		Game.Instance.DoButtonScaleBump(m_NextButton, 1.5f);
		// The modulo wraps page 3 back to page 0.
		SetPage((m_iPage + 1) % 4);
	}
	
    public virtual void Update()
    {
		if(!m_bShown) return;
        if (m_iPage == 0) // Easy tutorial
        {
            m_fFollowProgress += Time.deltaTime;
            // The demo respawns on the first frame after a reset, because progress is then above 0
            // and the object is inactive.
            if (m_fFollowProgress > 0 && !m_Follow.activeSelf)
            {
                m_Follow.SetActive(true);
                m_FollowHand.SetActive(true);

                Quaternion followRotation = m_Follow.transform.rotation;
                Vector3 followEuler = followRotation.eulerAngles;
                followEuler.z = UnityEngine.Random.value * 360;
                followRotation.eulerAngles = followEuler;
                m_Follow.transform.rotation = followRotation;

                Vector3 followPosition = m_Follow.transform.localPosition;
                // The int overload of Random.Range gives x as -2, -1, 0 or 1.
                followPosition.x = UnityEngine.Random.Range(-2, 2);
                m_Follow.transform.localPosition = followPosition;

                m_Follow.transform.localScale = new Vector3(m_fFollowScale, m_fFollowScale, m_Follow.transform.localScale.z);

                // ScaleFrom animates from 1.2 times the current scale back down to it in 0.1
                // seconds.
                iTween.ScaleFrom(m_Follow, iTween.Hash("x", m_Follow.transform.localScale.x * 1.2f, "y", m_Follow.transform.localScale.y * 1.2f, "time", 0.1f, "easetype", iTween.EaseType.easeOutQuad));

                m_fFollowDuration = 2.5f;
            }

            // At the end of a loop the line's x scale is negated, so the next swipe runs the other
            // way.
            if (m_fFollowProgress > m_fFollowDuration)
            {
                m_fFollowProgress = 0;
                Vector3 followLineScale = m_FollowLine.transform.localScale;
                followLineScale.x *= -1;
                m_FollowLine.transform.localScale = followLineScale;
                m_Follow.SetActive(false);
                m_FollowHand.SetActive(false);
            }

            // The line hides in the last 0.25 seconds (2.25 to 2.5 s), and the hand shows only
            // from 0.25 s to 2.25 s.
            m_FollowLine.renderer.enabled = !(m_fFollowProgress > m_fFollowDuration - 0.25f);
            m_FollowHand.renderer.enabled = (m_fFollowProgress >= 0.25f && m_fFollowProgress <= m_fFollowDuration - 0.25f);

            // The slider stays at 0 for the first half second, then fills over one second. For
            // example, progress 1.0 gives 0.5, and it reaches 1 at 1.5 seconds.
            m_FollowLine.Value = Maths.Clamp(m_fFollowProgress - 0.5f, 0, 1);
            Vector3 followKnob = m_FollowLine.GetKnob().transform.position;
            // The hand tracks the slider knob in x and y and keeps its own z.
            m_FollowHand.transform.position = new Vector3(followKnob.x, followKnob.y, m_FollowHand.transform.position.z);



            m_fCrossProgress += Time.deltaTime;
            if (m_fCrossProgress > 0 && !m_Cross.activeSelf)
            {
                m_Cross.SetActive(true);
                m_CrossHand.SetActive(true);

                Quaternion crossRotation = m_Cross.transform.rotation;
                Vector3 crossEuler = crossRotation.eulerAngles;
                crossEuler.z = UnityEngine.Random.value * 360;
                crossRotation.eulerAngles = crossEuler;
                m_Cross.transform.rotation = crossRotation;

                Vector3 crossPosition = m_Cross.transform.localPosition;
                crossPosition.x = UnityEngine.Random.Range(-2, 2);
                m_Cross.transform.localPosition = crossPosition;

                m_Cross.transform.localScale = new Vector3(m_fCrossScale, m_fCrossScale, m_Cross.transform.localScale.z);

                iTween.ScaleFrom(m_Cross, iTween.Hash("x", m_Cross.transform.localScale.x * 1.2f, "y", m_Cross.transform.localScale.y * 1.2f, "time", 0.1f, "easetype", iTween.EaseType.easeOutQuad));

                m_fCrossDuration = 2.5f;
            }

            if (m_fCrossProgress > m_fCrossDuration)
            {
                m_fCrossProgress = 0;
                Vector3 crossLineScale = m_CrossLine.transform.localScale;
                // The cross line flips its y scale instead of x, so it reverses along its other
                // axis.
                crossLineScale.y *= -1;
                m_CrossLine.transform.localScale = crossLineScale;
                m_Cross.SetActive(false);
                m_CrossHand.SetActive(false);
            }

            m_CrossLine.renderer.enabled = !(m_fCrossProgress > m_fCrossDuration - 0.25f);
            m_CrossHand.renderer.enabled = (m_fCrossProgress >= 0.25f && m_fCrossProgress <= m_fCrossDuration - 0.25f);

            m_CrossLine.Value = Maths.Clamp(m_fCrossProgress - 0.5f, 0, 1);
            Vector3 crossKnob = m_CrossLine.GetKnob().transform.position;
            m_CrossHand.transform.position = new Vector3(crossKnob.x, crossKnob.y, m_CrossHand.transform.position.z);



            // Taken before progress advances, so the tap below fires only on the frame fT first
            // reaches 1.
            float fPrevT = Maths.Clamp(m_fPokeProgress - 0.5f, 0, 1);

            m_fPokeProgress += Time.deltaTime;
            if (m_fPokeProgress > 0 && !m_Poke.activeSelf)
            {
                m_Poke.SetActive(true);
                m_PokeHand.SetActive(true);

                Vector3 pokePosition = m_Poke.transform.localPosition;
                pokePosition.x = UnityEngine.Random.Range(-2, 2);
                m_Poke.transform.localPosition = pokePosition;

                m_Poke.transform.localScale = new Vector3(m_fPokeScale, m_fPokeScale, m_Poke.transform.localScale.z);

                iTween.ScaleFrom(m_Poke, iTween.Hash("x", m_Poke.transform.localScale.x * 1.2f, "y", m_Poke.transform.localScale.y * 1.2f, "time", 0.1f, "easetype", iTween.EaseType.easeOutQuad));

                m_fPokeDuration = 2.5f;
            }

            if (m_fPokeProgress > m_fPokeDuration)
            {
                m_fPokeProgress = 0;
                m_Poke.SetActive(false);
                m_PokeHand.SetActive(false);
            }

            m_PokeHand.renderer.enabled = (m_fPokeProgress >= 0.25f && m_fPokeProgress <= m_fPokeDuration - 0.25f);

            float fT = Maths.Clamp(m_fPokeProgress - 0.5f, 0, 1);
            // As fT goes from 0 to 1 the hand moves from an offset of 0.5, 0.75 onto the poke
            // target. At fT 0.5 the offset is 0.25, 0.375, the scale is 1.25 times base and the
            // angle is 25 degrees.
            m_PokeHand.transform.position = new Vector3(m_Poke.transform.position.x + Mathf.Lerp(0.5f, 0f, fT), m_Poke.transform.position.y + Mathf.Lerp(0.75f, 0f, fT), m_PokeHand.transform.position.z);

            float fHandScale = m_fPokeHandBaseScale * Mathf.Lerp(1.5f, 1f, fT);
            m_PokeHand.transform.localScale = new Vector3(fHandScale, fHandScale, m_PokeHand.transform.localScale.z);

            Quaternion pokeHandRotation = m_PokeHand.transform.rotation;
            Vector3 pokeHandEuler = pokeHandRotation.eulerAngles;
            pokeHandEuler.z = Mathf.Lerp(10f, 40f, fT);
            pokeHandRotation.eulerAngles = pokeHandEuler;
            m_PokeHand.transform.rotation = pokeHandRotation;

            // The tap animation starts once per loop, at 1.5 seconds, when the hand lands.
            if(fPrevT < 1 && fT == 1f)
			{
				m_PokeTap.gameObject.SetActive(true);
				m_PokeTap.PlayAnim(0);
			}
        }
        else if (m_iPage == 1) // Normal tutorial
        {
            m_fShurikenProgress += Time.deltaTime;
            if (m_fShurikenProgress > 0 && !m_Shuriken.activeSelf)
            {
                m_Shuriken.SetActive(true);
                m_ShurikenHand.SetActive(true);

                Vector3 shurikenStart = m_Shuriken.transform.localPosition;
                // The shuriken starts at x 2.5.
                shurikenStart.x = 2.5f;
                m_Shuriken.transform.localPosition = shurikenStart;

                m_Shuriken.transform.localScale = new Vector3(m_fShurikenScale, m_fShurikenScale, m_Shuriken.transform.localScale.z);

                iTween.ScaleFrom(m_Shuriken, iTween.Hash("x", m_Shuriken.transform.localScale.x * 1.2f, "y", m_Shuriken.transform.localScale.y * 1.2f, "time", 0.1f, "easetype", iTween.EaseType.easeOutQuad));

                m_fShurikenDuration = 2.5f;
            }

            if (m_fShurikenProgress > m_fShurikenDuration)
            {
                m_fShurikenProgress = 0;
                Vector3 shurikenLineScale = m_ShurikenLine.transform.localScale;
                shurikenLineScale.x *= -1;
                m_ShurikenLine.transform.localScale = shurikenLineScale;
                m_Shuriken.SetActive(false);
                m_ShurikenHand.SetActive(false);
            }

            m_ShurikenLine.renderer.enabled = !(m_fShurikenProgress > m_fShurikenDuration - 0.25f);
            m_ShurikenHand.renderer.enabled = (m_fShurikenProgress >= 0.25f && m_fShurikenProgress <= m_fShurikenDuration - 0.25f);

            m_ShurikenLine.Value = Maths.Clamp(m_fShurikenProgress - 0.5f, 0, 1);

            Vector3 shurikenPosition = m_Shuriken.transform.localPosition;
            // It moves left 2 units per second, reaching about x -2.5 when the loop ends at 2.5
            // seconds.
            shurikenPosition.x -= 2 * Time.deltaTime;
            m_Shuriken.transform.localPosition = shurikenPosition;

            Vector3 shurikenKnob = m_ShurikenLine.GetKnob().transform.position;
            m_ShurikenHand.transform.position = new Vector3(shurikenKnob.x, shurikenKnob.y, m_ShurikenHand.transform.position.z);
        }
        else if (m_iPage == 2) // Hard tutorial
        {
            // The value grows by pi per second, so the alpha below completes one cycle every 2
            // seconds.
            m_fHardFadeValue += Mathf.PI * Time.deltaTime;

            // The cosine is remapped from -1..1 to 0..1: the alpha is 1 at 0 s, 0 at 1 s and 1
            // again at 2 s.
            float c = (Mathf.Cos(m_fHardFadeValue) + 1) / 2f;

            Color crossColor = m_HardCross.renderer.material.color;
            crossColor.a = c;
            m_HardCross.renderer.material.color = crossColor;

            Color followColor = m_HardFollow.renderer.material.color;
            followColor.a = c;
            m_HardFollow.renderer.material.color = followColor;

            Color pokeColor = m_HardPoke.renderer.material.color;
            pokeColor.a = c;
            m_HardPoke.renderer.material.color = pokeColor;
        }
    }
	
	public virtual int GetPage()
	{
		return m_iPage;
	}
}
