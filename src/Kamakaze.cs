/*
 * An enemy that dies on its first collision, damaging the player unless they are invincible, or
 * dies once its lifetime runs out.
 */
using UnityEngine;

public class Kamakaze : EnemyScript {

	public float lifetime;
	private float timeActive;

	public ParticleSystem particles;

	public override void Awake () {
		base.Awake ();
	}

	void OnCollisionEnter2D (Collision2D theCollision) {
		if (particles != null) {
			// Unparenting lets the particle trail outlive the enemy: emission stops and the trail
			// is destroyed after 2 seconds.
			particles.transform.parent = null;
			ParticleSystem.EmissionModule em = particles.emission;
			em.enabled = false;
			Destroy (particles.gameObject, 2);
		}

		if (theCollision.gameObject.tag == "Player" && !PlayerScript.instance.isInvincible) {
			theCollision.gameObject.SendMessage ("TakeDamage", this.gameObject, SendMessageOptions.RequireReceiver);
		}

		if (killSound != null) GetComponent<AudioSource> ().PlayOneShot (killSound);

		KillEnemy ();
	}

	void Update () {
		// A lifetime of zero disables the timeout.
		if (lifetime != 0) {
			timeActive += Time.deltaTime;
			if (timeActive >= lifetime) {
				KillEnemy ();
			}
		}
	}
}
