/*
 * A bird that flies horizontally at speed and drops poop near the camera's centre. The sign of
 * speed picks the entry rule. Negative speed starts once the bird is inside the camera's active
 * rect. Positive speed starts it hidden and starts it once it sits just left of the view. Either
 * one is destroyed after it leaves the far side.
 */
using UnityEngine;
using System.Collections;

public class PoopingBird : MonoBehaviour {

	private bool active;
	public float speed;

	public FartRandomizer farts;

	private tk2dSprite sprite;
	private Collider2D coll;

	public GameObject poop;
	public Transform poopSpawnPoint;

	private void Awake () {
		sprite = GetComponent<tk2dSprite>();
		coll = GetComponent<Collider2D> ();
		// A right-moving bird stays invisible and non-colliding until the entry check reveals it.
		if (speed > 0) {
			sprite.color = Color.clear;
			coll.enabled = false;
		}
	}
	
	private void Update () {
		if ((speed < 0) && !active && CameraScript.mainCamera.activeRect.Contains(transform.position)) {
			active = true;
			StartCoroutine (PoopBird ());
		} else if (speed > 0 && !active && transform.position.x < Camera.main.transform.position.x - 11.5f && transform.position.y >= Camera.main.transform.position.y - 6 && transform.position.y <= Camera.main.transform.position.y + 6 && transform.position.x > Camera.main.transform.position.x - 18) {
			sprite.color = Color.white;
			coll.enabled = true;
			active = true;
			StartCoroutine (PoopBird ());
		}

		if (active) {
			if (speed > 0 && transform.position.x > Camera.main.transform.position.x + 11.5f) {
				Destroy (gameObject);
				return;
			} else if (speed < 0 && transform.position.x < Camera.main.transform.position.x - 11.5f) {
				Destroy (gameObject);
				return;
			}
		}
	}

	private IEnumerator PoopBird () {
		// This starting value lets the first drop happen at once.
		float lastShit = -1.334f;
		while (active) {
			transform.position += Vector3.right * speed * Time.deltaTime;
			// Each frame there is a 1 in 12 chance of a drop, provided the bird is within 6 units
			// of the camera's x and at least 1.334 seconds have passed since the last drop.
			if (Mathf.Abs (transform.position.x - Camera.main.transform.position.x) < 6 && (Random.Range (0, 12) == 1 && Time.time - lastShit > 1.334f)) {
				lastShit = Time.time;
				GetComponent<AudioSource> ().PlayOneShot (farts.FartSound ());
				Instantiate (poop, poopSpawnPoint.position, Quaternion.identity);
				// The bird stops moving during this pause.
				yield return new WaitForSeconds (0.667f);
			}
			yield return null;
		}
	}
}
