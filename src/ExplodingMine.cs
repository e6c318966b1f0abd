/*
 * Spawns the explosion prefab at the mine's position and rotation, then removes the mine.
 */
using UnityEngine;

public class ExplodingMine : MonoBehaviour {
	public GameObject explosion;

	void HitPlayer() {
		Instantiate(explosion, transform.position, transform.rotation);
		Destroy(this.gameObject);
	}
}
