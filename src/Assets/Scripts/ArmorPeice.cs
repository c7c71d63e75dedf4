/*
 * Holds one armor piece's life; each hit lowers it, notifies the linked ArmorComponant, and the
 * remaining life is the rating.
 */
using System;
using UnityEngine;

[Serializable]
public class ArmorPeice : MonoBehaviour
{
    int Life;

    public ArmorComponant m_ArmorComponant;

    public virtual void Init(int pLife)
    {
        Life = pLife;
    }

    public virtual void GetHit()
    {
        --Life;

        m_ArmorComponant.GetHit();
    }

    public virtual bool IsAlive()
    {
        return Life > 0;
    }

    public virtual int GetArmorRating()
    {
        return Life;
    }
}
