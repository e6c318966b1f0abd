/*
 * Keeps the rigidbody kinematic until the object is less than 12 units right of the camera's x.
 */
using UnityEngine;

public class KinematicOffScreen : MonoBehaviour {

	private Rigidbody2D body;

	private void Awake () {
		body = GetComponent<Rigidbody2D> ();
		body.isKinematic = true;
	}
	
	private void Update () {
		if (transform.position.x < CameraScript.mainCamera.transform.position.x + 12) {
			body.isKinematic = false;
		}
	}
}
