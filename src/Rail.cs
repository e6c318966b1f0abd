using UnityEngine;

/// <summary>
/// A rail that RailRunner rides: its curve gives the height above the rail's position for each x
/// from the rail's position.
/// </summary>
public class Rail : MonoBehaviour
{
	public AnimationCurve curve;

	// The rail's world y at world x.
	public float Evaluate(float x)
	{
		return transform.position.y + curve.Evaluate (x - transform.position.x);
	}
}
