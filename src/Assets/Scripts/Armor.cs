/*
 * Tracks a character's armor as a list of ArmorPeice objects. Each piece has a life count and a
 * linked ArmorComponant that shows damage on the model. ResetPeices rebuilds the list from four
 * stored keys: it instantiates one piece per slot from the shared prefab and drops any piece whose
 * stored value is 0. GetHit damages one random piece. If that piece's life runs out, it is
 * destroyed and a destroy sound plays; otherwise a hit sound plays. ArmorComponant counts down its
 * own HP and switches off its removal groups one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat;

[Serializable]
public class Armor : MonoBehaviour
{

    [HideInInspector]
    public List<ArmorPeice> ArmorPeices = new List<ArmorPeice>();


    /// <summary>
    /// Static and not serialized, so it must be assigned from code before ResetPeice instantiates
    /// it.
    /// </summary>
    [NonSerialized]
    public static ArmorPeice ArmorPiecePrefab;

    /// <summary>
    /// Each slot key stores an int that ResetPeice hands to the new piece as its starting life.
    /// </summary>
    [NonSerialized]
    public static string LegKey = "EquippedLeg";
    [NonSerialized]
    public static string ChestKey = "EquippedChest";
    [NonSerialized]
    public static string ArmsKey = "EquippedArm";
    [NonSerialized]
    public static string HeadKey = "EquippedHead";

    [HideInInspector]
    public ArmorComponant HeadArmorComponant;
    [HideInInspector]
    public ArmorComponant ChestArmorComponant;
    [HideInInspector]
    public ArmorComponant ArmArmorComponant;
    [HideInInspector]
    public ArmorComponant LegsArmorComponant;

    public AudioClip[] HitSounds;
    public AudioClip[] DestroySounds;

    /// <summary>
    /// Makes sure every slot key exists, defaulting to 0, so an unequipped slot reads as 0.
    /// </summary>
    public virtual void Start()
    {
        SetPeice(LegKey);
        SetPeice(ChestKey);
        SetPeice(ArmsKey);
        SetPeice(HeadKey);
    }

    private void SetPeice(string PeiceKey)
    {
        // If nothing has been equipped, set ID to 0.
        if (!PlayerPrefsObscured.HasKey(PeiceKey))
            PlayerPrefsObscured.SetInt(PeiceKey, 0);
    }

    public virtual void GetHit()
    {
        // With an empty list a hit does nothing and plays no sound.
        if (ArmorPeices.Count > 0)
        {
            // Pick a random piece.
            int index = UnityEngine.Random.Range(0, ArmorPeices.Count);


            // Get hit!
            ArmorPeices[index].GetHit();

            // If dead, destroy that armor piece.
            if (!(ArmorPeices[index]).IsAlive())
            {
                // The piece is destroyed before RemoveAt, while the index still points at it.
                UnityEngine.Object.Destroy(ArmorPeices[index].gameObject);
                ArmorPeices.RemoveAt(index);

                // Play destroy sound.
                PlayDestroySFX();
            }
            else
                // Play hit sound.
                PlayHitSFX();

        }
    }

    public virtual int GetArmorRating()
    {
        // Sums the remaining lives; for example, pieces with lives 3 and 2 give a rating of 5.
        int r = 0;
        for (int i = 0; i < ArmorPeices.Count; i++)
            r += ArmorPeices[i].GetArmorRating();

        return r;
    }

    public virtual void RemoveDeadArmor()
    {
        // Walks backwards so that RemoveAt does not shift an unchecked element into the current
        // index.
        for (int i = ArmorPeices.Count - 1; i >= 0; i--)
        {
            if (!ArmorPeices[i].IsAlive())
            {
                UnityEngine.Object.Destroy(ArmorPeices[i].gameObject);
                ArmorPeices.RemoveAt(i);
            }
        }
    }

    public virtual bool IsAlive()
    {
        // Check if there's any armor left.
        return ArmorPeices.Count > 0;
    }

    public virtual void AddPeice(ArmorPeice PeiceToAdd)
    {
        ArmorPeices.Add(PeiceToAdd);
    }

    public virtual void ResetPeices()
    {
        // Existing pieces go first, so the list holds only the four new ones before pruning.
        RemoveAllPeices();

        ResetPeice(LegKey, LegsArmorComponant);
        ResetPeice(ChestKey, ChestArmorComponant);
        ResetPeice(ArmsKey, ArmArmorComponant);
        ResetPeice(HeadKey, HeadArmorComponant);

        // Pieces whose key stored 0 start with zero life and are destroyed here, so empty slots
        // leave no piece.
        RemoveDeadArmor();
    }

    public virtual void RemoveAllPeices()
    {
        foreach (ArmorPeice ap in ArmorPeices)
        {
            UnityEngine.Object.Destroy(ap.gameObject);
        }

        ArmorPeices.Clear();
    }

    public virtual void ResetPeice(string PeiceKey, ArmorComponant Componant)
    {
        // The new piece is appended, so the lines below reach it through the last index.
        AddPeice((ArmorPeice)(UnityEngine.Object.Instantiate(ArmorPiecePrefab)));
        ArmorPeices[ArmorPeices.Count - 1].transform.parent = transform;
        ArmorPeices[ArmorPeices.Count - 1].Init(PlayerPrefsObscured.GetInt(PeiceKey, 0));
        ArmorPeices[ArmorPeices.Count - 1].m_ArmorComponant = Componant;
    }

    public virtual void PlayHitSFX()
    {
        // Choose a random hit sound.
        audio.clip = HitSounds[UnityEngine.Random.Range(0, HitSounds.Length)];

        audio.volume = Game.Instance.SFXVolume;
        audio.Play();
    }

    public virtual void PlayDestroySFX()
    {
        // Choose a random destroy sound.
        audio.clip = DestroySounds[UnityEngine.Random.Range(0, DestroySounds.Length)];

        audio.volume = Game.Instance.SFXVolume;
        audio.Play();
    }

}

/// <summary>
/// Holds a hit-point count for one armor slot and maps lost HP onto its removal groups, hiding them
/// one by one.
/// </summary>
[Serializable]
public class ArmorComponant : MonoBehaviour
{
    public ArmorRemovalGroup[] Componants;
    bool Alive;
    public int HP; // How many hits can a componant take?

    private int BaseHP;

    public ArmorComponant()
    {
        Alive = true;
    }

    public virtual void Awake()
    {
        // Remembers the inspector HP so that OnEnable can restore it each time the object is
        // re-enabled.
        BaseHP = HP;
    }

    public virtual void Start()
    {
    }

    public virtual void OnEnable()
    {
        HP = BaseHP;

        for (int i = 0, count = Componants.Length; i < count; i++)
        {
            // Re-enabling a group runs its own OnEnable, which reactivates that group's members.
            Componants[i].gameObject.SetActive(true);
        }
    }

    public virtual void OnDisable()
    {
        for (int i = 0, count = Componants.Length; i < count; i++)
        {
            Componants[i].gameObject.SetActive(false);
        }
    }

    public virtual void GetHit()
    {
        // Groups are switched off from the last index down. With 3 groups and HP 5, the hits to 4
        // and 3 only play hit effects, and the hits to 2, 1 and 0 disable groups 2, 1 and 0.
        if (--HP < Componants.Length)
        {
            Componants[HP].gameObject.SetActive(false);
        }
        else
        {
            for (int i = 0, count = Componants.Length; i < count; i++)
            {
                Componants[i].GetHit();
            }
        }
    }

    public virtual void Disappear()
    {
        for (int i = 0, count = Componants.Length; i < count; i++)
        {
            Componants[i].Disappear();
        }
    }

    public virtual void Reappear()
    {
        for (int i = 0, count = Componants.Length; i < count; i++)
        {
            Componants[i].Reappear();
        }

    }

}

/// <summary>
/// Gives empty virtual handlers for these method names, so calls to them on this object do nothing
/// unless a subclass overrides them.
/// </summary>
[Serializable]
public class ArmorEventAbsorber : MonoBehaviour
{
    public virtual void PlayFootStepSFX()
    {
    }

    public virtual void PlayLandingSFX()
    {
    }

    public virtual void PlayJumpSFX()
    {
    }

    public virtual void PlaySwordSFX()
    {
    }

    public virtual void SwordHit()
    {
    }

    public virtual void BloodSplat()
    {
    }
}
