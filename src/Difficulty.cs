using UnityEngine;
using System.Collections.Generic;



/// <summary>
/// Field names below are kept as they are because inspector values and prefabs reference them.
/// </summary>
[System.Serializable]
public class Difficulty : DTMonoBehaviour
{

    [System.Serializable]
    public enum CombatObjectDifficulty  //Enum for the difficuty levels for the Combatobjects
    {
        Normal = 0,
        FadingLoop = 1,
        FadingOneShot = 2,
    };



    /// <summary>
    /// Each Weight list must line up index for index with the list it picks from. For example,
    /// NinjaColorWeights pairs with NinjaColorsList, and CombatObjectWeights pairs with
    /// CombatObjectPrefabList.
    /// </summary>
    public List<Weight> NinjaColorWeights;			//the different Weight Lists for the different Game Objects. It scales over the rounds.
    public List<Weight> CombatObjectWeights;
    public List<Weight> CombatObjectStrenghtWeights;
    public List<Weight> CombatObjectDifficultyWeights;
    public List<Weight> BombWeights;
    public List<Weight> ShurikenWeights;
    public List<Texture> NinjaColorsList;			//The list of the Ninjacolor Textures
    public List<CombatObject> CombatObjectPrefabList;	//The prefablist of combatobjects(Ground and Air)
    public List<int> CombatObjectStrenghtList;		//The list of the Strenght values of the combatgobjects e.g 1 or 2
    public List<int> BombCountList;					//The list of the amount of Bombs to use
    public List<int> ShurikenCountList;				//The list of the amount of shrukens to use
    public List<int> NinjaRoundCountList;			//The List of how many rounds a ninja color should stick to
    public float CombatObjectLoopInvisibilityDuration;	//Max Loop Invisibility time
    public float CombatObjectFadeOutDuration;			//Max Fadeout Duration
    public float BaseMinAttackCount;			//MinAttackCount at first round
    public float BaseMaxAttackCount;			//MaxAttackCount at first round
    public float MaxMinAttackCount;				//max value of MinAttackCount
    public float MaxMaxAttackCount;				//max Value of MaxAttackCount
    public float MinAttackCountIncrement;		//value that is added per round to the MinAttackCount
    public float MaxAttackCountIncrement;		//value that is added per round to maxAttackcount
    public float BaseFightDuration;				//base attackduration at the first round
    public float FightDurationPerAttack;		//value that is added per additional attack to the fightduration
    public float[] ItemStrenghtTimeModifiers;
    public Weight MinEnemiesInARow;				//weight for the minimum number of enemies in a row, scaled per round
    public Weight MaxEnemiesInARow;				//weight for the maximum number of enemies in a row, scaled per round

    private float CurrentMinAttackCount;		//the current min Attackcount till new attack sequence
    private float CurrentMaxAttackCount;		//the current max attackcount till new attack sequence
    private float FightDurationDecrease;
    private int NinjaColorIndex;				//current ninjacolor
    /// <summary>
    /// Starts at -1 so the first IncrementCurrentRound lands on round 0, which uses the plain base
    /// values.
    /// </summary>
    private int CurrentRound = -1;				//current round
    /// <summary>
    /// Fixed at three slots, so CombatObjectStrenghtWeights must not hold more than three entries
    /// or the count overflows the array.
    /// </summary>
    private int[] AttackStrenghts = new int[3];	//counts how often each strength was picked in the current round

    public virtual int GetCurrentRound()
    {
        return CurrentRound;
    }

    public virtual void IncrementCurrentRound()
    {			//incrementing the current round. e.g. slider +
        CurrentRound++;
        UpdateRoundValues();
    }

    public virtual void UpdateRoundValues()
    {			//calculation of the Minimum and MaxAttackCount
        // Base plus a per-round step, capped. Example: base 3, increment 0.5, round 4 gives 5,
        // unless MaxMinAttackCount is lower.
        CurrentMinAttackCount = Mathf.Min(BaseMinAttackCount + (CurrentRound * MinAttackCountIncrement), MaxMinAttackCount);
        CurrentMaxAttackCount = Mathf.Min(BaseMaxAttackCount + (CurrentRound * MaxAttackCountIncrement), MaxMaxAttackCount);
        //updating all those different Weight Lists
        UpdateWeightList(NinjaColorWeights);
        UpdateWeightList(CombatObjectWeights);
        UpdateWeightList(CombatObjectStrenghtWeights);
        UpdateWeightList(CombatObjectDifficultyWeights);
        UpdateWeightList(BombWeights);
        UpdateWeightList(ShurikenWeights);

        // Same base, increment and cap rule as UpdateWeightList, but applied to the single row
        // weights.
        MinEnemiesInARow.CurrentWeight = Mathf.Min(MinEnemiesInARow.BaseValue + (CurrentRound * MinEnemiesInARow.Increment), MinEnemiesInARow.MaxValue);
        MaxEnemiesInARow.CurrentWeight = Mathf.Min(MaxEnemiesInARow.BaseValue + (CurrentRound * MaxEnemiesInARow.Increment), MaxEnemiesInARow.MaxValue);
    }

