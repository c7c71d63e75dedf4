using UnityEngine;

// Vector3 helpers used by Bomb: a copy of the vector with one axis replaced.
public static class VectorExtensions
{
	public static Vector3 SetX(this Vector3 v, float x)
	{
		v.x = x;
		return v;
	}

	public static Vector3 SetY(this Vector3 v, float y)
	{
		v.y = y;
		return v;
	}
}
