using UnityEngine;

/// <summary>
/// The same swing as MovingPlatformScript, in local space about the start local position.
/// </summary>
public class LocalMovingScript : MovingPlatformScript
{
	protected override Vector3 Position
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}
}
