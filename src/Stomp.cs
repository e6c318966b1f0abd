/*
 * A crusher that drops onto the ground either when the player passes beneath it or on a repeating
 * timer. It then shakes the screen if visible, rests, and slides back to its start. One coroutine
 * runs the whole cycle. Kinematic means resting, and non-kinematic means falling.
 */
using UnityEngine;
using System.Collections;

public class Stomp : MonoBehaviour {

	public float bottomOffset = 1f;
	public float returnSpeed;

	public AudioClip slamSound;

	public LayerMask groundedLayerMask;

	private Rigidbody2D body;

	private Vector3 startPosition;

	public bool onATimer;
	public bool useXForStartTime;

	private Renderer render;

	private void Awake () {
		body = GetComponent<Rigidbody2D> ();
		startPosition = transform.position;
		render = GetComponentInChildren<Renderer> ();
	}
	
	private void Start () {
		StartCoroutine (StompOnPlayer ());
	}

	private IEnumerator StompOnPlayer () {
		if (useXForStartTime) {
			// The delay stagger comes from x: Repeat(x*16, 64) frames at roughly 60 per second,
			// between 0 and about 1.07 seconds. At x = 2.5 the delay is 40 frames, about 0.667
			// seconds.
			yield return new WaitForSeconds (Mathf.Repeat (transform.position.x * 16, 4 * 16) * 0.016667f);
		}
		if (onATimer) body.isKinematic = false;
		while (true) {
			// The player triggers a drop when they are up to 8 units below and within 1.25 units
			// horizontally. This counts only while the crusher sits exactly at its start position.
			if (!onATimer && (PlayerScript.instance.transform.position.y < transform.position.y && PlayerScript.instance.transform.position.y > transform.position.y - 8) && (PlayerScript.instance.transform.position.x > transform.position.x - 1.25f && PlayerScript.instance.transform.position.x < transform.position.x + 1.25f) && transform.position == startPosition) {
				body.isKinematic = false;
			}

			if (!body.isKinematic) {
				bool stomp = false;
				// Two 0.05-unit rays are cast down from 0.5 units either side, below the bottom
				// offset. Trigger colliders are ignored.
				RaycastHit2D[] leftRays = Physics2D.RaycastAll (new Vector2 (transform.position.x - 0.5f, transform.position.y - bottomOffset), -Vector2.up, 0.05f, groundedLayerMask);
				foreach (RaycastHit2D r in leftRays) {
					if (r.collider != null && !r.collider.isTrigger) {
						stomp = true;
						break;
					}
				}
				RaycastHit2D[] rightRays = Physics2D.RaycastAll (new Vector2 (transform.position.x + 0.5f, transform.position.y - bottomOffset), -Vector2.up, 0.05f, groundedLayerMask);
				foreach (RaycastHit2D r in rightRays) {
					if (r.collider != null && !r.collider.isTrigger) {
						stomp = true;
						break;
					}
				}

				if (stomp && !body.isKinematic) {
					if (render.isVisible) {
						CameraScript.mainCamera.ScreenShake (0.5f, 30, 0.5f);
						GetComponent<AudioSource> ().PlayOneShot (slamSound);
					}
					// Going kinematic with zero velocity freezes it on the ground.
					body.isKinematic = true;
					body.velocity = Vector2.zero;

					yield return new WaitForSeconds (0.75f);

					// MoveTowards lands exactly on the target, so this loop ends.
					while (transform.position != startPosition) {
						transform.position = Vector3.MoveTowards (transform.position, startPosition, returnSpeed * Time.deltaTime);
						yield return null;
					}
					// On a timer, it drops again immediately after returning.
					if (onATimer) body.isKinematic = false;
				}
			}

			yield return null;
		}
	}
}
