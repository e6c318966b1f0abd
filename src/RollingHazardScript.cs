/*
 * Holds the body kinematic until it is inside the camera bounds, then drives its x velocity at
 * startVelocity when that is nonzero. It is destroyed once it leaves the bounds again.
 */
using UnityEngine;

public class RollingHazardScript : MonoBehaviour {

	public float startVelocity;

	private Rigidbody2D body;

	private void Start () {
		body = GetComponent<Rigidbody2D> ();
		body.isKinematic = true;
	}

	private void Update () {
		if (startVelocity != 0 && !body.isKinematic) body.velocity = new Vector2 (startVelocity, body.velocity.y);
		if (CameraScript.mainCamera.bounds.Contains(transform.position)) {
			body.isKinematic = false;
		} else {
			if (!body.isKinematic) Destroy (gameObject);
		}
	}
}
