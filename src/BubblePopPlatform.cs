/*
 * When the player enters this trigger, it launches them upward at bounceStrength, plays popSound,
 * spawns destroyFx and destroys itself, so it works only once.
 */
using UnityEngine;

public class BubblePopPlatform : MonoBehaviour {

	public GameObject destroyFx;
	public float bounceStrength;
	public AudioClip popSound;

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player")
		{
			Rigidbody2D r = other.GetComponent<Rigidbody2D>();
			r.velocity = new Vector2(r.velocity.x, bounceStrength);
			PlayerScript.instance.jumpIsHeld = true;

			SoundEffectPlayer.instance.Play(popSound, true);
			Instantiate(destroyFx, transform.position, Quaternion.identity);
			Destroy (gameObject);
		}
	}
}
