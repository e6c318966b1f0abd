/*
 * Shows Santa's dialogue once, when he reaches the camera's right bound, and throws gifts with
 * random velocities every throwTime seconds while he is not dead.
 */
using UnityEngine;

public class Santa : MonoBehaviour {

	private bool active;

	public GameObject shittyGift;

	private float lastThrow;
	public float throwTime;

	public Transform spawnPoint;

	public Vector2 giftVelocityMax;
	public Vector2 giftVelocityMin;

	public EnemyScript enemyScript;

	private void Update () {
		if (!active && transform.position.x <= CameraScript.mainCamera.bounds.xMax) {
			DialogueScript.instance.DisplayText (new Dialogue (LocalizedText.strings ["name_santa"], Color.red, LocalizedText.strings ["santa-1"]));
			active = true;
		}

		// Throwing begins 13 units before the dialogue point. Because lastThrow starts at 0, the
		// first gift waits until Time.time exceeds throwTime.
		if (active || transform.position.x <= CameraScript.mainCamera.bounds.xMax + 13) {
			if (!enemyScript.dead && Time.time - lastThrow > throwTime) {
				GameObject gift = Instantiate (shittyGift, spawnPoint.position, Quaternion.identity);
				gift.GetComponent<Rigidbody2D> ().velocity = new Vector2 (Random.Range (giftVelocityMin.x, giftVelocityMax.x), Random.Range (giftVelocityMin.y, giftVelocityMax.y));
				lastThrow = Time.time;
			}
		}
	}
}
