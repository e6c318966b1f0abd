/*
 * Throws a mirrored pair of snowballs every snowballThrowSpeed seconds while the platform it rides
 * is at least fireSnowAtHeight above its origin.
 */
using UnityEngine;

public class SnowBastard : MonoBehaviour {

	public MovingPlatformScript movement;
	public float fireSnowAtHeight;

	public GameObject snowball;
	public float snowballThrowSpeed;
	public AudioSource sounds;
	public AudioClip snowThrowSound;
	private float lastSnowballThrown;

	public Vector2 snowballVelocity;

	private void Update () {
		if ((transform.position.y - movement.yOrigin) >= fireSnowAtHeight) {
			if (Time.time - lastSnowballThrown >= snowballThrowSpeed) {
				lastSnowballThrown = Time.time;
				ThrowSnowBalls ();
			}
		} else {
			// Resetting the timer below that height makes the first throw wait a full interval
			// after the snowman rises.
			lastSnowballThrown = Time.time;
		}
	}

	public void ThrowSnowBalls () {
		GameObject snow1 = Instantiate (snowball, transform.position, Quaternion.identity);
		GameObject snow2 = Instantiate (snowball, transform.position, Quaternion.identity);
		snow1.GetComponent<Rigidbody2D> ().velocity = snowballVelocity;
		// The second ball mirrors the first's horizontal velocity.
		snow2.GetComponent<Rigidbody2D> ().velocity = new Vector2 (-snowballVelocity.x, snowballVelocity.y);

		if (CameraScript.mainCamera.activeRect.Contains (transform.position)) {
			sounds.PlayOneShot (snowThrowSound);
		}
	}
}
