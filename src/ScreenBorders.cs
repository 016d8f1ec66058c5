using UnityEngine;

/// <summary>
/// Four screen-edge segments in pixel coordinates, pulled inward by indent on every side.
/// </summary>
public class ScreenBorders
{
	public static int kBorderTypeCounts = 4;

	public Vector2 topBorderStart;
	public Vector2 topBorderEnd;
	public Vector2 bottomBorderStart;
	public Vector2 bottomBorderEnd;
	public Vector2 leftBorderStart;
	public Vector2 leftBorderEnd;
	public Vector2 rightBorderStart;
	public Vector2 rightBorderEnd;
	
	public ScreenBorders(float indent)
	{
		BuildBorders(indent);
	}

	public void BuildBorders(float indent)
	{
		// Example: indent 10 on a 1920x1080 screen puts the top edge from (10, 1070) to (1910,
		// 1070).
		topBorderStart = new Vector2(indent, Screen.height - indent);
		topBorderEnd = new Vector2(Screen.width - indent, Screen.height - indent);
		
		bottomBorderStart = new Vector2(indent, indent);
		bottomBorderEnd = new Vector2(Screen.width - indent, indent);
		
		leftBorderStart = new Vector2(indent, indent);
		leftBorderEnd = new Vector2(indent, Screen.height - indent);
		
		rightBorderStart = new Vector2(Screen.width - indent, indent);
		rightBorderEnd = new Vector2(Screen.width - indent, Screen.height - indent);
	}
	
	/// <summary>
	/// intersects is false for an unknown type or when there is no hit; the returned point only
	/// means something when it is true.
	/// </summary>
	public Vector2 GetIntersection(BorderType type, Vector2 lineStart, Vector2 lineEnd, out bool intersects)
	{
		intersects = false;

		switch(type)
		{
			case BorderType.Bottom:
				return Intersects(lineStart, lineEnd, bottomBorderStart, bottomBorderEnd, out intersects);
			case BorderType.Left:
				return Intersects(lineStart, lineEnd, leftBorderStart, leftBorderEnd, out intersects);
			case BorderType.Right:
				return Intersects(lineStart, lineEnd, rightBorderStart, rightBorderEnd, out intersects);
			case BorderType.Top:
				return Intersects(lineStart, lineEnd, topBorderStart, topBorderEnd, out intersects);
			default:
				return Vector3.zero;
		}
	}
	
	/// <summary>
	/// Segment-to-segment test; t and u are the positions along each segment, and both must lie in
	/// [0, 1] for a hit.
	/// </summary>
	public static Vector2 Intersects(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2, out bool intersects)
	{
		// Calculate the line A deltas
		Vector2 a = a2 - a1;
		// Calculate the line B deltas
		Vector2 b = b2 - b1;
		// Calculate the line A "side" in terms of line B
		// This will "tell us the 'top' side of line A compared to line B"
		float aSideOfB = a.x * b.y - a.y * b.x;
		// Are the lines parallel?
		if (aSideOfB == 0)
		{
			// There's no chance they are going to collide
			// since they are parallel
			intersects = false;
			return Vector3.zero;
		}
		Vector2 c = b1 - a1;
		// Calculate line A "side" in terms of line B.
		float t = (c.x * b.y - c.y * b.x) / aSideOfB;
		// Get out if the point is outside the line length
		if (t < 0 || t > 1)
		{
			intersects = false;
			return Vector3.zero;
		}
		// Calculate line B "side" in terms of line A.
		float u = (c.x * a.y - c.y * a.x) / aSideOfB;
		// Get out if the point is outside the line length
		if (u < 0 || u > 1)
		{
			intersects = false;
			return Vector3.zero;
		}
		intersects = true;
		// The hit point lies on segment A, t of the way from a1 to a2.
		return a1 + t * a;
	}
}
