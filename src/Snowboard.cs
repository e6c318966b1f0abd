/*
 * Keeps the board on the player's position, emits particles only while grounded, and plays the
 * jump animation while lastGrounded is negative. The board destroys itself once the player dies.
 */
using UnityEngine;

public class Snowboard : MonoBehaviour
{
	public tk2dSpriteAnimator anim;
	public ParticleSystem particles;
	
	/// <summary>
	/// A cached struct handle; setting enabled on it still drives the particle system.
	/// </summary>
	ParticleSystem.EmissionModule emission;

	void Start ()
	{
		emission = particles.emission;
	}
	
	void Update ()
	{
		emission.enabled = PlayerScript.instance.isGrounded;
	}

	void LateUpdate ()
	{
		transform.position = PlayerScript.instance.transform.position;
		
		anim.Play(PlayerScript.instance.lastGrounded >= 0 ? "Santaboard" : "Santaboard-Jump");

		if (PlayerScript.instance.isDead)
			Destroy(gameObject);
	}
}
