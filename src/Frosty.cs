/*
 * Starts an endless loop on Start that restarts the attack animation from frame 0, spawns a
 * snowball at spawnPoint moving at snowVelocity, and waits 1.3 seconds before repeating.
 */
using UnityEngine;
using System.Collections;

public class Frosty : MonoBehaviour {
	public GameObject snowball;
	public Transform spawnPoint;
	public Vector2 snowVelocity;
	public AudioClip attackSound;

	private tk2dSpriteAnimator anim;
	private Renderer render;

	void Start () {
		anim = GetComponentInChildren<tk2dSpriteAnimator>();
		render = GetComponentInChildren<Renderer>();
		StartCoroutine(SpitSnow());
	}
	
	IEnumerator SpitSnow() {
		while (true) {
			//Play attack animation
			anim.PlayFromFrame(0);

			//Spawn Product Of Conception
			GameObject product = Instantiate(snowball, spawnPoint.position, Quaternion.identity);

			//Oh god it's moving
			product.GetComponent<Rigidbody2D>().velocity = snowVelocity;

			//Sound effect
			if (render.isVisible) {
				// Only the sound depends on visibility, so an off-screen Frosty keeps throwing
				// snowballs silently.
				GetComponent<AudioSource>().PlayOneShot(attackSound);
			}

			yield return new WaitForSeconds(1.3f);
		}
	}
}
