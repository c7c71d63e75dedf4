/*
 * Skill that, on unlock, also marks up to two sub keys unlocked and stores its bonus completion
 * time under one shared key.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat;
using P31RestKit;

[Serializable]
public class HourGlassSkillDisplay : SkillDisplay {
  [NonSerialized]
  public static string BonusCompletionTimeKey = "BonusCompletionTime";
  public float        BonusCompletionTime;
  public string       SubKey1;
  public string       SubKey2;

  public override void Unlock() {
    // Written before base.Unlock so its Save call includes them.
    if (SubKey1 != string.Empty) PlayerPrefsObscured.SetInt(SubKey1, Unlocked);
    if (SubKey2 != string.Empty) PlayerPrefsObscured.SetInt(SubKey2, Unlocked);
    base.Unlock();
    PlayerPrefsObscured.SetFloat(BonusCompletionTimeKey, BonusCompletionTime);
  }
}
