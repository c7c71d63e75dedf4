/*
 * Skill that, on unlock, also marks up to two sub keys unlocked and stores its technique duration
 * bonus under one shared key.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat;
using P31RestKit;

[Serializable]
public class TechniqueDurationSkillDisplay : SkillDisplay {
  [NonSerialized]
  public static string TechniqueDurationBonusKey = "TechniqueDurationBonus";
  public float DurationBonus;
  public string SubKey1;
  public string SubKey2;

  public override void Unlock() {
    // Sub keys equal to the empty string are skipped.
    if (SubKey1 != string.Empty) PlayerPrefsObscured.SetInt(SubKey1, Unlocked);
    if (SubKey2 != string.Empty) PlayerPrefsObscured.SetInt(SubKey2, Unlocked);
    base.Unlock();
    PlayerPrefsObscured.SetFloat(TechniqueDurationBonusKey, DurationBonus);
  }
}
