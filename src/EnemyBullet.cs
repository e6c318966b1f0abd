/*
 * An enemy projectile that can mirror its sprite to match its horizontal travel. When it hits any
 * non-trigger collider outside the Enemy layer, it spawns an explosion and any extra objects,
 * plays a sound if on screen, and destroys itself.
 */
using UnityEngine;
using System.Linq;

public class EnemyBullet : MonoBehaviour
{
	public GameObject particleExplosion;
	public GameObject[] alsoSpawn;
	public bool flipSprite;
	private Rigidbody2D body;
	public AudioClip destroySound;
	
	void Start ()
	{
		body = GetComponent<Rigidbody2D> ();
	}
	
	void Update ()
	{
		if (flipSprite) {
			// Scale resets to one each frame, then x is flipped while the bullet moves left.
			transform.localScale = Vector3.one;

			if (body.velocity.x < 0) {
				transform.localScale = new Vector3 (-1, 1, 1);
			}
		}
	}
	
	void OnCollisionEnter2D (Collision2D collision)
	{
		if (collision.gameObject.layer != LayerMask.NameToLayer ("Enemy") && !collision.collider.isTrigger) {
			Instantiate (particleExplosion, transform.position, transform.rotation);

			if (alsoSpawn.Length > 0) {
				foreach (GameObject i in alsoSpawn) {
					Instantiate (i, transform.position, Quaternion.identity);
				}
			}

			if (destroySound != null && CameraScript.mainCamera.activeRect.Contains (transform.position)) {
				SoundEffectPlayer.instance.Play (destroySound, false);
			}

			Destroy (gameObject);
		}
	}
}
