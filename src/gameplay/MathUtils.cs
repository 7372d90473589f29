using UnityEngine;

/// <summary>
/// Small math helpers for the level elements and the swaying decorations.
/// </summary>
public static class MathUtils
{
	/// <summary>
	/// Maps value linearly from [fromMin, fromMax] to [toMin, toMax], without clamping; an empty
	/// source range gives toMin.
	/// </summary>
	public static float Remap(float value, float fromMin, float fromMax, float toMin, float toMax)
	{
		float range = fromMax - fromMin;
		if (range == 0f)
		{
			return toMin;
		}

		return toMin + (value - fromMin) / range * (toMax - toMin);
	}

	public static float Sin(float radians)
	{
		return Mathf.Sin(radians);
	}
}
