/*
 * Moves an enemy's rigidbody left or right each frame. The direction comes from patrol rules and,
 * if enabled, from the player's position within chase range. Facing and walking are separate:
 * facingDirection sets the mirrored scale, and direction sets the target velocity. The movement
 * block runs only while active, not movement-disabled and not glitching. After it, wall rays,
 * tilemap bounds and camera bounds can still flip the direction. Subclasses extend Start and
 * Update and read chasing, body and walkingSpeed.
 */
using UnityEngine;

public class WalkingEnemyScript : EnemyScript {

	[Range (-1, 1)]
	public int direction = -1;

	public float walkingSpeed;
	public float turnThreshold = 2;

	public bool randomiseWalking;
	public bool turnAtEdges;
	public bool onCieling;
	public bool alwaysFacePlayer;

	public bool chasePlayer;
	public float chaseRange = 10;
	public float chaseSpeed;
	public float chaseDeadzone;

	public bool ignoreEdgesWhenChasing = true;

	public float yChaseLimit;

	public LayerMask layerMask;

	[HideInInspector] public Rigidbody2D body;
	[HideInInspector] public int facingDirection;

	private BoxCollider2D hitBox;

	[HideInInspector] public bool chasing; 

	public float acceleration = 1000;

	public bool controlXInAir;

	public bool turnOffScreen;

	public virtual void Start () {
		body = GetComponent<Rigidbody2D> ();
		hitBox = GetComponent<BoxCollider2D> ();
	}

