/*
 * Base popup that sets its body and optional title text and hides itself when OK is clicked.
 */
using System;

[Serializable]
  public class Tip : DTMonoBehaviour {
    public SpriteText mSpriteText;
    public SpriteText mTitleSpriteText;

    public virtual void Init(string szTitle, string Text) {
      mSpriteText.Text = Text;
      if (mTitleSpriteText) mTitleSpriteText.Text = szTitle;
    }

    public virtual void Init() {
      // Reapplies the current body text and clears the title.
      Init(string.Empty, mSpriteText.Text);
    }

    public virtual void OK_ButtonClick() {
      Game.Instance.PlayButtonSound();
      gameObject.SetActive(false);
    }

    public virtual void Update() {
    }

}
