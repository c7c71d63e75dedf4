/*
 * Tip that records the time it was shown when Init runs and overrides Update with an empty body.
 */
using System;
using UnityEngine;

[Serializable]
  public class InGameTip : Tip {
  public float Duration; 
  private float BirthTime;

  public override void Init(string szTitle, string Text) {
    base.Init (szTitle, Text);
    BirthTime = Time.time;
  }

  public override void Update() {
  }

}
