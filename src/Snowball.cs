/*
 * A snowball that grows over time and is replaced by destroyFx once its velocity is exactly zero.
 */
using UnityEngine;

public class Snowball : MonoBehaviour {

	public GameObject destroyFx;
	public float scaleSpeed;

	private Rigidbody2D body;

	private float timeCreated;

	private void Start () {
		body = GetComponent<Rigidbody2D> ();
		timeCreated = Time.time;
	}
	
	private void Update () {
		transform.localScale += (Vector3)Vector2.one * scaleSpeed * Time.deltaTime;

		// The half-second grace keeps a snowball that has not started moving from vanishing at
		// once.
		if (body.velocity == Vector2.zero && Time.time - timeCreated > 0.5f) {
			Instantiate (destroyFx, transform.position, Quaternion.identity);
			Destroy (gameObject);
		}
	}
}
