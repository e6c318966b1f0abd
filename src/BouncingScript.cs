/*
 * Makes an enemy hop repeatedly. When ground raycasts find solid footing it starts a timed jump
 * coroutine, cancels that coroutine while airborne, and on landing shakes the camera, plays a
 * sound and fires landEvent. Optional settings steer it toward the player, set horizontal speed in
 * the air, pause a WalkingEnemyScript while it waits, and reverse walking direction on each jump.
 * Deer landing on screen sometimes stop and run a spawner for half a second. While that runs, the
 * deerPooping flag suspends the jump, chase and landing logic.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BouncingScript : MonoBehaviour
{
	public float bounceStrength = 20f;
	public int facingDirection = -1;
	public float timeBetweenJumps;
	public bool randomizeTimeBetweenJumps;
	public bool randomizeJumpStrength;
	public float minJumpStrength;
	public AudioClip bounceSound;
	public AudioClip landSound;
	public bool soundsOnScreenOnly;
	private int numGroundRays = 2;
	public float screenShakeIntensity;
	public float screenShakeSpeed;
	public float screenShakeTime;
	public bool chasePlayer;
	public float xSpeed, turnThreshold;
	
	private bool isFalling;
	private bool isWaitingToJump;
	private Rigidbody2D body;
	private BoxCollider2D hitBox;
	private AudioSource sounds;
	public bool keepXVelocity;
	public bool stopWalking;
	private WalkingEnemyScript walkScript;
	public bool dontFlipSprite;

	public int bounceCount;

	public bool switchWalkDir;

	public UnityEngine.Events.UnityEvent bounceEvent;
	public UnityEngine.Events.UnityEvent landEvent;

	public bool isDeer;
	public Spawner spawner;
	private bool deerPooping;
	public WalkingEnemyScript walkingScript;
	private RaycastHit2D[] hits;
	
	void Start ()
	{
		body = GetComponent<Rigidbody2D> ();
		hitBox = GetComponent<BoxCollider2D> ();
		sounds = GetComponent<AudioSource> ();
		// RaycastNonAlloc fills at most five hits per ray into this reused buffer.
		hits = new RaycastHit2D[5];

		if (stopWalking) {
			walkScript = GetComponent<WalkingEnemyScript> ();
		}
	}
	
	void Update ()
	{
		bool grounded = IsGrounded ();

		if (grounded && !isWaitingToJump && !deerPooping) {
			// isWaitingToJump stops a second jump coroutine from starting on every grounded frame.
			// The string form lets StopCoroutine cancel it by name.
			StartCoroutine ("WaitThenJump");
		}
		
		if (!grounded && !deerPooping) {
			// Leaving the ground cancels a pending jump, so the wait restarts after the next
			// landing.
			StopCoroutine ("WaitThenJump");
			isWaitingToJump = false;
		}

		if (grounded && chasePlayer && !deerPooping) {
			// turnThreshold is a dead zone. With a threshold of 1 and the enemy at x=5, a player
			// at 5.8 leaves the facing as it was.
			if (PlayerScript.instance.transform.position.x > transform.position.x + turnThreshold) {
				facingDirection = 1;
			}
			else if (PlayerScript.instance.transform.position.x < transform.position.x - turnThreshold) {
				facingDirection = -1;
			}

			if (!dontFlipSprite) {
				transform.localScale = new Vector3 (Mathf.Abs (transform.localScale.x) * facingDirection, transform.localScale.y, transform.localScale.z);
			}
		}

		if (xSpeed != 0 && !deerPooping) {
			if (!grounded) {
				// In the air, xSpeed drives movement along facingDirection. On the ground
				// horizontal velocity is zeroed unless keepXVelocity is set.
				body.velocity = new Vector2 (keepXVelocity ? body.velocity.x : xSpeed * facingDirection, body.velocity.y);
			}
			else {
				body.velocity = new Vector2 (keepXVelocity ? body.velocity.x : 0, body.velocity.y);
			}
		}
		
		// Only an airborne descent counts, so landing logic needs a real fall first.
		if (body.velocity.y < 0 && !grounded)
			isFalling = true;

		// A landing is a grounded frame after a fall was recorded.
		if (isFalling & grounded && !deerPooping) {
			isFalling = false;
			bounceCount++;
			CameraScript.mainCamera.ScreenShake (screenShakeIntensity, screenShakeSpeed, screenShakeTime);

			if (landSound != null) {
				if (!soundsOnScreenOnly || CameraScript.mainCamera.activeRect.Contains (transform.position)) {
					sounds.PlayOneShot (landSound);
				}
			}
			

			landEvent.Invoke ();

			// Integer Random.Range(0, 3) yields 0, 1 or 2, giving a one-in-three chance per
			// landing.
			if (isDeer && Random.Range (0, 3) == 1) {
				if (CameraScript.mainCamera.activeRect.Contains (transform.position)) {
					StartCoroutine (DeerPoop ());
				}
			}
		}
	}

	IEnumerator DeerPoop ()
	{
		StopCoroutine ("WaitThenJump");
		walkingScript.enabled = false;
		body.velocity = Vector2.zero;
		spawner.active = true;
		deerPooping = true;

		if (PlayerScript.instance.transform.position.x > transform.position.x) {
			facingDirection = 1;
		}
		else if (PlayerScript.instance.transform.position.x < transform.position.x) {
			facingDirection = -1;
		}
		transform.localScale = new Vector3 (Mathf.Abs (transform.localScale.x) * facingDirection, transform.localScale.y, transform.localScale.z);
		
		yield return new WaitForSeconds (0.5f);

		spawner.active = false;
		deerPooping = false;
		walkingScript.enabled = true;
		// Update does not start jumps while deerPooping, so jumping resumes here.
		StartCoroutine ("WaitThenJump");
	}

	IEnumerator WaitThenJump ()
	{
		isWaitingToJump = true;

		if (stopWalking) {
			walkScript.disableMovement = true;
		}
		
		// The float Random.Range gives a wait anywhere from 0 to timeBetweenJumps.
		yield return new WaitForSeconds (randomizeTimeBetweenJumps ? Random.Range (0, timeBetweenJumps) : timeBetweenJumps);
		
		// If the component was disabled during the wait, it skips the jump.
		if (!enabled) {
			isWaitingToJump = false;
			yield break;
		}

		// Grounding is checked again after the wait, and kinematic bodies never jump.
		if (IsGrounded () && !body.isKinematic) {
			if (bounceSound != null) {
				if (!soundsOnScreenOnly || CameraScript.mainCamera.activeRect.Contains (transform.position)) {
					sounds.PlayOneShot (bounceSound);
				}
			}
			
			float jumpStrength = bounceStrength;
			if (randomizeJumpStrength) {
				jumpStrength = Random.Range (minJumpStrength, bounceStrength);
			}

			if (switchWalkDir) {
				WalkingEnemyScript walk = GetComponent<WalkingEnemyScript> ();
				// Reverses the walker's speed and uses it as the jump's horizontal velocity.
				walk.walkingSpeed = -walk.walkingSpeed;
				body.velocity = new Vector2 (walk.walkingSpeed, jumpStrength);
			}
			else {
				body.velocity = new Vector2 (body.velocity.x, jumpStrength);
			}

			bounceEvent.Invoke ();
		}

		if (stopWalking) {
			walkScript.disableMovement = false;
		}
		isWaitingToJump = false;
	}
	
	public bool IsGrounded ()
	{
		bool grounded = false;
		// Casts numGroundRays+1 rays of 0.2 units down from the box's bottom edge, spread over its
		// width plus 0.0625. For a width of 1 the span is 1.0625, so rays start at +0.53125, 0 and
		// -0.53125 from the transform's x.
		float hitBoxLength = hitBox.size.x + 0.0625f;
		float hitBoxYLength = hitBox.size.y;
		
		float startLength = transform.position.x + hitBoxLength / 2;
		
		for (float i = 0; i <= numGroundRays; i++) {
			Vector2 v = new Vector2 (startLength - (hitBoxLength / numGroundRays) * i, transform.position.y + hitBox.offset.y - hitBoxYLength / 2);
			Debug.DrawRay (v, -Vector2.up, Color.red);
			
			// The mask skips the Player and Enemy layers, and trigger hits are ignored below.
			int hitCount = Physics2D.RaycastNonAlloc (v, -Vector2.up, hits, 0.2f, ~(1 << LayerMask.NameToLayer ("Player") | 1 << LayerMask.NameToLayer ("Enemy")));
			
			for (int j = 0; j < hitCount; j++) {
				RaycastHit2D hit = hits [j];

				if (hit.collider != null && !hit.collider.isTrigger) {
					grounded = true;
				}
			}
		}
		
		return grounded;
	}
}
