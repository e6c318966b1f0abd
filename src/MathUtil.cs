using UnityEngine;

public static class MathUtil
{
	/// <summary>
	/// The angle from one direction to another about +z, in radians, counter-clockwise positive.
	/// </summary>
	public static float SignedAngle(Vector3 from, Vector3 to)
	{
		return Mathf.Atan2 (from.x * to.y - from.y * to.x, from.x * to.x + from.y * to.y);
	}
}
