/*
 * Groups parts of an armor model that are hidden together. Disabling the group hides its members
 * and, once the menu is over, plays its destroy particles. A hit plays one random hit particle
 * effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class ArmorRemovalGroup : MonoBehaviour
{
    public Transform[] Members;
    public ArmorRemovalGroupMember[] m_Members;

    public List<ParticleSystem> OnDesytroyParticlesEffects;
    public List<ParticleSystem> OnHitParticlesEffects;

    public virtual void OnEnable()
    {
        for (int i = 0, count = m_Members.Length; i < count; i++)
        {
            m_Members[i].gameObject.SetActive(true);
        }
    }

    public virtual void OnDisable()
    {
        // The destroy effects are gated on the menu being over, so disabling a group outside play
        // shows no particles.
        if (Game.Instance.bMenuOver)
        {
            foreach (ParticleSystem effect in OnDesytroyParticlesEffects)
            {
                effect.Play();
            }
        }

        for (int i = 0, count = m_Members.Length; i < count; i++)
        {
            m_Members[i].gameObject.SetActive(false);
        }
    }

    public virtual void Disappear()
    {
        for (int i = 0, count = m_Members.Length; i < count; i++)
        {
            m_Members[i].Disappear();
        }
    }

    public virtual void Reappear()
    {
        for (int i = 0, count = m_Members.Length; i < count; i++)
        {
            m_Members[i].Reappear();
        }
    }

    public virtual void GetHit()
    {
        // Maths.RandomInt receives the list count to pick which hit effect plays.
        ParticleSystem hitEffect = OnHitParticlesEffects[Maths.RandomInt(OnHitParticlesEffects.Count)];

        hitEffect.Play();
    }
}
