/*
 * Challenge entry that adds a target count and a glyph to the base challenge fields, with no extra
 * behaviour.
 */
using UnityEngine;

[System.Serializable]
public class AreaUsedChallengeDisplay : ChallengeDisplay {
	
	public int Count;
	public GlyphManager.ActiveGlyph GlyphToUse;
	
}
