using System;

[Serializable]
  public class Tip : DTMonoBehaviour {
    public SpriteText mSpriteText;
    public SpriteText mTitleSpriteText;

    public override void Init(string szTitle, string Text) {
      mSpriteText.Text = Text;
      if (mTitleSpriteText) mTitleSpriteText.Text = szTitle;
    }

}
