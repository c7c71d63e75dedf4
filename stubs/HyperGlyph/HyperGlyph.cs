// Stand-in for the HyperGlyph gesture recognizer (GestureSet asset, HyperGlyph static API).
// Instead of recognizing drawn glyphs it only keeps what the game gives it: Init keeps the gesture set,
// ClearPoints empties the list of recorded stroke points (the game records none through it).
using System.Collections.Generic;
using UnityEngine;

public class GestureSet : ScriptableObject
{
}

public static class HyperGlyph
{
	static GestureSet s_Gestures;
	static readonly List<Vector2> s_Points = new List<Vector2>();

	public static void Init(GestureSet gestures)
	{
		s_Gestures = gestures;
		s_Points.Clear();
	}

	public static void ClearPoints()
	{
		s_Points.Clear();
	}
}
