/*
 * A rocket that flies left while near the camera, accelerating up to maxSpeed.
 */
using UnityEngine;

public class Rocket : MonoBehaviour {

	public float maxSpeed;
	public float acceleration;

	public AudioClip sound;

	private bool active;
	private float currentSpeed;

	private bool playedSound;
	
	private void Update () {
		// It moves only inside this window, from 2 units past the right bound to 3 past the left.
		// The sound plays the first time the rocket enters.
		if (transform.position.x <= CameraScript.mainCamera.bounds.xMax + 2 && transform.position.x > CameraScript.mainCamera.bounds.xMin - 3) {
			transform.Translate (-Vector3.right * currentSpeed * Time.deltaTime);
			if (!playedSound) {
				GetComponent<AudioSource> ().PlayOneShot (sound);
				playedSound = true;
			}
			currentSpeed += acceleration * Time.deltaTime;
			currentSpeed = Mathf.Min (currentSpeed, maxSpeed);
		}
	}
}
