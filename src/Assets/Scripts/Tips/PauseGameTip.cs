/*
 * Tip that pauses the game while shown; OK hides it, unpauses, and then dispatches
 * PauseGameTipOverEvent.
 */
using System;

[Serializable]
  public class PauseGameTip : Tip {

  [NonSerialized]
  static public string PauseGameTipOverEvent = "PauseGameTipOverEvent";

  public override void Init(string szTitle, string Text) {
    base.Init(szTitle, Text);
    Game.Instance.Pause();
  }

  public override void OK_ButtonClick() {
    Game.Instance.PlayButtonSound();
    gameObject.SetActive(false);
    Game.Instance.UnPause();
    DispatchEvent(PauseGameTipOverEvent);
  }

}
