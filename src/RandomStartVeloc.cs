/*
 * Once in Awake, adds a random velocity to the rigidbody, with each axis drawn independently
 * between min and max.
 */
using UnityEngine;

public class RandomStartVeloc : MonoBehaviour {

	public Vector2 minVelocity;
	public Vector2 maxVelocity;

	private void Awake () {
		GetComponent<Rigidbody2D>().velocity += new Vector2(Random.Range(minVelocity.x, maxVelocity.x), Random.Range(minVelocity.y, maxVelocity.y));
	}
}