	public virtual void Update () {

		// The range allows 0, which is forced back to left.
		if (direction == 0) direction = -1;

		if (active && !disableMovement && !glitching) {

			// The enemy faces the player only while alwaysFacePlayer is set or it is chasing. Even
			// then it turns only once the player is beyond turnThreshold; otherwise it keeps its
			// last facing.
			if (!alwaysFacePlayer && !chasing) facingDirection = direction;
			else if (PlayerScript.instance.transform.position.x > transform.position.x + turnThreshold) {
				facingDirection = 1;
			} else if (PlayerScript.instance.transform.position.x < transform.position.x - turnThreshold) {
				facingDirection = -1;
			}

			if (chasePlayer) {
				chasing = false;

				// The vertical gap is measured from the player's y + 1 to the hitbox centre. With
				// the player at 5, the enemy at 2 and an offset of 0.5, the gap is 3.5. A
				// yChaseLimit of 0 or less skips the check.
				float camDist = Mathf.Abs ((PlayerScript.instance.transform.position.y + 1) - (transform.position.y + hitBox.offset.y));
				if (yChaseLimit <= 0 || camDist <= yChaseLimit) {
					// Chasing is cleared each frame and set again only within chaseRange. Inside
					// chaseDeadzone, the direction keeps its last value.
					if (Vector2.Distance (PlayerScript.instance.transform.position, transform.position) < chaseRange) {
						chasing = true;

						if (PlayerScript.instance.transform.position.x > transform.position.x + chaseDeadzone) {
							direction = 1;
						} else if (PlayerScript.instance.transform.position.x < transform.position.x - chaseDeadzone) { 
							direction = -1;
						}
					}
				}
			}

			// An x scale of -1 mirrors the sprite to face right, and this replaces any other
			// scale.
			if (facingDirection == 1) {
				transform.localScale = new Vector2 (-1, 1);
			} else {
				transform.localScale = new Vector2 (1, 1);
			}


			float newVelocityX = body.velocity.x;
			float newWalkingSpeed = walkingSpeed;

			if (chasing) newWalkingSpeed = chaseSpeed;
			
			// X velocity eases toward speed times direction only when vertical velocity is exactly
			// zero, when controlXInAir is set, or when walkingSpeed is zero. Otherwise airborne
			// momentum is kept. The default acceleration of 1000 at dt 0.016 gives steps of 16
			// units per second, which is effectively instant.
			if (body.velocity.y == 0 || controlXInAir || walkingSpeed == 0) newVelocityX = Mathf.MoveTowards (newVelocityX, newWalkingSpeed * direction, acceleration * Time.deltaTime);

			// This overrides the eased value with a fresh random speed every frame.
			if (randomiseWalking)
				newVelocityX = Random.Range (0, walkingSpeed) * direction;

			body.velocity = new Vector2 (newVelocityX, GetComponent<Rigidbody2D> ().velocity.y);

			if (turnAtEdges) {

				if (!(chasing && ignoreEdgesWhenChasing)) {
					

					// Probes start at the hitbox's bottom corners, or at its top corners on a
					// ceiling, and cast 0.25 units toward the surface. No solid hit means an edge,
					// so the enemy turns away and its velocity is set at once. If both probes
					// miss, the right check runs last and wins.
					Vector2 bodyPos = new Vector2 (this.transform.position.x - (hitBox.size.x / 2f), this.transform.position.y + hitBox.offset.y - (hitBox.size.y / 2f));
					if (onCieling) {
						bodyPos.y = this.transform.position.y - hitBox.offset.y + (hitBox.size.y / 2f);
					}

					RaycastHit2D leftHit = Physics2D.Raycast (bodyPos, onCieling ? Vector2.up : -Vector2.up, 0.25f, layerMask);

					if (leftHit.collider == null || leftHit.collider.isTrigger) {
						direction = 1;
						body.velocity = new Vector2 (walkingSpeed, GetComponent<Rigidbody2D> ().velocity.y);
					}
					bodyPos = new Vector2 (this.transform.position.x + (hitBox.size.x / 2f), this.transform.position.y + hitBox.offset.y - (hitBox.size.y / 2f));
					if (onCieling) {
						bodyPos.y = this.transform.position.y - hitBox.offset.y + (hitBox.size.y / 2f);
					}
					RaycastHit2D rightHit = Physics2D.Raycast (bodyPos, onCieling ? Vector2.up : -Vector2.up, 0.25f, layerMask);
					if (rightHit.collider == null || rightHit.collider.isTrigger) {
						direction = -1;
						body.velocity = new Vector2 (-walkingSpeed, GetComponent<Rigidbody2D> ().velocity.y);
					}
				}
			}
		}

		// Glitching zeroes velocity, but the wall and bounds checks below still run.
		if (glitching) body.velocity = Vector2.zero;

		// The wall rays start at the centre, raised by wallRaycastOffset, and reach 0.25 units
		// past the hitbox half-width. A solid hit turns the enemy away while keeping its speed
		// magnitude. The right side is checked first.
		Vector2 wallRaycastPoint = new Vector2 (transform.position.x, transform.position.y + wallRaycastOffset);
		RaycastHit2D rightRay = Physics2D.Raycast (wallRaycastPoint, Vector2.right, hitBox.size.x / 2f + 0.25f, layerMask);
		RaycastHit2D leftRay = Physics2D.Raycast (wallRaycastPoint, -Vector2.right, hitBox.size.x / 2f + 0.25f, layerMask);

		if (rightRay.collider != null && !rightRay.collider.isTrigger) {
			direction = -1;
			body.velocity = new Vector2 (-Mathf.Abs (body.velocity.x), GetComponent<Rigidbody2D> ().velocity.y);
		} else if (leftRay.collider != null && !leftRay.collider.isTrigger) {
			direction = 1;
			body.velocity = new Vector2 (Mathf.Abs (body.velocity.x), GetComponent<Rigidbody2D> ().velocity.y);
		}

		// These bounds changes alter only direction, so the velocity follows through the easing on
		// later frames.
		if (CameraScript.mainCamera.tilemap != null) {
			if (transform.position.x <= CameraScript.mainCamera.tilemap.transform.position.x) {
				direction = 1;
			} else if (transform.position.x >= CameraScript.mainCamera.tilemap.transform.position.x + CameraScript.mainCamera.tilemap.width) {
				direction = -1;
			}
		}

		// This is the same turnaround, applied against the camera's bounds.
		if (turnOffScreen) {
			if (transform.position.x <= CameraScript.mainCamera.bounds.xMin) {
				direction = 1;
			} else if (transform.position.x >= CameraScript.mainCamera.bounds.xMax) {
				direction = -1;
			}
		}
	}

	/// <summary>
	/// This is the height above the pivot where the wall rays start.
	/// </summary>
	public float wallRaycastOffset = 0.1f;
}