    public virtual void ResetAttackStrenghts()
    {
        int i = 0;
        while (i < AttackStrenghts.Length)
        {
            AttackStrenghts[i] = 0;
            i++;
        }
    }

    public virtual float GetFightDuration(int AttackCount)
    {	//base duration plus a fixed amount for every additional attack
        // One attack gives exactly BaseFightDuration. Example: base 5, 1.5 per attack and 3
        // attacks give 8.
        return BaseFightDuration + ((AttackCount - 1) * FightDurationPerAttack);
    }

    public virtual void SetRound(int iRound)
    {	//setter for the current round
        CurrentRound = iRound;
        UpdateRoundValues();
    }

    public virtual void ResetValues()
    {	//resetter
        // Only the round is reset. Current weights and attack counts keep their old values until
        // UpdateRoundValues runs again.
        CurrentRound = -1;
    }

    public virtual void DecrementDifficulty()
    {	//steps the current round back by one, never below zero
        // Also covers the reset state of -1, which is left unchanged.
        if (CurrentRound <= 0)
        {
            return;
        }
        CurrentRound--;
        UpdateRoundValues();
    }

    public virtual int GetAttackCount()
    {	//random attack count between the rounded min and max AttackCount
        // Float range then truncation. Example: min 2.4 and max 4.6 round to 2 and 5, and the
        // result is 5 only when the random value hits 5 exactly.
        return (int)Random.Range(Mathf.Round(CurrentMinAttackCount), Mathf.Round(CurrentMaxAttackCount));
    }


    public virtual void SetCombatObjectDifficulty(CombatObjectDifficulty COD, CombatObject pCombatObject)
    { //sets the fading behaviour of the combatobject
        switch (COD)
        {
            case CombatObjectDifficulty.Normal:
                // Chained assignment sets every listed flag to false. LoopDisapearing,
                // Disapearing, Energie and InvisibilityDuration are left as they were.
                pCombatObject.HasToDisapear = (pCombatObject.Reapearing = (pCombatObject.InWaitTimeBeforeReapearing = (pCombatObject.InWaitTimeBeforeDisapearing = (pCombatObject.WaitBeforeDisapearing = (pCombatObject.WaitBeforeReapearing = (pCombatObject.WaitOnlyOnceBeforeDisapearing = (pCombatObject.Disappeared = false)))))));
                break;
            case CombatObjectDifficulty.FadingLoop:
                pCombatObject.LoopDisapearing = true;
                pCombatObject.WaitBeforeReapearing = true;
                pCombatObject.Disappeared = true;
                pCombatObject.HasToDisapear = true;
                pCombatObject.Reapearing = true;
                pCombatObject.InWaitTimeBeforeReapearing = false;
                pCombatObject.InWaitTimeBeforeDisapearing = false;
                pCombatObject.WaitBeforeDisapearing = false;
                pCombatObject.WaitOnlyOnceBeforeDisapearing = false;
                // Randomised between half and double. Example: a fade duration of 2 gives an
                // Energie between 1 and 4.
                pCombatObject.Energie = CombatObjectFadeOutDuration * Random.Range(0.5f, 2f);
                pCombatObject.InvisibilityDuration = CombatObjectLoopInvisibilityDuration * Random.Range(0.5f, 2f);
                break;
            case CombatObjectDifficulty.FadingOneShot:
                pCombatObject.Disapearing = true;
                pCombatObject.Disappeared = true;
                pCombatObject.HasToDisapear = true;
                pCombatObject.Reapearing = false;
                pCombatObject.WaitBeforeReapearing = false;
                pCombatObject.InWaitTimeBeforeReapearing = false;
                pCombatObject.InWaitTimeBeforeDisapearing = false;
                pCombatObject.WaitBeforeDisapearing = false;
                pCombatObject.WaitOnlyOnceBeforeDisapearing = false;
                pCombatObject.Energie = CombatObjectFadeOutDuration;
                break;
        }
    }

    public virtual int GetCurrentNinjaRoundCount()
    {	//NinjaRounds of the current NinjaColorindex
        // NinjaRoundCountList must have an entry for every index that NinjaColorsList can return.
        return NinjaRoundCountList[NinjaColorIndex];
    }

