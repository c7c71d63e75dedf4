/*
 * Tip that pauses the game when shown and, on OK, hides itself and dispatches
 * BackToMenuTipOverEvent.
 */
using System;

[Serializable]
  public class BackToMenuTip : Tip {

  [NonSerialized]
  static public string BackToMenuTipOverEvent = "BackToMenuTipOverEvent";

  public override void Init() {
    base.Init(string.Empty, mSpriteText.Text);
    Game.Instance.Pause();
  }

  public override void OK_ButtonClick() {
    Game.Instance.PlayButtonSound();
    gameObject.SetActive(false);
    DispatchEvent(BackToMenuTipOverEvent);
  }

}
