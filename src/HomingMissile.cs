/*
 * Each frame turns the missile toward a point one unit above the player, limited to rotationSpeed
 * degrees per second, then moves it forward along its local up axis at movementSpeed.
 */
using UnityEngine;

public class HomingMissile : MonoBehaviour {
	public float rotationSpeed;
	public float movementSpeed;

	void Update () {
		Vector3 target = PlayerScript.instance.transform.position;
		target.y += 1;
		Quaternion missileRotation = Quaternion.LookRotation(transform.position - target, Vector3.forward);
		missileRotation.x = 0;
		missileRotation.y = 0;
		transform.rotation = Quaternion.RotateTowards(transform.rotation, missileRotation, rotationSpeed * Time.deltaTime);
		transform.Translate(Vector2.up * movementSpeed * Time.deltaTime);
	}
}
