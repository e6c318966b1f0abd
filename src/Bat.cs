/*
 * Keeps a flying enemy dormant until the player comes within agroDistance and below it, or a
 * bullet hits it, then lets its flight script run until it leaves the camera's active area.
 */
using UnityEngine;
using System.Linq;

public class Bat : MonoBehaviour
{
	private FlyingEnemyScript enemyScript;
	private tk2dSpriteAnimator batAnimator;

	public float agroDistance;
	private bool active;
	
	void Awake ()
	{
		enemyScript = GetComponent<FlyingEnemyScript> ();
		enemyScript.enabled = false;
		batAnimator = GetComponentInChildren<tk2dSpriteAnimator> ();
	}
	
	void Update ()
	{
		if (!enemyScript.enabled) {
			// Both conditions must hold, so a player level with or above the bat never wakes it.
			if (Vector2.Distance (transform.position, PlayerScript.instance.transform.position) <= agroDistance && PlayerScript.instance.transform.position.y < transform.position.y) {
				enemyScript.enabled = true;
			}
			return;
		}

		batAnimator.Play ("Bat Fly");

		// Going off the active rectangle puts it back to sleep until it is woken again.
		if (!CameraScript.mainCamera.activeRect.Contains (transform.position)) {
			enemyScript.enabled = false;
			batAnimator.Play ("Bat Sleep");
		}
	}

	void OnBulletHit (GameObject bullet)
	{
		// A hit wakes it at any distance.
		enemyScript.enabled = true;
	}
}
