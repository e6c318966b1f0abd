/*
 * Each frame that the enemy on this object is dying or dead, it forces the player's state to
 * Normal and destroys any current surfboard or minecart.
 */
using UnityEngine;

public class ReturnToNormalOnDeath : MonoBehaviour {

	public GameObject effect;

	private EnemyScript enemyScript;

	private void Awake () {
		enemyScript = GetComponent<EnemyScript> ();
	}
	
	private void Update () {
		if (enemyScript.dying || enemyScript.dead) {
			// The effect spawns only when the state actually changes, so it appears once.
			if (effect != null && PlayerScript.instance.state != PlayerScript.State.Normal) {
				Instantiate (effect, PlayerScript.instance.transform.position, transform.rotation);
			}
			PlayerScript.instance.state = PlayerScript.State.Normal;
			if (Surfboard.currentSurfboard != null) Destroy (Surfboard.currentSurfboard.gameObject);
			if (Minecart.currentMinecart != null) Destroy (Minecart.currentMinecart.gameObject);
		}
	}
}
