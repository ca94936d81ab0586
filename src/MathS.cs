using UnityEngine;

// Small maths helpers.
public static class MathS
{
	public static Vector2 Vector2Lerp(Vector2 from, Vector2 to, float t)
	{
		t = t < 0f ? 0f : (t > 1f ? 1f : t);
		return new Vector2(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t);
	}
}
