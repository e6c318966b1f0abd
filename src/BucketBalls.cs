/*
 * Spawned ball that takes a random tint from colors. After its lifetime it stops colliding, and it
 * destroys itself when it goes off screen below y 0.
 */
using UnityEngine;

public class BucketBalls : MonoBehaviour {

	public Color32[] colors;

	private tk2dSprite sprite;

	public float lifetime;
	private float timeAlive;

	private CircleCollider2D coll;

	void Start ()
	{
		sprite = GetComponent<tk2dSprite>();

		coll = GetComponent<CircleCollider2D>();

		// The integer Random.Range excludes its upper bound, so any index is valid, but colors
		// must have at least one entry.
		int index = Random.Range(0, colors.Length);
		sprite.color = colors[index];
	}
	
	void Update ()
	{
		if (lifetime > 0)
		{
			timeAlive += Time.deltaTime;

			// Turning the collider off lets an expired ball fall through the floor and out of
			// view.
			if (timeAlive >= lifetime)
			{
				coll.enabled = false;
			}
		}
	}

    void OnBecameInvisible()
    {
		if (transform.position.y < 0)
		{
			Destroy(gameObject);
		}
    }
}
