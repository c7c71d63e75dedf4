/*
 * Adds reading and replacing a SpriteText's text to the scale pulse inherited from
 * ExpendAndReverseDisplay.
 */
using System;

[Serializable]
public class ModifiableTextExpendAndReverseDisplay : ExpendAndReverseDisplay
{
    public SpriteText m_SpriteText;

    public virtual void SetText( string Text)
    {
        m_SpriteText.Text = Text;
    }
    
    public virtual string GetText()
    {
        return m_SpriteText.Text;
    }
}
