/*
 * Falling hazard that keeps its collider off until it drops to enableCollisionAtY, then raycasts
 * downward each frame to detect landing. Landing plays a sound, shakes the camera and marks it
 * landed. Once its lifetime runs out it stops colliding if it has landed, and it destroys itself
 * when it leaves the screen below y 0.
 */
using UnityEngine;

public class Anvil : MonoBehaviour {

	private tk2dSprite sprite;

	public float lifetime;
	private float timeAlive;

	private BoxCollider2D coll;

	public float enableCollisionAtY;
	private bool enabledCollision;
	public bool landed;

	public AudioClip landSound;
	public AudioSource sounds;

	public LayerMask layerMask;

	void Start () {
		sprite = GetComponent<tk2dSprite>();
		coll = GetComponent<BoxCollider2D>();

		// With the collider off, the anvil passes through anything above the enable height.
		coll.enabled = false;
	}
	
	void Update () {
		if (!enabledCollision && transform.position.y <= enableCollisionAtY)
		{
			coll.enabled = true;

			enabledCollision = true;
		}

		// A lifetime of zero or less means age never turns the collider off.
		if (lifetime > 0)
		{
			timeAlive += Time.deltaTime;

			if (timeAlive >= lifetime)
			{
				if (landed)
				{
					coll.enabled = false;
				}
			}
		}

		if (enabledCollision && !landed)
		{
			Debug.DrawLine(transform.position, transform.position + Vector3.down * 0.6f, Color.red);
			// Only a non-trigger hit within 0.6 units below counts as landing; setting landed ends
			// the raycasts, so the landing effects play only once.
			RaycastHit2D raycast = Physics2D.Raycast(transform.position, Vector2.down, 0.6f, layerMask);

			if (raycast.collider != null && !raycast.collider.isTrigger)
			{
				sounds.PlayOneShot(landSound);
				CameraScript.mainCamera.ScreenShake(0.75f, 30f, 0.6f);
				landed = true;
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
