using UnityEngine;

public static class GameEngineMath
{
	/// <summary>
	/// Maps value linearly so that sourceMin gives destinationMin and sourceMax gives destinationMax.
	/// </summary>
	public static float ScaleValueWithSource(float value, float sourceMin, float sourceMax, float destinationMin, float destinationMax)
	{
		return destinationMin + (value - sourceMin) / (sourceMax - sourceMin) * (destinationMax - destinationMin);
	}

	/// <summary>
	/// As ScaleValueWithSource, with the result kept between the two destination values.
	/// </summary>
	public static float ScaleValueWithSourceClamped(float value, float sourceMin, float sourceMax, float destinationMin, float destinationMax)
	{
		float t = Mathf.Clamp01((value - sourceMin) / (sourceMax - sourceMin));
		return destinationMin + t * (destinationMax - destinationMin);
	}

	/// <summary>
	/// The same linear map for a falling destination range: sourceMin gives destinationMax and
	/// sourceMax gives destinationMin.
	/// </summary>
	public static float ScaleValueInvertedWithSource(float value, float sourceMin, float sourceMax, float destinationMax, float destinationMin)
	{
		return ScaleValueWithSource(value, sourceMin, sourceMax, destinationMax, destinationMin);
	}

	public static float ScaleValueInvertedWithSourceClamped(float value, float sourceMin, float sourceMax, float destinationMax, float destinationMin)
	{
		return ScaleValueWithSourceClamped(value, sourceMin, sourceMax, destinationMax, destinationMin);
	}

	/// <summary>
	/// True with the given chance in percent: 0 never, 100 always.
	/// </summary>
	public static bool GetRandomBool(int chance)
	{
		return Random.Range(0, 100) < chance;
	}

	/// <summary>
	/// Angle in degrees of the line from one point to the other: 0 to the right, 90 up, 180 (or
	/// -180) to the left, -90 down.
	/// </summary>
	public static float AngleFromToD(Vector3 from, Vector3 to)
	{
		return (float)System.Math.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg;
	}
}
