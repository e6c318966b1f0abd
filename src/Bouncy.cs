/*
 * When the player lands on the object from above, it sets the player's vertical velocity to
 * bounceStrength, resets the player's jump and glide fields and plays bounceSound. It also runs a
 * squash-and-stretch coroutine that moves the y scale at 10 units per second through fixed
 * targets, ending at 1.
 */
using UnityEngine;
using System.Collections;

public class Bouncy : MonoBehaviour {

	public float bounceStrength;
	public float scaleEffectMin = 0.4f;
	public float scaleEffectMax = 1.2f;
	public bool scaleEffect;
	public AudioClip bounceSound;
	public AudioSource sounds;

	private Coroutine bounceEffect;

	void OnCollisionEnter2D(Collision2D collision)
	{
		// Only the y positions of the two transforms are compared, so a player who touches the
		// side while higher than this pivot still bounces.
		if (collision.gameObject.tag == "Player" && collision.transform.position.y > transform.position.y)
		{
			PlayerScript.instance.body.velocity = new Vector2(PlayerScript.instance.body.velocity.x,
			                                                 bounceStrength);
			PlayerScript.instance.jumpIsHeld = true;
			PlayerScript.instance.gliding = false;
			PlayerScript.instance.lastJumped = 0;
			PlayerScript.instance.lastBounced = 0.25f;

			// Stopping the running effect lets the new one restart from the squash; otherwise two
			// coroutines would set the y scale every frame.
			if (bounceEffect != null) StopCoroutine(bounceEffect);

			bounceEffect = StartCoroutine(ScaleEffect());			

			if (bounceSound != null){
				sounds.Stop();
				sounds.clip = bounceSound;
				sounds.Play();
			}
		}
	}

	IEnumerator ScaleEffect()
	{
		// Squash to the minimum, overshoot to the maximum, dip to 0.75, then settle. For example,
		// with max 1.2 the third stage rises to 1.1, halfway from 1 to the maximum.
		SetYScale(scaleEffectMin);
		
		while (transform.localScale.y < scaleEffectMax)
		{
			yield return 0;
			
			SetYScale(Mathf.MoveTowards(transform.localScale.y, scaleEffectMax, 10 * Time.deltaTime));
		}
		
		while (transform.localScale.y > 0.75f)
		{
			yield return 0;
			
			SetYScale(Mathf.MoveTowards(transform.localScale.y, 0.75f, 10 * Time.deltaTime));
		}
		
		while (transform.localScale.y < 1f + ((scaleEffectMax - 1f) / 2f))
		{
			yield return 0;
			
			SetYScale(Mathf.MoveTowards(transform.localScale.y, 1f + ((scaleEffectMax - 1f) / 2f), 10 * Time.deltaTime));
		}

		while (transform.localScale.y > 1)
		{
			yield return 0;
			
			SetYScale(Mathf.MoveTowards(transform.localScale.y, 1f, 10 * Time.deltaTime));
		}
	}

	void SetYScale(float yScale)
	{
		Vector3 vec = transform.localScale;
		
		vec.y = yScale;
		transform.localScale = vec;
	}
}
