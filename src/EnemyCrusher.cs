/*
 * Kills any Enemy-layer collider staying in this trigger while this object is at or below y =
 * -2.5.
 */
using UnityEngine;

public class EnemyCrusher : MonoBehaviour {
	
	void OnTriggerStay2D(Collider2D theCollider)
	{
		if(theCollider.gameObject.layer == LayerMask.NameToLayer("Enemy") && transform.position.y <= -2.5f)
			theCollider.gameObject.SendMessage("KillEnemy", SendMessageOptions.DontRequireReceiver);
	}
}
