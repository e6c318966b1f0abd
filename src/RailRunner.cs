/*
 * Moves the object leftward along a rail curve at a constant path speed, then tilts the body to
 * match the ground beneath it.
 */
using UnityEngine;

public class RailRunner : MonoBehaviour {

	public Rail Rail;
	public Transform body;

	public LayerMask groundedLayerMask;

	public float GroundAngle;

	public float moveSpeed = 4.0f;

	private float dir = -1.0f;
	public int steps = 10;

	// Use this for initialization
	private void Start () {
	}

	// Update is called once per frame
	private void Update () {

		Vector3 cur = transform.position;

		float currentSpeed = 0;
		float desiredSpeed = moveSpeed * Time.deltaTime;

		// The step is split into sub-steps, each sampling the rail height, until the summed path
		// length reaches moveSpeed times deltaTime. With moveSpeed 4, steps 10 and dt 0.02, a flat
		// rail uses all ten 0.008-unit steps, while a slope ends the loop sooner.
		for (int i = 0; i < steps; i++) {

			Vector3 p = cur;
			p.x += (moveSpeed / steps) * Time.deltaTime * dir;
			p.y = Rail.Evaluate (p.x);

			float stepDistance = Vector3.Distance (cur, p);
			currentSpeed += stepDistance;
			cur = p;

			if (currentSpeed >= desiredSpeed) break;
		}

		transform.position = cur;

		{
			Vector2 origin = new Vector2 (transform.position.x, (transform.position.y + 0.2f));


			RaycastHit2D hit = Physics2D.Raycast (origin, Vector2.down, 1.5f, groundedLayerMask.value);


			Debug.DrawLine (origin, origin + Vector2.down.normalized * 1.5f, Color.cyan);


			if (hit) {
				// GroundAngle is treated as radians, which the Rad2Deg conversion below relies on.
				GroundAngle = -MathUtil.SignedAngle (Vector3.up, hit.normal);
			}

			{
				float rot = body.eulerAngles.z;

				// Each frame closes 20% of the angular gap.
				body.eulerAngles = new Vector3 (0, 0, Mathf.LerpAngle (rot, -GroundAngle * Mathf.Rad2Deg, 0.2f));
			}
		}
	}
}
