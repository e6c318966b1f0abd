using UnityEngine;

/// <summary>
/// Swings the object about its rest point: x by sin(phase) * xDistance and y by sin(phase) *
/// yDistance, each phase advancing by its speed every second. Speeds may change every frame without
/// a jump, and a distance eased over frames moves it smoothly, since only the change of offset is
/// applied; a distance of 0 brings that axis back to rest. The rest point is taken when the script
/// is first enabled.
/// </summary>
public class MovingPlatformScript : MonoBehaviour
{
	public bool active = true;
	public float xSpeed;
	public float ySpeed;
	public float xDistance;
	public float yDistance;
	// The rest height in world space.
	[HideInInspector]
	public float yOrigin;

	float xPhase;
	float yPhase;
	Vector3 offset;

	protected virtual Vector3 Position
	{
		get { return transform.position; }
		set { transform.position = value; }
	}

	void OnEnable()
	{
		yOrigin = Position.y - offset.y;
	}

	void Update()
	{
		if (!active)
			return;
		xPhase += xSpeed * Time.deltaTime;
		yPhase += ySpeed * Time.deltaTime;
		Vector3 newOffset = new Vector3 (Mathf.Sin (xPhase) * xDistance, Mathf.Sin (yPhase) * yDistance, 0);
		Position += newOffset - offset;
		offset = newOffset;
		yOrigin = Position.y - offset.y;
	}
}