    public virtual Texture GetNinjaColor()
    {	//gets the new NinjaColorIndex, looks up the associated colortextures and returns them.
        NinjaColorIndex = GetWeightedRandomIndex(NinjaColorWeights);
        return NinjaColorsList[NinjaColorIndex];
    }

    public virtual Texture GetNinjaColor(int iColor)
    {	//sets the ninjacolorindex to the given value and returns the associated texture
        NinjaColorIndex = iColor;
        return NinjaColorsList[iColor];
    }

    public virtual NinjaColor GetNinjaChallengeManagerColor()
    {
        NinjaColor returnColor = new NinjaColor();
        // Indices follow the order of NinjaColorsList. Any index above 3 maps to White.
        switch (NinjaColorIndex)
        {
            case 0:
                returnColor = NinjaColor.Grey;
                break;
            case 1:
                returnColor = NinjaColor.Blue;
                break;
            case 2:
                returnColor = NinjaColor.Red;
                break;
            case 3:
                returnColor = NinjaColor.White;
                break;
            default:
                returnColor = NinjaColor.White;
                break;
        }
        return returnColor;
    }

    public virtual CombatObject GetCombaObjectPrefab()
    { //returns random combatobject(air/ground)
        return CombatObjectPrefabList[GetWeightedRandomIndex(CombatObjectWeights)];
    }

    public virtual int GetCombaObjectStrenght()
    { //picks a weighted random strength and counts it for the current round
        int strenghtIndex = GetWeightedRandomIndex(CombatObjectStrenghtWeights);
        // Tallies the picked index so a round can see how often each strength came up.
        // ResetAttackStrenghts clears the tally.
        AttackStrenghts[strenghtIndex]++;
        return CombatObjectStrenghtList[strenghtIndex];
    }

    public virtual CombatObjectDifficulty GetCombaObjectDifficulty()
    { //picks a weighted random combatobject difficulty
        // The picked index is cast straight to the enum, so the weight list order must match
        // Normal, FadingLoop, FadingOneShot.
        return ((CombatObjectDifficulty)(GetWeightedRandomIndex(CombatObjectDifficultyWeights)));
    }

    public virtual int GetBombCount()
    { //Bomb amount calculator
        // With no weights configured, bombs are disabled and the result is 0.
        if (BombWeights.Count != 0)
        {
            int weightedRandomIndex = GetWeightedRandomIndex(BombWeights);
            return BombCountList[GetWeightedRandomIndex(BombWeights)];
        }
        else { return 0; }
    }

    public virtual int GetShurikenCount()
    { //shuriken amount calculator
        if (ShurikenWeights.Count != 0)
        {
            int weightedRandomIndex = GetWeightedRandomIndex(ShurikenWeights);
            return ShurikenCountList[weightedRandomIndex];
        }
        else { return 0; }
    }

    public virtual int GetWeightedRandomIndex(List<Weight> WeightList)
    {
        float totalWeight = 0;
        foreach (Weight ThisWeight in WeightList)
        {
            // Zero or negative weights never add to the total, so they are not picked by position.
            if (ThisWeight.CurrentWeight <= 0) continue;
            totalWeight += ThisWeight.CurrentWeight;
        }

        // If every weight is zero or less, the total is 0 and index 0 is returned on the first
        // pass.
        float rndNum = Random.Range(0, totalWeight);

        float totalWeight2 = 0;
        for (int i = 0; i < WeightList.Count; i++)
        {
            Weight currWeight = WeightList[i];
            if (currWeight.CurrentWeight > 0)
            {
                totalWeight2 += currWeight.CurrentWeight;
            }

            if (rndNum <= totalWeight2)
            {
                return i;
            }
        }
        // Also returned for an empty list.
        return 0;
    }

    public virtual void UpdateWeightList(List<Weight> WeightList)
    {	//Updates all the weights in the List by the amount of the current round
        foreach (Weight ThisWeight in WeightList)
        {
            // Example: base 10, increment -2 and max 20 give 4 at round 3.
            ThisWeight.CurrentWeight = Mathf.Min(ThisWeight.BaseValue + (CurrentRound * ThisWeight.Increment), ThisWeight.MaxValue);
        }
    }

    public virtual int GetEnemiesInARow()
    {	//random number of enemies in a row between the current min and max weight
        // Rounded to the nearest whole enemy, so the bounds can each be reached.
        return (int)Mathf.Round(Random.Range(MinEnemiesInARow.CurrentWeight, MaxEnemiesInARow.CurrentWeight));
    }
}
