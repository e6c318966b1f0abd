/*
 * Bobs the object vertically around its starting y as a sine of its horizontal position. The enemy
 * script, when there is one, gates the motion and can stop it.
 */
using UnityEngine;

public class SineFromX : MonoBehaviour {

	public float speed = 1.0f;
	public float distance = 1.5f;

	private EnemyScript enemyScript;
	private float yStart;

	public bool deactivateOnLeaveLeft;
	public bool dontUseCamera;

	private void Awake () {
		enemyScript = GetComponent<EnemyScript> ();
		yStart = transform.position.y;
	}
	
	private void Update () {
		if (enemyScript == null || enemyScript.active) {
			Vector3 pos = transform.position;
			// The phase is x relative to the camera, unless dontUseCamera is set. With speed 1 and
			// an offset of π/2, y is yStart plus distance.
			pos.y = yStart + Mathf.Sin ((dontUseCamera ? transform.position.x : transform.position.x - Camera.main.transform.position.x) * speed) * distance;
			transform.position = pos;

			if (enemyScript != null && deactivateOnLeaveLeft) {
				// Once the camera passes 14 units beyond it, the object goes inactive, which also
				// stops this update.
				if (Camera.main.transform.position.x > transform.position.x + 14) {
					enemyScript.active = false;
				}
			}
		}
	}
}
