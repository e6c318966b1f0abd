/*
 * Lets the player mount a surfboard by touching it. Mounting parents the board to the player,
 * starts shmup mode and sets camera auto-scroll and player speed to flyingSpeed. The static
 * currentSurfboard marks the board in use: other boards hide and lose their colliders, and every
 * board unparents when the player leaves Shmup state. DestroyIt either destroys the board or, with
 * flyAway, detaches it and sends it drifting up and right.
 */
using UnityEngine;

public class Surfboard : MonoBehaviour
{
	public Vector2 offset;
	public AudioClip mountSound;
	
	public float flyingSpeed;
	
	public static Surfboard currentSurfboard;
	
	tk2dSprite sprite, playerSprite;
	tk2dSpriteAnimator anim;
	Renderer[] theRenderers;
	Collider2D[] hitBoxes;
	BoxCollider2D mainCollider;

	public bool flyAway;
	bool flyingAway;
	
	void Start ()
	{
		sprite = GetComponentInChildren<tk2dSprite>();
		playerSprite = PlayerScript.instance.GetComponentInChildren<tk2dSprite>();
		anim = GetComponentInChildren<tk2dSpriteAnimator>();
		theRenderers = GetComponentsInChildren<Renderer>();
		hitBoxes = GetComponentsInChildren<Collider2D>();

		mainCollider = GetComponent<BoxCollider2D>();
	}

	void Update ()
	{
		if (!flyingAway)
		{
			if (transform.parent == PlayerScript.instance.transform)
			{
				// The child sprite follows the player's sprite plus offset, not the board's own
				// transform.
				Vector2 pos = playerSprite.transform.position + (Vector3) offset;
				sprite.transform.position = pos;
			}
				
			if (PlayerScript.instance.state != PlayerScript.State.Shmup)
			{
				currentSurfboard = null;
				transform.parent = null;
			}
			
			// While a board is in use, only that board stays visible.
			if (currentSurfboard != null)
				foreach (Renderer r in theRenderers)
					r.enabled = currentSurfboard == this;

			// Child colliders stay on for the mounted board, while mainCollider below is off on
			// every board during a ride, so touching cannot mount again.
			foreach (Collider2D col in hitBoxes)
				col.enabled = currentSurfboard == null || currentSurfboard == this;

			mainCollider.enabled = currentSurfboard == null;
			
			// Resetting rotation every frame keeps the board upright while it is parented to the
			// player.
			transform.rotation = Quaternion.identity;
		}
		else
		{
			// Translate is in local space, but rotation was held at identity, so the board moves 5
			// right and 3 up per second.
			transform.Translate(new Vector3(5f * Time.deltaTime, 3f * Time.deltaTime, 0f));
		}
	}

	void OnCollisionEnter2D ()
	{
		// Mounting is refused during cut scenes and when the board is already parented to the
		// player.
		if (transform.parent != PlayerScript.instance.transform && PlayerScript.instance.state != PlayerScript.State.CutScene)
		{
			SoundEffectPlayer.instance.Play(mountSound, true);
			PlayerScript.instance.SendMessage("FlickerOutline", 6);
			
			transform.parent = PlayerScript.instance.transform;
			PlayerScript.instance.StartShmup();
			
			CameraScript.mainCamera.currentMode = CameraScript.CameraMode.AutoScroll;
			PlayerScript.instance.shmupSpeed = flyingSpeed;
			CameraScript.mainCamera.autoScrollSpeed.x = flyingSpeed;
			
			if (anim != null)
				anim.Play();

			currentSurfboard = this;
		}
	}

	public void DestroyIt ()
	{
		// With every collider off, the departing board triggers no more mounts, and Update stops
		// managing it because flyingAway is set.
		if (flyAway)
		{
			transform.parent = null;
			flyingAway = true;

			foreach (Collider2D col in hitBoxes)
				col.enabled = false;
		}
		else
			Destroy(gameObject);
	}
}
