/*
 * Drives one player character in a 2D Unity game. Each frame, Update reads input from ReadControls
 * and, based on the State enum, runs platforming, shoot-'em-up, minecart or ladder movement; each
 * of these writes velocities onto the shared Rigidbody2D. FixedUpdate adds the extra force while
 * jump is held and decays horizontal knockback. LateUpdate then sizes the enemy trigger, picks
 * animations and applies the skin sprite prefixes after movement has run. Fields such as xSpeed,
 * facingDirection, lastGrounded, jumpIsHeld, attack and disableShooting are shared by movement,
 * shooting coroutines and animation code, and damage, death, pickups and charged shots go through
 * coroutines and GameControl fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System;
using InControl;

public class PlayerScript : MonoBehaviour
{
	/// <summary>
	/// Upper clamp for xSpeed while in Cart state; a cart jump also scales its launch speed to
	/// cartSpeed * 2.6, so the default 20 gives a jump speed of 52.
	/// </summary>
	public float cartSpeed = 20;
	public int cartSteps = 10;
	/// <summary>
	/// Slope angle under the player, treated as radians by every user here (multiplied by Rad2Deg).
	/// It is set from the ground normal in CalculateGroundAngle and eased toward zero while
	/// airborne.
	/// </summary>
	public float GroundAngle;
	public float GroundSpeed;
	public bool IsUnderCartPhysics;
	Vector3 lastPos;
	CircleCollider2D cart;
	/// <summary>
	/// Cart countdown timers, each reduced by deltaTime every Cart frame; a positive value means
	/// the effect is active. cartJumpDisabled is set to 0.3 on a cart jump, and cartVelDecay is
	/// refreshed to 0.1 while the cart touches track.
	/// </summary>
	float cartDisabled;
	float cartJumpDisabled;
	float cartVelDecay;
	/// <summary>
	/// Facing direction from the previous Cart frame, 0 before the first one; a change against
	/// facingDirection marks a turn so the tilt angle is rebuilt instead of lerped across the
	/// mirror flip.
	/// </summary>
	int prevDirection;

	public AudioClip cartSound;

	public AudioClip speedBoosterSound;

	/// <summary>
	/// Throttle for the cart rolling sound, counted down to exactly 0 with Mathf.Max so the == 0
	/// test in Cart can fire again.
	/// </summary>
	float cartSoundTime;
	bool cartJumping;
	public bool railPlayed;
	public AnimationRail controlingRail;
	/// <summary>
	/// Speed magnitude recorded when a rail loop starts; on leaving the loop it becomes a purely
	/// horizontal velocity.
	/// </summary>
	float loopEntrySpeed;
	/// <summary>
	/// Results of the two slope-relative probes in TrackSensor: trackSensed uses the short 0.4 ray,
	/// jumpSensed the longer 1.3 ray, so a jump is allowed a little above the track.
	/// </summary>
	bool trackSensed;
	bool jumpSensed;
	/// <summary>
	/// Singleton reference assigned in Awake; a second PlayerScript destroys its own GameObject.
	/// </summary>
	public static PlayerScript instance;
	public PlayerScript.State state;
	/// <summary>
	/// Per-character maximum speed, indexed by currentCharacter, so it needs an entry for each
	/// character index 0 to 3 that can be selected.
	/// </summary>
	public float[] playerSpeed;
	public float acceleration;
	public float deceleration;
	[HideInInspector]
	public Quaternion zapperAngle;
	[RangeAttribute(-1, 1)]
	public int facingDirection = 1;
	public float jumpStrength;
	/// <summary>
	/// Upward force added each FixedUpdate while jump is held, indexed by currentCharacter like
	/// playerSpeed.
	/// </summary>
	public float[] jumpHoldStrength;
	public float wallJumpForce;
	public float wallSlideSpeed;
	public Vector2 glideVelocity;
	public float glideTime;
	public float bulletSpeed;
	public float delayBetweenShots;
	public float chargeTime;
	public float zapperRotationSpeed;
	/// <summary>
	/// 0 fires a single bullet, 1 adds one scattered pair and 2 adds two pairs (five bullets). Each
	/// hit taken lowers it by one, and LateUpdate raises it back to at least 1 for the justinBailey
	/// skin.
	/// </summary>
	public int weaponUpgrade = 0;
	public float delayBetweenPunches;
	public float punchForce;
	public float flashDamageTime;
	public float knockbackStrength;
	public float climbingSpeed;
	public float shmupSpeed;
	public bool turboTunnel;
	public float idleWaitTime;
	[HideInInspector]
	public float fullIdleTime;
	public bool ducking;
	public bool disableLadders;
	public bool underwater;
	public bool reverseGravity;
	public bool vvvvvvMode;
	public Vector2 pixelSnapThreshold;
	public AudioClip jumpSound;
	public AudioClip hitSound;
	public AudioClip swimSound;
	public AudioClip punchSound;
	public AudioClip deathSound;
	public AudioClip chargeSound;
	public AudioClip loseScopeSound;
	public AudioClip swordSound;
	public AudioClip sharkJump;
	public AudioClip characterSwitchSound;
	[HideInInspector]
	public Rigidbody2D body;
	public GameObject bullet;
	public GameObject guitarGuyBullet;
	public GameObject turdoken;
	public GameObject zapper;
	public Transform spawnPoint;
	public Transform muzzleflashPosition;
	public GameObject muzzleflash;
	tk2dSprite gunSprite;
	public tk2dSprite laserScope;
	public tk2dSprite proPad;
	public tk2dSprite cape;
	public tk2dSprite powerGlove;
	public GameObject[] deathEffects;
	public Vector3 deathEffectCenter;
	public float timeBeforeRespawn;
	public ParticleSystem dustParticles;
	public ParticleSystem wallSlideParticles;
	public GameObject characterSwitchParticles;
	public tk2dSpriteAnimator lipFlapAnimator;
	public BoxCollider2D enemyTrigger;
	public LayerMask groundedLayerMask;
	[HideInInspector]
	public bool jumpIsHeld;
	bool disableShooting;
	public bool isInvincible;
	public bool lookingUp;
	bool punching;
	public bool wallSliding;
	public bool gliding;
	bool disableGliding;
	bool aimLock;
	public bool isDead;
	float xSpeed;
	float ySpeed;
	float relativeYVelocity;
	float xInput;
	float yInput;
	float relativeYInput;
	float idleTime;
	float timeGlided;
	float wallSlideCancel;
	int wallKickDirection;
	public tk2dSpriteAnimator anim;
	tk2dSprite sprite;
	tk2dSprite[] sprites;
	BoxCollider2D hitBox;
	/// <summary>
	/// Original hit box size and offset, cached in Awake so ducking and Shmup resizing can always
	/// restore them.
	/// </summary>
	Vector2 hitBoxSize;
	Vector2 hitBoxCenter;
	Renderer capeRenderer;
	/// <summary>
	/// Horizontal knockback speed kept apart from xSpeed so input acceleration and the speed clamp
	/// never touch it; FixedUpdate shrinks it toward zero.
	/// </summary>
	float xKnockback;
	/// <summary>
	/// Ladder object found by the leftmost ground ray in IsGrounded, cleared at the start of every
	/// IsGrounded call.
	/// </summary>
	GameObject ladderUnderFeet;
	Transform bodyOfWater;
	Material normal;
	Material invert;
	Material gloveNormal;
	Material gloveInvert;
	public bool overrideXPixelSnap;
	public bool overrideAnimations;
	public bool isGrounded;
	public bool noWallSlide;
	public float stepUpHeight;
	bool checkedStepDown;
	[HideInInspector]
	public bool ignoreEnemies;
	public bool avgn1;
	public bool finalTower;
	public tk2dSpriteAnimator gGuySprite;
	public tk2dSpriteAnimator mikeSprite;
	public tk2dSpriteAnimator bManSprite;
    /// <summary>
    /// Static, so the selected character survives scene loads; it indexes playerSpeed,
    /// jumpHoldStrength and characters, and 0 to 3 are the values the switching code produces.
    /// </summary>
    public static int currentCharacter;
	public GameObject[] characters;
	/// <summary>
	/// Set when character 3 uses its mid-air jump and cleared on landing, allowing one extra jump
	/// per airtime.
	/// </summary>
	bool doubleJump;
    public bool avgn1Superscope;
	public ParticleSystem farticles;
	/// <summary>
	/// Attack animation timer, set to 0.2 when a non-zero character fires and counted down in
	/// Update; it drives the attack clips and freezes character 2 on the ground.
	/// </summary>
	float attack;
	public GameObject sword;
	public bool slippery;
	public bool hasKey;
	public bool fireShark;
	[HideInInspector]
	public FireSharkRide ridingShark;
	public float modXSpeed;
	/// <summary>
	/// Ladder objects the player can currently grab. The last entry becomes the parent when
	/// climbing starts, and an empty list ends climbing.
	/// </summary>
	public List<GameObject> canClimb = new List<GameObject>();
	/// <summary>
	/// IsGrounded loops from 0 to numGroundRays inclusive, so 2 gives three downward rays across
	/// the hit box.
	/// </summary>
	int numGroundRays = 2;
	public bool snowboarding;
	CharacterHeads charHeads;

	public bool allowToLeaveScreen;
	public bool finalScene;
	public bool stageClear;
	/// <summary>
	/// Set to 0 on a jump and then counted down without limit, so -0.15 means 0.15 s have passed
	/// since that jump.
	/// </summary>
	public float lastJumped;
	/// <summary>
	/// Coyote-time timer: IsGrounded sets it to 0.1 on contact and Update subtracts deltaTime, so
	/// jumps still work for about 0.1 s after leaving a ledge.
	/// </summary>
	public float lastGrounded;
	bool justFired;
	/// <summary>
	/// Reusable buffer for RaycastNonAlloc; any hits beyond its five slots in one cast are dropped.
	/// </summary>
	RaycastHit2D[] hits;
	public static Skin currentSkin;
	float jumpTime;
	/// <summary>
	/// Jump buffer: a press sets it to 0.125, so a press up to 0.125 s before landing still
	/// triggers the jump.
	/// </summary>
	float jumpPressRemember;
	/// <summary>
	/// While positive, releasing the jump button does not cut the held-jump force.
	/// </summary>
	public float lastBounced;
	/// <summary>
	/// True while ChargeShot owns disableShooting, which stops WaitBetweenShots from re-enabling
	/// shooting mid-charge.
	/// </summary>
	bool chargingShot;

	public enum State
	{
		Normal,
		Shmup,
		Cart,
		Dead,
		Climbing,
		CutScene,
        FallingBoss
	}

    public enum Skin {
        nerd,
        boardJames,
        rexViper,
        justinBailey
    }

    /// <summary>
    /// The cart's circle collider stays off until Cart enables it, so the box hit box alone is used
    /// outside cart sections.
    /// </summary>
    void StartCart()
	{
		cart = GetComponent<CircleCollider2D>();
		cart.enabled = false;
	}

	/// <summary>
	/// Cart movement. While a rail is assigned, the player rides the rail's animated child until
	/// 0.85 of the clip, then leaves horizontally. Otherwise it reads slope and track probes,
	/// handles jump, rolling sound and speed, then aligns player and minecart to the slope.
	/// </summary>
	void Cart()
	{
		if (controlingRail != null)
		{
			var anim = controlingRail.GetComponent<Animation>();

			if (!railPlayed)
			{
				railPlayed = true;
				loopEntrySpeed = body.velocity.magnitude;
				var wrapper = controlingRail.transform.GetChild(0).GetChild(0);
				transform.parent = wrapper;
				anim.Play();
				// The booster sound plays only if the clip starts before its exit point, so a clip
				// already past 0.85 gives no sound.
				if (anim[anim.clip.name].normalizedTime < 0.85f)
					SoundEffectPlayer.instance.Play(speedBoosterSound);
			}


			if (anim[anim.clip.name].normalizedTime >= 0.85f)
			{
				transform.localPosition = new Vector2(0.125f,0);
				// Turning off the rail collider keeps the trigger from assigning the same rail
				// again in the very next frame.
				controlingRail.GetComponent<Collider2D>().enabled = false;
				controlingRail = null;
				railPlayed = false;
				body.velocity = new Vector2(loopEntrySpeed, 0);
				transform.parent = null;
			}
			else
			{
				// Still in the loop: glide toward the animated wrapper origin and hold zero
				// velocity, returning so no cart physics run this frame.
				transform.localPosition = Vector3.MoveTowards(transform.localPosition, Vector3.zero, 0.1f);
				transform.localRotation = Quaternion.identity;
				body.velocity = Vector2.zero;
				return;
			}
		}

		CalculateGroundAngle();

		TrackSensor();

		// In cart mode the circle collider replaces the box hit box for physics contact.
		cart.enabled = true;
		hitBox.enabled = false;

		body.gravityScale = 0.8f;

		// IsGrounded already ran at the top of Update, so lastGrounded reflects this frame.
		var isTouchingGround = lastGrounded > 0;

		if (ReadControls.aPress)
		{
			if (isTouchingGround || jumpSensed)
			{
				// GameControl.justResumed blocks a jump from the same press that unpaused the
				// game.
				if (!GameControl.justResumed)
				{
					ducking = false;
					// Launch direction is (current vx, jumpStrength * 1.3) normalized and then
					// scaled to cartSpeed * 2.6, so the jump speed is fixed and only its angle
					// depends on forward speed.
					body.velocity = new Vector2(body.velocity.x, jumpStrength * 1.3f).normalized * (cartSpeed * 2.6f);

					GetComponent<AudioSource>().PlayOneShot(!underwater ? jumpSound : swimSound);

					cartJumping = true;
					jumpIsHeld = true;
					cartJumpDisabled = 0.3f;

					Debug.DrawLine(transform.position, transform.position + (Vector3)body.velocity, Colors.DeepPink, 3f);
				}
			}
		}

		// Holding ends when the button is released or the vertical velocity stops pointing away
		// from gravity.
		if ((jumpIsHeld && !ReadControls.a) || (!reverseGravity && body.velocity.y <= 0) || (reverseGravity && body.velocity.y >= 0))
		{
			jumpIsHeld = false;
		}

		if (isTouchingGround)
		{
			// The rolling sound replays every 0.2 s of ground contact, and also at once on the
			// first grounded frame after a cart jump.
			if (cartSoundTime == 0 || cartJumping)
			{
				GetComponent<AudioSource>().PlayOneShot(cartSound);
				cartSoundTime = 0.2f;
				cartJumping = false;
			}
			else
				cartSoundTime = Mathf.Max(0f, cartSoundTime - Time.deltaTime);
		}

		xSpeed = body.velocity.x;

		cartDisabled -= Time.deltaTime;
		cartJumpDisabled -= Time.deltaTime;
		cartVelDecay -= Time.deltaTime;

		float goalSpeed = 0f;

		// Goal acceleration: 0 during the 0.3 s after a jump, -0.1 while cartDisabled is positive,
		// and 4 when grounded or within 0.1 s of touching track; otherwise it stays 0 and xSpeed
		// coasts.
		if (cartJumpDisabled > 0f)
		{
			goalSpeed = 0f;
		}
		else if (cartDisabled > 0f)
		{
			goalSpeed = -0.1f;
		}
		else if (IsGrounded() || cartVelDecay > 0f)
		{
			goalSpeed = 4f;
		}

		// For example acceleration 10 at deltaTime 0.02 with goal 4 adds 0.8 per frame. A goal of
		// 0 adds nothing even though Mathf.Sign(0) returns 1.
		var amount = Mathf.Abs(goalSpeed) * acceleration * Time.deltaTime;

		xSpeed += amount * Mathf.Sign(goalSpeed);

		// Speed can sink only to -1 but rise to cartSpeed.
		xSpeed = Mathf.Clamp(xSpeed, -1, cartSpeed);

		// Vector2.up rotated by -87 degrees points 3 degrees above horizontal, then tilts further
		// by the slope. On flat ground with xSpeed 20 it gives about (29.96, 1.57).
		var direction = Quaternion.Euler(0, 0, -GroundAngle * Mathf.Rad2Deg - 87) * (Vector2.up.normalized * 1.5f) * xSpeed;

		// Velocity is overwritten only after the jump grace ends and while on track, so a jump arc
		// or fall keeps its physics-driven velocity.
		if (cartJumpDisabled < 0f)
		{
			if (IsGrounded() || trackSensed || cartVelDecay > 0f)
			{
				body.velocity = direction;
			}
		}

		Vector2 point = new Vector2(transform.position.x, transform.position.y + 0.2f);
		Debug.DrawLine(point, point + (Vector2)direction, Colors.Wheat);

		// Zero horizontal input counts as facing right.
		facingDirection = xInput < 0 ? -1 : 1;

		if (yInput > 0)
		{
			if (xInput == 0)
			{
				zapperAngle = Quaternion.Euler(0, 0, 90);
			}
			else
				zapperAngle = Quaternion.Euler(0, 0, 45);
		}
		else if (yInput < 0)
			zapperAngle = Quaternion.Euler(0, 0, -45);
		else
			zapperAngle = Quaternion.identity;

		zapper.transform.localRotation = Quaternion.RotateTowards(zapper.transform.localRotation, zapperAngle, zapperRotationSpeed * Time.deltaTime);

		if (ReadControls.xPress)
		{
			if (!disableShooting)
			{
				FireBullet();
				StartCoroutine(WaitBetweenShots());
			}
		}

		if(lastGrounded > 0 || trackSensed)
		{
			cartVelDecay = 0.1f;
		}
		// The minecart is unparented first so its world angle read below is its own, unaffected by
		// the player's rotation this frame, and reparented after both are set.
		Minecart.currentMinecart.transform.parent = null;

			var previousAngle = transform.eulerAngles.z;
			// On a turn the previous angle is rebuilt from the slope for the new facing, because
			// the 180-degree Y flip changes what the stored Z angle means.
			if(prevDirection != 0 && prevDirection != facingDirection)
			{
					previousAngle = GroundAngle * Mathf.Rad2Deg * -facingDirection;
			}
			prevDirection = facingDirection;

			// Each frame moves halfway toward the slope tilt; from 0 toward 20 degrees it gives
			// 10, then 15, then 17.5.
			transform.eulerAngles = new Vector3(0,
				facingDirection == -1 ? 180 : 0,
				facingDirection == 1 ? Mathf.LerpAngle(previousAngle, -GroundAngle * Mathf.Rad2Deg,0.5f) : Mathf.LerpAngle(previousAngle, GroundAngle * Mathf.Rad2Deg, 0.5f));

				var previousGoAngle = Minecart.currentMinecart.transform.eulerAngles.z;

				Minecart.currentMinecart.transform.eulerAngles = new Vector3(0,
					0,
					 Mathf.LerpAngle(previousGoAngle, -GroundAngle * Mathf.Rad2Deg,0.5f));

				Minecart.currentMinecart.transform.parent = transform;
	}

	/// <summary>
	/// Both rays start 0.2 above the pivot and point down along the slope normal. RaycastHit2D
	/// converts to true only when a collider was hit.
	/// </summary>
	void TrackSensor()
	{
		var size = 0.4f;
		Vector2 rayOrigin = new Vector2(transform.position.x, transform.position.y + 0.2f);
		var ray = Physics2D.Raycast(rayOrigin, Quaternion.Euler(0, 0, -GroundAngle * Mathf.Rad2Deg) * Vector2.down, size, groundedLayerMask);
		Debug.DrawLine(rayOrigin, rayOrigin + (Vector2)(Quaternion.Euler(0, 0, -GroundAngle * Mathf.Rad2Deg) * (Vector2.down * size)), Colors.Wheat);
		trackSensed = ray;

		size = 1.3f;
		rayOrigin = new Vector2(transform.position.x, transform.position.y + 0.2f);
		ray = Physics2D.Raycast(rayOrigin, Quaternion.Euler(0, 0, -GroundAngle * Mathf.Rad2Deg) * Vector2.down, size, groundedLayerMask);
		jumpSensed = ray;
	}

	/// <summary>
	/// Casts 1.5 straight down; on a hit GroundAngle becomes the negated signed angle between up
	/// and the surface normal, and in the air it eases 10% toward zero per call (0.3 becomes 0.27).
	/// The coloured lines are editor debug rays only.
	/// </summary>
	void CalculateGroundAngle()
	{
		Vector2 rayOrigin = new Vector2(transform.position.x, transform.position.y + 0.2f);
		var ray = Physics2D.Raycast(rayOrigin, Vector2.down, 1.5f, groundedLayerMask);

		Debug.DrawLine(rayOrigin, rayOrigin + Vector2.down.normalized * 1.5f, Color.cyan);

		if (ray)
		{
			GroundAngle = -MathUtil.SignedAngle(Vector3.up, ray.normal);
		}
		else
		{
			GroundAngle = Mathf.Lerp(GroundAngle, 0, 0.1f);
		}

		Debug.DrawLine(rayOrigin, rayOrigin + (Vector2)(Quaternion.Euler(0, 0, -GroundAngle * Mathf.Rad2Deg) * (Vector2.up.normalized * 1.5f)), Color.blue);
		Debug.DrawLine(rayOrigin, rayOrigin + (Vector2)(Quaternion.Euler(0, 0, GroundAngle * Mathf.Rad2Deg) * (Vector2.up.normalized * 1.5f)), Color.red);
		Debug.DrawLine(rayOrigin, rayOrigin + (Vector2)(Quaternion.Euler(0, 0, -GroundAngle * Mathf.Rad2Deg - 95) * (Vector2.up.normalized * 1.5f)), Colors.LawnGreen);
	}



	void Awake()
	{
		// Only the first PlayerScript keeps the static instance; any later one destroys its
		// GameObject.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;
		}
		body = GetComponent<Rigidbody2D>();
		anim = transform.Find("Sprite").GetComponent<tk2dSpriteAnimator>();
		sprite = transform.Find("Sprite").GetComponent<tk2dSprite>();
		sprites = GetComponentsInChildren<tk2dSprite>();
		hitBox = GetComponent<BoxCollider2D>();
		gunSprite = zapper.GetComponentInChildren<tk2dSprite>();
		capeRenderer = cape.GetComponent<Renderer>();
		charHeads = Camera.main.GetComponentInChildren<CharacterHeads>();

		hitBoxSize = hitBox.size;
		hitBoxCenter = hitBox.offset;

		normal = sprite.GetComponent<Renderer>().sharedMaterial;
		// Copies of the sprite and glove materials with the white-outline shader, swapped in by
		// ChargeShot and FlickerOutline; the shared materials themselves stay unchanged.
		invert = Instantiate(normal);
		invert.shader = Shader.Find("Custom/WhiteOutline");
		gloveNormal = powerGlove.GetComponent<Renderer>().sharedMaterial;
		gloveInvert = Instantiate(gloveNormal);
		gloveInvert.shader = Shader.Find("Custom/WhiteOutline");

		// Health refills on every load of the player.
		GameControl.playerHealth = GameControl.maxHealth;

		if (GameControl.respawnPoint != null)
		{
			// A saved respawn point applies only when its scene number matches the active scene's
			// build index.
			if (GameControl.respawnPoint.sceneNumber == SceneManager.GetActiveScene().buildIndex)
			{
				transform.position = GameControl.respawnPoint.position;

				if (GameControl.respawnPoint.facingLeft)
				{
					transform.rotation = Quaternion.Euler(0, 180, 0);
					facingDirection = -1;
				}
			}
		}

		StartCart();

		hits = new RaycastHit2D[5];

        // currentCharacter is static, so outside avgn1 scenes it is reset to 0 here.
        if (!avgn1)
        {
            currentCharacter = 0;
        }
    }

    void Update()
	{
		// Running IsGrounded first refreshes lastGrounded, ladderUnderFeet, slippery and
		// moving-platform parenting before the state method uses them; the decrement after it
		// leaves 0.1 minus deltaTime after a grounded frame.
		isGrounded = IsGrounded();

		lastGrounded -= Time.deltaTime;

		// Cleared every frame so autofire fires at most once per frame, with WaitBetweenShots
		// setting the real rate.
		justFired = false;
        if (state != State.CutScene)
        {
            xInput = ReadControls.control.x;
            yInput = ReadControls.control.y;
            // Flipped under reversed gravity so negative relative input always means toward the
            // floor.
            relativeYInput = !reverseGravity ? yInput : -yInput;

            if (body)
            {
                relativeYVelocity = (!reverseGravity) ? body.velocity.y : -body.velocity.y;
            }

            // A paused game (timeScale 0) or Plunger.onPlunger freezes state movement; Dead and
            // CutScene have no movement method.
            if (Time.timeScale > 0f && !Plunger.onPlunger)
            {
                switch (state)
                {
                    case State.Shmup:
                        Shmup();
                        break;
                    case State.Cart:
                        Cart();
                        break;
                    case State.Climbing:
                        LadderClimbing();
                        break;
                    case State.Normal:
                    case State.FallingBoss:
                        PlatformMovement();
                        break;
                }
            }
        }

		if (attack > 0)
		{
				attack = Mathf.MoveTowards(attack, 0, Time.deltaTime);
		}
        // Keeps the global gravity magnitude but forces its sign to match reverseGravity every
        // frame.
        Physics2D.gravity = new Vector2(0, reverseGravity ? Mathf.Abs(Physics2D.gravity.y) : -Mathf.Abs(Physics2D.gravity.y));

		if (!allowToLeaveScreen)
		{
            Vector3 clampedPosition = transform.position;
            // Horizontal position is held inside the camera bounds; vertical is clamped only in
            // FallingBoss, one unit below the top.
            clampedPosition.x = Mathf.Clamp(transform.position.x, CameraScript.mainCamera.bounds.xMin, CameraScript.mainCamera.bounds.xMax);

            if (state == State.FallingBoss) {
                clampedPosition.y = Mathf.Clamp(transform.position.y, CameraScript.mainCamera.bounds.yMin, CameraScript.mainCamera.bounds.yMax - 1);
            }

            body.position = clampedPosition;
		}

		if (!finalScene)
		{
			// After a 0.25 s grace from level load, falling 2 units past the camera's far edge
			// counts as a pit death; under reversed gravity the top edge is used, with extra
			// exemptions.
			if (Time.timeSinceLevelLoad > 0.25f && !snowboarding)
			{
				if (
					(!reverseGravity && transform.position.y < CameraScript.mainCamera.bounds.yMin - 2f)
					||
					(reverseGravity && transform.position.y > CameraScript.mainCamera.bounds.yMax + 2f && !Plunger.onPlunger && !vvvvvvMode && state != State.CutScene)
					)
				{
					GameControl.lastDeath = GameControl.Death.pit;
					KillPlayer();
				}
			}
		}

		if (Plunger.onPlunger)
		{
			body.velocity = new Vector2(0, body.velocity.y);
		}

		if (avgn1)
		{
				// Switching is allowed on the ground (within coyote time) or in Shmup or
				// FallingBoss.
				if (lastGrounded > 0 || state == State.Shmup || state == State.FallingBoss)
				{
						if (ReadControls.leftBumperPress)
						{
								// Character 0 is marked unlocked before searching, which
								// guarantees the do-while loop ends.
								GameControl.avgn1Characters[0] = true;
								int x = currentCharacter;

								do
								{
									// Mathf.Repeat wraps the index into 0 to 3, so stepping back
									// from 0 gives 3; the loop skips locked characters unless
									// debugMode. From 1 with flags [true,true,false,true] it lands
									// on 0.
									x = (int)Mathf.Repeat(--x, 4);
								} while (!GameControl.avgn1Characters[x] && !GameControl.debugMode);

							SetCharacter(x);
						}

						if (ReadControls.rightBumperPress)
						{
							GameControl.avgn1Characters[0] = true;

							int x = currentCharacter;

							do
							{
								// Stepping forward skips locked entries the same way; from 1 with
								// flags [true,true,false,true] index 2 is skipped and 3 is chosen.
								x = (int)Mathf.Repeat(++x, 4);
							} while (!GameControl.avgn1Characters[x] && !GameControl.debugMode);

							SetCharacter(x);
						}
                        
                        if (Input.GetKeyDown(KeyCode.Alpha1))
                        {
							if(GameControl.avgn1Characters[0] || GameControl.debugMode)
                            	SetCharacter(0);
                        }

                        if (Input.GetKeyDown(KeyCode.Alpha2))
                        {
							if(GameControl.avgn1Characters[1] || GameControl.debugMode)
                            	SetCharacter(1);
                        }

                        if (Input.GetKeyDown(KeyCode.Alpha3))
                        {
							if(GameControl.avgn1Characters[2] || GameControl.debugMode)
                            	SetCharacter(2);
                        }

                        if (Input.GetKeyDown(KeyCode.Alpha4))
                        {
							if(GameControl.avgn1Characters[3] || GameControl.debugMode)
                            	SetCharacter(3);
                        }
                }
        }

		sword.SetActive(currentCharacter == 2 && punching);

		// Only the GameObject at the current character index stays active.
		for (int i = 0; i < characters.Length; i++)
			characters[i].SetActive(currentCharacter == i);
	}

    public void SetCharacter(int characterNumber)
    {
        // Re-selecting the current character does nothing, so no sound or particles play.
        if (currentCharacter != characterNumber)
        {
            currentCharacter = characterNumber;
            attack = 0;

            if (avgn1)
                charHeads.UpdateSprites();

            SoundEffectPlayer.instance.Play(characterSwitchSound);
            // Switch particles spawn one unit above the player's pivot.
            Instantiate(characterSwitchParticles, transform.position + Vector3.up, Quaternion.identity);
        }
    }

    void FixedUpdate()
	{
		// jumpTime counts down 0.5 s after a jump; IsGrounded waits for it before flagging
		// isOnMovingPlatform.
		if (jumpTime > 0)
		{
			jumpTime -= Time.fixedDeltaTime;
		}

		if (state != State.Normal)
		{
			var emission = dustParticles.emission;
			emission.enabled = false;
		}

		if (jumpIsHeld && state == State.Normal && state != State.CutScene)
		{
			// Held-jump force is negated under reversed gravity, halved underwater and raised 10%
			// for character 0 with the justinBailey skin; a strength of 20 becomes 10 underwater.
			float holdStrength = jumpHoldStrength[currentCharacter];

			if (reverseGravity)
			{
				holdStrength = -jumpHoldStrength[currentCharacter];
			}

			if (underwater)
			{
				holdStrength /= 2;
			}

			if (currentCharacter == 0 && currentSkin == Skin.justinBailey)
			{
				holdStrength *= 1.1f;
			}

			body.AddForce(new Vector2(0, holdStrength));
		}

        if (xKnockback > 0)
        {
                // Knockback moves toward zero by 6 units per second without overshooting, so 3
                // fades out in 0.5 s.
                xKnockback = Mathf.Max(xKnockback - 6 * Time.fixedDeltaTime, 0);
        }
        else if (xKnockback < 0)
                xKnockback = Mathf.Min(xKnockback + 6 * Time.fixedDeltaTime, 0);
	}

	void LateUpdate()
	{
		// The enemy trigger copies the hit box after movement has resized it for ducking or Shmup.
		enemyTrigger.size = hitBox.size;
		enemyTrigger.offset = hitBox.offset;

		SetAnimations();

		// Reset after SetAnimations has read it, so any code wanting to skip x pixel snapping has
		// to set it again each frame.
		overrideXPixelSnap = false;

		var emission = dustParticles.emission;
		// Dust appears only when grounded and moving opposite to facing, as when skidding.
		emission.enabled = state == State.Normal && ((facingDirection == -1 && body.velocity.x > 0) || (facingDirection == 1 && body.velocity.x < 0)) && IsGrounded();
		emission = wallSlideParticles.emission;
		emission.enabled = state == State.Normal && wallSliding;

		string fileName = sprite.GetCurrentSpriteDef().name;

		// The animator sets base sprite names each frame; a missing skin prefix is added to pick
		// the matching skinned sprite, and the Contains check stops the prefix from being added
		// twice.
		switch (currentSkin)
		{
		case Skin.justinBailey:
			if (!fileName.Contains("bailey"))
			{
				sprite.SetSprite("bailey-" + fileName);
			}
			break;
		case Skin.rexViper:
			if (!fileName.Contains("rex"))
			{
				sprite.SetSprite("rex-" + fileName);
			}
			break;
		case Skin.boardJames:
			if (!fileName.Contains("bjames"))
			{
				sprite.SetSprite("bjames-" + fileName);
			}
			break;
		}

		if (currentSkin == Skin.justinBailey)
		{
			// Applied every LateUpdate, so with this skin a hit taken in TakeDamage cannot drop
			// the weapon below one scatter pair.
			weaponUpgrade = Mathf.Max(1, weaponUpgrade);
		}
	}

	void SetInterpolationMode()
	{
		body.interpolation = RigidbodyInterpolation2D.None;
	}

	float wallJumpDisable;
	bool isOnMovingPlatform;

	void PlatformMovement()
	{
		// FallingBoss uses zero gravity because its vertical speed comes from input below;
		// underwater gravity is 0.7.
		body.gravityScale = (state == State.FallingBoss) ? 0 : (underwater ? 0.7f : 1);

		// Clamped at zero because the wall-slide start test needs it to equal exactly 0.
		wallJumpDisable = Mathf.Max(wallJumpDisable - Time.deltaTime, 0f);

		// These timers keep falling below zero, so negative values measure time since the event.
		lastJumped -= Time.deltaTime;
		jumpPressRemember -= Time.deltaTime;
		lastBounced -= Time.deltaTime;

		if(ReadControls.aPress)
		{
			jumpPressRemember = 0.125f;
		}

		if(jumpPressRemember > 0)
		{
			// A buffered press jumps during coyote time, while wall sliding, or at any time
			// underwater (swimming).
			if (lastGrounded > 0 || wallSliding || underwater)
			{
				if (!GameControl.justResumed)
				{
					jumpPressRemember = 0;
					// Jumping detaches from any moving platform and restores normal dynamic
					// physics.
					transform.parent = null;
					body.isKinematic = false;
					SetInterpolationMode();
					ducking = false;

					// Clearing lastGrounded stops the buffered press from firing a second jump
					// within coyote time.
					lastGrounded = 0f;
					if (wallSliding)
					{
						// Wall jump pushes horizontally away from the wall at wallJumpForce and
						// blocks re-sliding for 0.125 s; the vertical part is overwritten on the
						// next line.
						body.velocity = new Vector2((wallJumpForce * -facingDirection), body.velocity.x);
						wallJumpDisable = 0.125f;
						wallSliding = false;
						wallSlideCancel = 0f;
					}

					// Jump speed is jumpStrength, 1.35 times that while fireShark is set, and
					// -jumpStrength under reversed gravity.
					body.velocity = new Vector2(body.velocity.x, !reverseGravity ? (fireShark ? jumpStrength * 1.35f : jumpStrength) : -jumpStrength);
				   
					// The jump sound is skipped when the previous jump was under 0.15 s ago,
					// except when swimming.
					if(lastJumped <= -0.15f || underwater)
					{
						// normal jump
						GetComponent<AudioSource>().pitch = 1;
						GetComponent<AudioSource>().PlayOneShot(!underwater ? (fireShark ? sharkJump : jumpSound) : swimSound);
					}

					jumpIsHeld = true;
					jumpTime = 0.5f;

					// In vvvvvvMode each jump flips gravity, unless on a plunger.
					if (vvvvvvMode && !Plunger.onPlunger)
						FlipGravity();

					disableGliding = false;
					timeGlided = 0;
					lastJumped = 0;
				}
			}
		}

		//Fall faster
		if ((jumpIsHeld && !ReadControls.a && lastBounced <= 0) || (!reverseGravity && body.velocity.y <= 0) || (reverseGravity && body.velocity.y >= 0))
		{
			// Ends held-jump force on release (unless bounced within lastBounced) or once vertical
			// speed no longer points away from gravity.
			jumpIsHeld = false;
		}

		// Holding the button while rising faster than 3 upward re-arms the held force, for
		// instance after being launched by something other than a jump.
		if (!gliding && ReadControls.a && !ReadControls.aPress && body.velocity.y > 3)
		{
			jumpIsHeld = true;
		}

		if (!isGrounded && state != State.Climbing)
		{
			// Airborne means leaving any moving-platform parent and returning to dynamic,
			// non-interpolated physics.
			transform.parent = null;
			body.isKinematic = false;
			SetInterpolationMode();
		}

		if (state == State.FallingBoss)
		{
			if (!aimLock)
			{
				// Vertical input accelerates freely; no input brakes by deceleration per second,
				// and the result is clamped to the character's playerSpeed.
				ySpeed = body.velocity.y;

				if (yInput != 0)
				{
					ySpeed += yInput * acceleration * Time.deltaTime;
				}
				else
				{
					ySpeed = Mathf.MoveTowards(ySpeed, 0, deceleration * Time.deltaTime);
				}
			}
			else
			{
				// With aim lock the step is not scaled by deltaTime, so vertical speed drops by a
				// whole deceleration value each frame.
				ySpeed = Mathf.MoveTowards(ySpeed, 0, deceleration);
			}

			ySpeed = Mathf.Clamp(ySpeed, -playerSpeed[currentCharacter], playerSpeed[currentCharacter]);

			body.velocity = new Vector2(body.velocity.x, ySpeed);
		}


		if (!noWallSlide)
		{
			// Wall slide needs the Loafers upgrade outside avgn1, a wall ahead with input held,
			// being airborne, rising slower than a quarter of jumpStrength (below 4 when
			// jumpStrength is 16), not swimming, under 0.2 s of cancel input, no wall-jump lock,
			// and not above the tilemap's top.
			if (!avgn1 && GameControl.upgrade_Loafers && PushingWall() && xInput != 0 && !isGrounded && relativeYVelocity < jumpStrength / 4 && !underwater && wallSlideCancel < 0.2f && wallJumpDisable == 0 && transform.position.y <= CameraScript.mainCamera.tilemap.transform.position.y + CameraScript.mainCamera.tilemap.height)
			{
				wallSliding = true;
			}
			// sliding down
			else if (wallSliding)
			{
				// Sliding ends on leaving the wall at or above the tilemap bottom, on landing, in
				// water, or after 0.2 s of holding away or down; with no input the facing is
				// reversed.
				if (((!PushingWall() && transform.position.y >= CameraScript.mainCamera.tilemap.transform.position.y) || (isGrounded || underwater || wallSlideCancel >= 0.2f)))
				{
					wallSliding = false;
					if (xInput == 0)
					{
						facingDirection = -facingDirection;
					}
					wallSlideCancel = 0;
				}
			}

			//Incase the player somehow gets stuck :/
			if (isGrounded)
			{
				// Landing clears both wall timers so a stale value cannot block the next slide.
				wallJumpDisable = 0;
				wallSlideCancel = 0;
			}
		}

		if (wallSliding)
		{
			float slideSpeed = wallSlideSpeed;

			//Look anywhere to slow slide
			if ((xInput > 0 == facingDirection > 0 && xInput < 0 == facingDirection < 0))
			{
				// Holding toward the wall (input sign equal to facing) halves the slide speed; aim
				// lock quarters it, so wallSlideSpeed 4 gives 2 or 1.
				slideSpeed = wallSlideSpeed / 2;
			}
			if (aimLock)
			{
				slideSpeed = wallSlideSpeed / 4;
			}

			//If holling away or down, slide faster, cancel wall jump disable
			if (xInput > 0 != facingDirection > 0 && xInput < 0 != facingDirection < 0
				|| (relativeYInput < 0 && !aimLock))
			{
				// Holding away from the wall, or down without aim lock, builds the 0.2 s cancel
				// timer checked above; any other input resets it.
				wallSlideCancel += Time.deltaTime;
			}
			else
			{
				wallSlideCancel = 0;
			}

			// Only the fall speed is capped: upward velocity passes through and falling is limited
			// to slideSpeed.
			body.velocity = new Vector2(body.velocity.x, !reverseGravity ? Mathf.Max(-slideSpeed, body.velocity.y) : Mathf.Min(slideSpeed, body.velocity.y));
		}

		if(state != State.FallingBoss && currentCharacter == 3 && !doubleJump && ReadControls.aPress && !isGrounded && !underwater && !wallSliding)
		{
			// Character 3 gets one mid-air jump at 0.8 of jumpStrength, with a sound from the
			// child FartRandomizer and 30 particles.
			doubleJump = true;
			body.velocity = new Vector2(body.velocity.x, !reverseGravity ? jumpStrength * 0.8f : -jumpStrength * 0.8f);
			jumpIsHeld = true;
			GetComponent<AudioSource>().PlayOneShot(GetComponentInChildren<FartRandomizer>().FartSound());
			farticles.Emit(30);
		}

		if(doubleJump && isGrounded)
		{
			doubleJump = false;
		}

		// Start gliding
		if (!avgn1 && currentCharacter == 0 && !gliding && !disableGliding && GameControl.upgrade_Cape && ReadControls.aPress && lastGrounded <= 0 && !jumpIsHeld && !underwater && !wallSliding && lastJumped <= -0.2f)
		{
				// Gliding needs character 0 with the Cape outside avgn1, a fresh press in the air
				// after the held jump has ended, and at least 0.2 s since the last jump.
				gliding = true;
		}

		// Gliding
		if (gliding && ReadControls.a && !underwater && !wallSliding && !disableGliding && lastGrounded <= 0)
		{
			// Gliding fixes the fall speed and caps horizontal speed; after glideTime the glide is
			// disabled until the next landing resets it below.
			Vector2 velocity = body.velocity;
			velocity.y = !reverseGravity ? glideVelocity.y : -glideVelocity.y;
			velocity.x = Mathf.Clamp(velocity.x, -glideVelocity.x, glideVelocity.x);
			body.velocity = velocity;
			timeGlided += Time.deltaTime;

			//Only glide for so long
			if (timeGlided >= glideTime)
			{
				disableGliding = true;
			}
		}
		else if (gliding)
		{
			// Letting go ends the glide and disables it until the player lands again.
			gliding = false;
			disableGliding = true;
			timeGlided = 0;
		}
		// Reset glide when grounded
		else if (lastGrounded > 0)
		{
			gliding = false;
			disableGliding = false;
			timeGlided = 0;
		}

		// Knockback is removed before acceleration and clamping and added back afterwards, so it
		// can push beyond playerSpeed.
		xSpeed = body.velocity.x - xKnockback;

		if (xInput != 0 && !ducking && !aimLock)
		{
				xSpeed += xInput * acceleration * Time.deltaTime;
		}
		else
		{
			// Slippery ground uses 15% of normal deceleration, so the player slides on.
			xSpeed = Mathf.MoveTowards(xSpeed, 0, slippery ? (deceleration * 0.15f) * Time.deltaTime : deceleration * Time.deltaTime);
		}

		if (wallSliding)
		{
			xSpeed = 0;
		}

		// Character 2 stands still on the ground while its attack timer runs.
		if (currentCharacter == 2 && attack > 0 && isGrounded)
		{
				xSpeed = 0;
		}

		xSpeed = Mathf.Clamp(xSpeed, -playerSpeed[currentCharacter], playerSpeed[currentCharacter]);

		// modXSpeed is added after the clamp, so it also stays outside the speed limit.
		body.velocity = new Vector2((xSpeed + xKnockback) + modXSpeed, body.velocity.y);

		// Step-up: when a solid wall lies within 0.5 ahead but a ray stepUpHeight higher finds
		// nothing within 0.8, the player jumps up by stepUpHeight and 0.05 forward at half speed.
		if (isGrounded && Mathf.Abs(xSpeed) > Mathf.Epsilon && !reverseGravity)
		{
				var ray = Physics2D.Raycast((Vector2)transform.position, Vector2.right * Mathf.Sign(xSpeed), 0.5f, groundedLayerMask);

				if (ray.collider != null && !ray.collider.isTrigger)
				{
				ray = Physics2D.Raycast(((Vector2)transform.position) + (reverseGravity ? -Vector2.up * stepUpHeight : Vector2.up * stepUpHeight), Vector2.right * Mathf.Sign(xSpeed), 0.8f, groundedLayerMask);
				if (ray.collider == null)
				{
					transform.position += new Vector3(0.05f * Mathf.Sign(xSpeed), reverseGravity ? -stepUpHeight : stepUpHeight, 0);
					body.velocity = new Vector2(playerSpeed[currentCharacter] * 0.5f * Mathf.Sign(xSpeed), body.velocity.y);
				}
				}
		}

		// Step-down: while falling and moving, a ray from 0.3 behind the movement direction,
		// stepUpHeight long, snaps the player onto ground it finds, so small ledges are walked
		// down rather than dropped.
		if (Mathf.Abs(xSpeed) > Mathf.Epsilon && body.velocity.y < 0f && !reverseGravity)
		{
			var ray = Physics2D.Raycast(transform.position + Vector3.right * (0.3f * -Mathf.Sign(xSpeed)), reverseGravity ? Vector2.up : -Vector2.up, stepUpHeight, groundedLayerMask);

			if (ray.collider != null && !ray.collider.isTrigger)
			{
				transform.position = new Vector3(transform.position.x, ray.point.y, 0);
			}
		}

		bool willFlipDirection = true;
		if (canClimb.Count > 0 && !aimLock && !disableLadders)
		{
			lookingUp = false;

			// Higher than every overlapping ladder's origin, pressing up aims rather than climbs.
			// Below any of them, up starts climbing, and down in the air always does.
			if (yInput > 0 || (yInput < 0 && !isGrounded))
			{
					bool higherThanLadders = true;

					foreach (GameObject col in canClimb)
					{
						if(transform.position.y < col.transform.position.y)
						{
							higherThanLadders = false;
							break;
						}
					}

				willFlipDirection = higherThanLadders;

				if (yInput < 0 || (yInput > 0 && !higherThanLadders))
				{
					state = State.Climbing;
					doubleJump = false;
					if (canClimb.Count > 0)
					{
					// The most recently added ladder becomes the parent, so the player moves with
					// it.
					transform.parent = canClimb[canClimb.Count - 1].transform;  
					}
				}
			}
		}

		// Only character 0 looks up, and not while below a ladder being climbed.
		if (willFlipDirection && currentCharacter == 0)
		{
			if (relativeYInput > 0)
			{
				lookingUp = true;
			}
			else
			{
				lookingUp = false;
			}
		}
		else
		{
			lookingUp = false;
		}

		if (ladderUnderFeet != null && yInput < 0 && isGrounded)
		{
			state = State.Climbing;
			transform.parent = ladderUnderFeet.transform;
			// Climbing down from the top snaps the player 0.25 below the ladder's origin.
			transform.position = ladderUnderFeet.transform.position - new Vector3(0, 0.25f, 0);
		}

		if (isGrounded && relativeYInput < 0 && !aimLock && ladderUnderFeet == null)
		{
			ducking = true;
			// Ducking halves the cached height and offset; a 1.0 high box at offset 0.5 becomes
			// 0.5 at 0.25.
			hitBox.size = new Vector2(hitBox.size.x, hitBoxSize.y / 2f);
			hitBox.offset = new Vector2(hitBox.offset.x, hitBoxCenter.y / 2f);
		}
		else
		{
			ducking = false;
			hitBox.size = hitBoxSize;
			hitBox.offset = hitBoxCenter;
		}

		if (!wallSliding)
		{
			if (xInput > 0)
			{
				facingDirection = 1;
			}
			else if (xInput < 0)
			{
				facingDirection = -1;
			}
		}

		if (!wallSliding)
		{
			// Facing left uses a Y rotation of 180. Reversed gravity adds a Z rotation of 180,
			// which mirrors x again, so the Y value is inverted; facing right under reversed
			// gravity gives (0, 180, 180).
			transform.rotation = Quaternion.Euler(0, facingDirection == 1 ? (!reverseGravity ? 0 : 180) : (!reverseGravity ? 180 : 0), (!reverseGravity ? 0 : 180));
		}
		else
		{
			// While wall sliding the Y flip is swapped, so the sprite faces away from the wall.
			transform.rotation = Quaternion.Euler(0, facingDirection == 1 ? (!reverseGravity ? 180 : 0) : (!reverseGravity ? 0 : 180), (!reverseGravity ? 0 : 180));
		}

		if (lookingUp)
		{
			if (xInput == 0)
			{
				zapperAngle = Quaternion.Euler(0, 0, 90);
			}
			else
				zapperAngle = Quaternion.Euler(0, 0, 45);
		}
		else
		{
			// Aiming straight down is only possible in the air without aim lock; otherwise down
			// gives -45 degrees.
			if (relativeYInput < 0 && (!isGrounded || aimLock))
			{
				if (xInput == 0 && !aimLock)
				{
					zapperAngle = Quaternion.Euler(0, 0, -90);
				}
				else
				{
					zapperAngle = Quaternion.Euler(0, 0, -45);
				}
			}
			else
			{
				zapperAngle = Quaternion.Euler(0, 0, 0);
			}
		}

		// The gun turns toward the target at zapperRotationSpeed degrees per second rather than
		// snapping.
		zapper.transform.localRotation = Quaternion.RotateTowards(zapper.transform.localRotation, zapperAngle, zapperRotationSpeed * Time.deltaTime);

		// Worked out after aiming and firing, so aim lock takes effect on the next frame; it needs
		// a trigger held while grounded, wall sliding or in FallingBoss.
		aimLock = (ReadControls.leftTrigger || ReadControls.rightTrigger) && (isGrounded || wallSliding || state == State.FallingBoss);

		if (ReadControls.xPress || (GameControl.options.autofire && ReadControls.x && !justFired))
		{
			if (!disableShooting)
			{
				FireBullet();
				StartCoroutine(WaitBetweenShots());
				justFired = true;

				if (currentCharacter != 0)
				{
						// Characters other than 0 start a 0.2 s attack, which drives their attack
						// animations.
						attack = 0.2f;
				}
			}
		}

		if (!avgn1 && currentCharacter == 0 && ReadControls.bPress && GameControl.upgrade_PowerGlove && !punching)
		{
			Punch();
		}

		if (punching && isGrounded && currentCharacter == 0)
		{
			// A ground punch forces horizontal speed to punchForce in the facing direction for the
			// whole punch.
			body.velocity = new Vector2(punchForce * facingDirection, body.velocity.y);
		}

		// Propad
		if (GameControl.options.autofire && !avgn1 && currentCharacter == 0 && ReadControls.bPress && GameControl.upgrade_ProPad)
		{
			// With autofire on, B starts the charge, since X is busy firing. The coroutine is
			// started by name so StopCoroutine("ChargeShot") in TakeDamage can stop it.
			StartCoroutine("ChargeShot");
		}
	}

	public void ReverseGravity(bool reverse)
	{
		reverseGravity = reverse;

		Vector3 pos = transform.position;
		// Moves the player by the hit box height in the direction of the new gravity and zeroes
		// vertical speed.
		pos.y += reverseGravity ? hitBox.size.y : -hitBox.size.y;
		transform.position = pos;

        body.velocity = new Vector2(body.velocity.x, 0);
    }

    public void FlipGravity()
    {
        ReverseGravity(!reverseGravity);
    }

    void Shmup()
	{
		facingDirection = 1;
		zapperAngle = Quaternion.Euler(0, 0, 0);
		zapper.transform.localRotation = zapperAngle;
		transform.rotation = Quaternion.identity;

		body.gravityScale = 0f;
		jumpIsHeld = false;

		xSpeed = body.velocity.x;

		// Shmup uses four times the normal acceleration and deceleration on both axes.
		if (xInput != 0)
		{
			xSpeed += xInput * acceleration * 4 * Time.deltaTime;
		}
		else
		{
			xSpeed = Mathf.MoveTowards(xSpeed, 0, deceleration * 4 * Time.deltaTime);
		}

		ySpeed = body.velocity.y;

		if (yInput != 0)
		{
			ySpeed += yInput * acceleration * 4 * Time.deltaTime;
		}
		else
		{
			ySpeed = Mathf.MoveTowards(ySpeed, 0, deceleration * 4 * Time.deltaTime);
		}

		var shipSpeed = playerSpeed[currentCharacter];

		if (currentSkin == Skin.justinBailey)
		{
			// The justinBailey skin uses a fixed ship speed of 9; vertical speed is capped at 75%
			// of ship speed, so 8 gives ±6.
			shipSpeed = 9;
		}

		xSpeed = Mathf.Clamp(xSpeed, -shipSpeed, shipSpeed);
		ySpeed = Mathf.Clamp(ySpeed, -shipSpeed * 0.75f, shipSpeed * 0.75f);

		// Knockback is scaled by 60 * deltaTime, which equals its raw value at 60 frames per
		// second.
		body.velocity = new Vector2(xSpeed + (xKnockback * 60) * Time.deltaTime, ySpeed);

		// The ship hit box is 0.125 taller and shifted 0.25 lower than the cached original.
		hitBox.size = hitBoxSize + new Vector2(0, 0.125f);
		hitBox.offset = hitBoxCenter - Vector2.up * 0.25f;

		if (ReadControls.xPress || (GameControl.options.autofire && ReadControls.x && !justFired))
		{
			if (!disableShooting)
			{
				transform.rotation = Quaternion.Euler(0, 0, 0);
				FireBullet();
				StartCoroutine(WaitBetweenShots());
				justFired = true;
			}
		}

		// In Shmup the punch has no character check, so any character can punch when the glove
		// rules allow it.
		if (!avgn1 && ReadControls.bPress && GameControl.upgrade_PowerGlove && !punching)
		{
			Punch();
		}

		// Propad
		if (GameControl.options.autofire && !avgn1 && currentCharacter == 0 && ReadControls.bPress && GameControl.upgrade_ProPad)
		{
			StartCoroutine("ChargeShot");
		}

		// The player auto-scrolls right at shmupSpeed until blocked or until the camera is within
		// half a view width of the tilemap's right end.
		if (!PushingWall() && CameraScript.mainCamera.transform.position.x < CameraScript.mainCamera.tilemap.transform.position.x + CameraScript.mainCamera.tilemap.width - CameraScript.mainCamera.bounds.width / 2)
		{
				transform.Translate(Vector3.right * shmupSpeed * Time.deltaTime);
		}

		//Clamp position withing screen
		Vector3 clampedPosition = transform.position;
		// The ship is kept inside the camera view, with 1.5 units of room below the top edge.
		clampedPosition.x = Mathf.Clamp(transform.position.x, CameraScript.mainCamera.bounds.xMin, CameraScript.mainCamera.bounds.xMax);
		clampedPosition.y = Mathf.Clamp(transform.position.y, CameraScript.mainCamera.bounds.yMin, CameraScript.mainCamera.bounds.yMax - 1.5f);

		transform.position = clampedPosition;
	}
	
	public void StartShmup()
	{
		// Interpolation is off in Shmup, where the transform is moved directly, and back on in
		// EndShmup.
		body.interpolation = RigidbodyInterpolation2D.None;
		state = State.Shmup;
	}

	public void EndShmup()
	{
		body.interpolation = RigidbodyInterpolation2D.Interpolate;
		state = State.Normal;
	}

	void LadderClimbing()
	{
		body.gravityScale = 0;
		jumpIsHeld = false;

		// Parented to an object on the Ladders layer, the player is centred on it horizontally.
		if (transform.parent != null && transform.parent.gameObject.layer == LayerMask.NameToLayer("Ladders"))
		{
			transform.localPosition = new Vector2(0, transform.localPosition.y);
		}

		if (yInput > 0)
		{
			body.velocity = new Vector2(0, climbingSpeed);
		}
		else if (yInput < 0)
		{
			body.velocity = new Vector2(0, -climbingSpeed);
			// Climbing down onto ground returns to Normal and drops the ladder parent.
			if (IsGrounded())
			{
				state = State.Normal;

				if (transform.parent != null && transform.parent.gameObject.layer == LayerMask.NameToLayer("Ladders"))
				{
					transform.parent = null;
				}
			}
		}
		else
		{
			body.velocity = Vector2.zero;
		}

		// A jump press, or no ladder left to hold, drops the player off the ladder.
		if ((ReadControls.aPress && !GameControl.justResumed) || canClimb.Count == 0)
		{
			StartCoroutine(JumpedFromLadder());
		}

		if (xInput > 0)
		{
			facingDirection = 1;
		}
		else if (xInput < 0)
		{
			facingDirection = -1;
		}

		// While the Climbing clip plays, the left-facing Y flip is skipped, so the climbing pose
		// is not mirrored.
		transform.rotation = Quaternion.Euler(0, facingDirection == -1 && !anim.IsPlaying("Climbing") ? (!reverseGravity ? 180 : 0) : (!reverseGravity ? 0 : 180), (!reverseGravity ? 0 : 180));

		zapperAngle = Quaternion.Euler(0, 0, 0);
		zapper.transform.localRotation = zapperAngle; 

		if (ReadControls.xPress || (GameControl.options.autofire && ReadControls.x && !justFired))
		{
			if (!disableShooting)
			{
				// Firing briefly turns the player to face the input direction so the shot leaves
				// sideways.
				transform.rotation = Quaternion.Euler(0, facingDirection == -1 ? 180 : 0, (!reverseGravity ? 0 : 180));
				FireBullet();
				StartCoroutine(WaitBetweenShots());
				justFired = true;
			}
		}

		// Propad
		if (GameControl.options.autofire && !avgn1 && currentCharacter == 0 && ReadControls.bPress && GameControl.upgrade_ProPad)
		{
			StartCoroutine("ChargeShot");
		}


		if (state == State.Climbing)
		{
			// Climbing ends when no ladder is overlapped or the parent is no longer on the Ladders
			// layer.
			if (canClimb.Count == 0)
			{
				state = State.Normal;
			}
			else if (transform.parent != null && transform.parent.gameObject.layer != LayerMask.NameToLayer("Ladders"))
			{
				state = State.Normal;
			}
		}
	}

	IEnumerator JumpedFromLadder()
	{
		if (vvvvvvMode)
			FlipGravity();

		// A small upward speed of 2 and 0.25 s with ladders disabled keep PlatformMovement from
		// grabbing the ladder again at once.
		body.velocity = new Vector2(body.velocity.x, 2);
		state = State.Normal;
		disableLadders = true;
		yield return new WaitForSeconds(0.25f);
		disableLadders = false;
	}

	void SetAnimations()
	{
        // Upgrade accessories appear only on character 0 with the nerd skin; the glove also shows
        // in avgn1.
        powerGlove.gameObject.SetActive((GameControl.upgrade_PowerGlove || avgn1) && currentCharacter == 0 && currentSkin == Skin.nerd);
		proPad.gameObject.SetActive(GameControl.upgrade_ProPad && !avgn1 && currentCharacter == 0 && currentSkin == Skin.nerd);
		cape.gameObject.SetActive(GameControl.upgrade_Cape && !avgn1 && currentCharacter == 0 && currentSkin == Skin.nerd);
		laserScope.gameObject.SetActive(GameControl.upgrade_LaserScope && !avgn1 && currentCharacter == 0 && currentSkin == Skin.nerd);

		if ((GameControl.upgrade_SuperScope && !avgn1) || (avgn1 && avgn1Superscope))
		{
			gunSprite.SetSprite(("avgn-superscope"));
		}
		else
		{
			// The gun sprite follows the difficulty up to 5; skins then replace it with their own
			// gun.
			gunSprite.SetSprite(("avgn-gun" + Mathf.Min(GameControl.difficulty, 5)));
		}

		if (currentSkin == Skin.justinBailey)
		{
			gunSprite.SetSprite("bailey-gun");
		}
		else if (currentSkin == Skin.rexViper)
		{
			gunSprite.SetSprite("rex-gun");
		}
		else if (currentSkin == Skin.boardJames)
		{
			gunSprite.SetSprite("bjames-gun");
		}

		if (GameControl.difficulty == 6 && currentSkin == Skin.nerd)
		{
			// At difficulty 6 the nerd's gun cycles through sprites 2 to 5 ten times a second; at
			// 0.73 s, round(7.3) = 7, Repeat gives 3, and it shows gun5.
			gunSprite.SetSprite("avgn-gun" + ((int)Mathf.Repeat(Mathf.RoundToInt(Time.timeSinceLevelLoad * 10), 4) + 2));
		}

		if (idleTime < idleWaitTime)
		{
			laserScope.SetSprite(lookingUp && !wallSliding && !gliding && !(underwater && !IsGrounded()) ? "laserscope/1" : "laserscope/0");
		}

		if (!gliding)
		{
			cape.GetComponent<tk2dSpriteAnimator>().Stop();
		}

		cape.SortingOrder = 45;
		capeRenderer.sortingLayerName = "Foreground";

		// overrideAnimations lets other code hold its own animation; only accessories, snapping
		// and lip flap are handled below.
		if (!overrideAnimations)
		{
			if (punching)
			{
				cape.SetSprite("cape/4");
				laserScope.SetSprite("laserscope/0");

				if (!anim.IsPlaying("Punching") && !anim.IsPlaying("Punching-Jumping"))
				{
						anim.Play(IsGrounded() ? "Punching" : "Punching-Jumping");
						if (currentCharacter == 2)
						{
								CloneAnimations(false);
						}
				}

				// Switching between ground and air punch keeps the current frame so the punch does
				// not restart.
				if (!IsGrounded() && anim.IsPlaying("Punching"))
				{
					var frame = anim.CurrentFrame;
					anim.Play("Punching-Jumping");
					anim.PlayFromFrame(frame);
                    if (currentCharacter == 2)
                    {
                            CloneAnimations(true);
                    }
				}
				else if (IsGrounded() && anim.IsPlaying("Punching-Jumping"))
				{
					var frame = anim.CurrentFrame;
					anim.Play("Punching");
					anim.PlayFromFrame(frame);
                    if (currentCharacter == 2)
                    {
                            CloneAnimations(true);
                    }
				}
			}
			else if (state == State.Shmup)
			{
			// Shmup, Cart and snowboarding all use the Surfing clip.
			anim.Play("Surfing");
			CloneAnimations();
			}
			else if (state == State.Cart)
			{
				anim.Play("Surfing");
				CloneAnimations();
			}
			else if (snowboarding)
			{
				anim.Play("Surfing");
				CloneAnimations();
			}
			else if (IsGrounded() && state != State.Climbing)
			{
				if (ducking && state != State.CutScene)
				{
					anim.Play("Crouching");
						CloneAnimations();
						cape.SetSprite("cape/2");
				}
				//Idle
				else if ((body.velocity.x == 0 && (currentCharacter == 0 || attack <= 0)) || (slippery && xInput == 0 && Mathf.Abs(body.velocity.x) < 5))
				{
							// Idle counts when standing still (for characters other than 0, only
							// while not attacking), or on slippery ground with no input below
							// speed 5.
							if(state != State.CutScene)
							{
								idleTime += Time.deltaTime;
								fullIdleTime += Time.deltaTime;
							}
					cape.SetSprite("cape/0");

					if (idleTime < idleWaitTime || GameControl.demoMode)
					{
						anim.Play(lookingUp && currentCharacter == 0 ? "Idle-Up" : "Idle");
						CloneAnimations();
					}
					else
					{
						// After idleWaitTime of standing idle the FlipOff clip plays, then
						// idleTime resets 3 s later, so the idle and flip-off cycle repeats.
						anim.Play("FlipOff");
						CloneAnimations();

						laserScope.SetSprite("laserscope/3");

						if (idleTime > idleWaitTime + 3)
						{
							idleTime = 0;
						}
					}
				}
				//Running
				else if (Mathf.Abs(body.velocity.x) > 0)
				{
					idleTime = 0;
							fullIdleTime = 0;
					cape.SetSprite("cape/1");

					if (!anim.IsPlaying("Running") && !anim.IsPlaying("Running-Up"))
					{
						anim.Play(lookingUp && currentCharacter == 0 ? "Running-Up" : "Running");
					}
					else if (anim.IsPlaying("Running") && lookingUp || anim.IsPlaying("Running-Up") && !lookingUp)
					{
						// Swapping between Running and Running-Up continues one frame on so the
						// run cycle does not stall.
						var frame = anim.CurrentFrame;
						anim.Play(lookingUp && currentCharacter == 0 ? "Running-Up" : "Running");
						anim.PlayFromFrame(frame + 1);
					}

					CloneAnimations();
				}
			}
			//Climbing
			else if (state == State.Climbing)
			{
				cape.SetSprite("cape/4");

				// While the shot delay runs on a ladder, the ladder shooting clip is held at frame
				// 0.
				if (disableShooting)
				{
					anim.PlayFromFrame("Ladder-Shooting", 0);
					laserScope.SetSprite("laserscope/0");
				}
				else if (body.velocity.y != 0)
				{
					anim.Play("Climbing");
					laserScope.SetSprite("laserscope/2");
					cape.SetSprite("cape/3");
					// While climbing, the cape is drawn on the Default layer at order 51 instead
					// of Foreground at 45.
					cape.SortingOrder = 51;
					capeRenderer.sortingLayerName = "Default";
					CloneAnimations();
				}
				else if (body.velocity.y == 0 && (!anim.IsPlaying("Ladder-Shooting") || currentCharacter != 0))
				{
					// A stationary climber holds frame 0 of Climbing, restarted every frame.
					anim.PlayFromFrame("Climbing", 0);
					laserScope.SetSprite("laserscope/2");
					cape.SetSprite("cape/3");
					cape.SortingOrder = 51;
					capeRenderer.sortingLayerName = "Default";
					CloneAnimations(true);
				}
			}
			//Air animations
			else
			{
				if (!wallSliding && !gliding)
				{
					cape.SetSprite(underwater ? "cape/4" : "cape/1");

					//Jumping
					if (jumpIsHeld && relativeYVelocity > 2f)
					{
						// Rising with jump held plays Jumping, unless character 2 is mid-attack.
						// Underwater the Swimming clip restarts only once it reaches frame 4, so
						// each stroke finishes.
						if (!underwater)
						{
							if ((currentCharacter != 2 || attack <= 0) && !anim.IsPlaying("Jumping") && !anim.IsPlaying("Jumping-Up"))
							{
								anim.Play(lookingUp && currentCharacter == 0 ? "Jumping-Up" : "Jumping");
								CloneAnimations();
							}
						}
						else
						{
							if (!anim.IsPlaying("Swimming") || anim.CurrentFrame >= 4)
							{
								anim.Play("Swimming");
								anim.PlayFromFrame(0);
							}
						}
					}
					//Falling
					else if (Mathf.Abs(relativeYVelocity) > 2f && !IsGrounded() && ( currentCharacter != 2 || attack <= 0))
					{
							// Falling faster than 2 in either direction plays Falling; underwater
							// it switches to Swimming-Down once a swim stroke reaches frame 4.
							if (!underwater)
							{
									anim.Play(lookingUp && currentCharacter == 0 ? "Falling-Up" : "Falling");
									CloneAnimations();
							}
							else//falling underwater
							{
									if (!anim.IsPlaying("Swimming") || anim.CurrentFrame >= 4)
											anim.Play("Swimming-Down");
							}
					}
				}
				else if (gliding)
				{
					anim.Play("Swimming-Down");
					cape.GetComponent<tk2dSpriteAnimator>().Play("Cape");
				}
				else
				{
					anim.Play("WallSlide");
					cape.SetSprite("cape/4");
				}

				//Allow switching between jump up and jump forward, works since they have the same amnount of frames
				if (anim.IsPlaying("Jumping") && lookingUp || anim.IsPlaying("Jumping-Up") && !lookingUp)
				{
					var frame = anim.CurrentFrame;
					anim.Play(!lookingUp ? "Jumping" : "Jumping-Up");
					anim.PlayFromFrame(frame + 1);
				}
			}

			// On landing, leftover fall or jump clips are replaced by Idle so the air pose does
			// not carry over.
			if (IsGrounded())
			{
				if (anim.IsPlaying("Falling") || anim.IsPlaying("Falling-Up"))
				{
					anim.Play(lookingUp && currentCharacter == 0 ? "Idle-Up" : "Idle");
					cape.SetSprite("cape/0");
					CloneAnimations();
				}
			}

			if (IsGrounded())
			{
				if (anim.IsPlaying("Jumping") || anim.IsPlaying("Jumping-Up"))
				{
					anim.Play(lookingUp && currentCharacter == 0 ? "Idle-Up" : "Idle");
					cape.SetSprite("cape/0");
					CloneAnimations();
				}
			}
		}

		if (currentSkin == Skin.nerd)
		{
			// The glove copies the body's current sprite name, so each body frame needs a glove
			// sprite of the same name.
			powerGlove.SetSprite(sprite.CurrentSprite.name);
		}

		gunSprite.gameObject.SetActive(anim.CurrentClip.name != "Climbing");

		if (state != State.Cart)
		{
			// The sprite child sits 0.02 below the body, then snaps to the pixel grid. With
			// pixelSize 0.0625, y 1.30 becomes round(20.8) = 21 steps, 1.3125.
			sprite.transform.localPosition = new Vector2(0, -0.02f);

			if (IsGrounded() && Mathf.Abs(body.velocity.y) <= pixelSnapThreshold.y && (transform.parent == null))
			{
				float y = Mathf.Round(transform.position.y / GameControl.pixelSize) * GameControl.pixelSize;
				sprite.transform.position = new Vector2(sprite.transform.position.x, y);
			}

			// Pixel snap the x axis when running slowly
			if (Mathf.Abs(body.velocity.x) <= pixelSnapThreshold.x || PushingWall() || wallSliding)
			{
				// x snapping is skipped while parented, in Shmup, or when overrideXPixelSnap is
				// set this frame.
				if (transform.parent == null && state != State.Shmup && !overrideXPixelSnap)
				{
					float x = Mathf.Round(transform.position.x / GameControl.pixelSize) * GameControl.pixelSize;
					sprite.transform.position = new Vector2(x, sprite.transform.position.y);
				}
			}
		}

		// The mouth animation shows only while dialogue is being written and the first queued line
		// belongs to "NERD".
		if((DialogueScript.instance.isWriting && DialogueScript.instance.dialogueQueue[0].character == "NERD"))
		{
			lipFlapAnimator.gameObject.SetActive(true);	
		}
		else
		{
			lipFlapAnimator.gameObject.SetActive(false);	
		}

		lipFlapAnimator.Play(lookingUp && !wallSliding && !gliding && !(underwater && !IsGrounded()) && !anim.IsPlaying("FlipOff") ? "MouthTalk-Up" : "MouthTalk");

		if (ReadControls.anyButtonPress)
		{
			idleTime = 0;
		}
	}

	void CloneAnimations(bool setFrame = false)
	{
		// "-Up" is stripped because the other characters have no look-up clips, so "Running-Up"
		// becomes "Running-GGuy" for character 1.
		var animationName = anim.CurrentClip.name;
		animationName = animationName.Replace("-Up", "");

		if (currentCharacter == 1)
		{
			gGuySprite.Play(animationName + "-GGuy");
		}
		else if (currentCharacter == 2)
		{
			mikeSprite.Play(animationName + "-Mike");
		}
		else if (currentCharacter == 3)
		{
			bManSprite.Play(animationName + "-BSMan");
		}

		if (setFrame)
		{
			// With setFrame, all three companion animators jump to the body animator's current
			// frame to stay in sync.
			var frame = anim.CurrentFrame;

			gGuySprite.PlayFromFrame(frame);
			mikeSprite.PlayFromFrame(frame);
			bManSprite.PlayFromFrame(frame);
		}

        // Character 3's double jump replaces whatever clip was just copied, except on ladders.
        if (currentCharacter == 3 && doubleJump && state != State.Climbing)
        {
            bManSprite.Play("DoubleJump-BSMan");
        }

        if(currentCharacter != 0 && currentCharacter != 2 && attack > 0) {
            bManSprite.Play(isGrounded ? "Attack-BSMan" : "JumpAttack-BSMan");
        }
	}

	public bool IsGrounded()
	{
		// FallingBoss is never grounded, so jumps and ground logic stay off there.
		if(state == State.FallingBoss)
			return false;
		bool grounded = false;
		// Every call first clears ladderUnderFeet, isOnMovingPlatform and slippery and may
		// reparent, so each call has side effects.
		ladderUnderFeet = null;
		isOnMovingPlatform = false;

		var width = hitBox.size.x;

		slippery = false;

		var offset = transform.position.x + width / 2;

		// Rays start at the hit box's right edge and step left by width / numGroundRays; width 0.5
		// at x = 10 gives origins 10.25, 10.0 and 9.75, each 0.1 above the pivot.
		for (float i = 0; i <= numGroundRays; i++)
		{
			Vector2 rayOrigin = new Vector2(offset - width / numGroundRays * i, transform.position.y + 0.1f);
				Debug.DrawRay(rayOrigin, -Vector2.up, Color.red);

			// Each ray is 0.1625 long from 0.1 above the pivot, so it reaches 0.0625 below the
			// feet.
			int count = Physics2D.RaycastNonAlloc(rayOrigin, -Vector2.up, hits, 0.1625f, groundedLayerMask);
					for (int j = 0; j < count; j++)
					{
						var ray = hits[j];
				if (ray.collider != null)
				{
					if (!ray.collider.isTrigger && ray.transform.gameObject.layer != LayerMask.NameToLayer("IgnorePlayer"))
					{
										grounded = true;

										// Standing on solid ground other than the current
										// moving-platform parent detaches from that platform.
										if(transform.parent != null && transform.parent.gameObject.CompareTag("Moving Platform") && ray.collider.gameObject != transform.parent.gameObject)
										{
												transform.parent = null;
												body.isKinematic = false;
										}

										if (ray.collider.tag == "Slippy")
										{
												slippery = true;
										}
					}
				}

				// With numGroundRays 2, only i = 2, the leftmost ray, can detect a ladder under
				// the feet.
				if (i > 1 && i < 4 && ray.collider != null && ray.collider.gameObject.layer == LayerMask.NameToLayer("Ladders"))
				{
					ladderUnderFeet = ray.collider.gameObject;
				}
				}

				// A longer 0.5 ray toward gravity, ignoring only the Player layer, catches moving
				// platforms: the player is parented to them with interpolation off.
				count = Physics2D.RaycastNonAlloc(rayOrigin, !reverseGravity ? -Vector2.up : Vector2.up, hits, 0.5f, ~(1 << LayerMask.NameToLayer("Player")));
				for (int j = 0; j < count; j++)
				{

				var ray = hits[j];
					if (ray.collider.gameObject.CompareTag("Moving Platform") && state != State.Shmup)
					{
							grounded = true;
							transform.parent = ray.collider.gameObject.transform;
							body.interpolation = RigidbodyInterpolation2D.None;

							// isOnMovingPlatform is set only after the 0.5 s jumpTime has run out.
							if (jumpTime <= 0)
							{
									isOnMovingPlatform = true;
							}
							if (ray.collider.tag == "Slippy")
							{
									slippery = true;
							}
					}
				}
		}

		if (grounded)
		{
			// Refreshes the 0.1 s coyote window that Update counts down.
			lastGrounded = 0.1f;
		}

		return grounded;
	}

	public bool PushingWall()
	{
		bool pushingWall = false;
		// Casts 0.5 in the facing direction against the Default and Obstacle layers; any
		// non-trigger hit counts as a wall.
		var wallCheck = Physics2D.RaycastAll(new Vector2(transform.position.x, transform.position.y), Vector2.right * facingDirection, 0.5f, (1 << LayerMask.NameToLayer("Default") | 1 << LayerMask.NameToLayer("Obstacle")));
        for (int i = 0; i < wallCheck.Length; i++)
		{
				var ray = wallCheck[i];
				if (ray.collider != null && !ray.collider.isTrigger)
				{
					pushingWall = true;
					break;
				}
		}

		return pushingWall;
	}
    void FireBullet(bool charged = false)
    {
        if (!disableShooting)
        {
			// When riding the shark, every shot also sends Fire to it.
			if (ridingShark != null)
			{
					ridingShark.SendMessage("Fire");
			}

            GameObject fuckingBullet = null;

            switch (currentCharacter)
            {
                case 0:
                    // Character 0's bullet leaves the spawn point along its right axis at
                    // bulletSpeed.
                    fuckingBullet = Instantiate(bullet, spawnPoint.position, spawnPoint.rotation);
                    fuckingBullet.GetComponent<Rigidbody2D>().velocity = fuckingBullet.transform.right * bulletSpeed;
                    fuckingBullet.GetComponent<BulletScript>().charged = charged;
					if (snowboarding)
					{
						// Snowboarding parents bullets to the camera so they move with the view.
						fuckingBullet.transform.parent = Camera.main.transform;
					}

                    if ((!avgn1 && GameControl.upgrade_SuperScope) || ((avgn1 && avgn1Superscope) || currentSkin == Skin.justinBailey))
                    {
                        fuckingBullet.GetComponentInChildren<ParticleSystem>().startSize = 0.3f;
                    }

                    if (charged)
                    {
                        fuckingBullet.GetComponentInChildren<ParticleSystem>().startSize = 0.35f;
                        fuckingBullet.GetComponentInChildren<ParticleSystem>().emissionRate *= 6;
                        fuckingBullet.transform.localScale *= 1.5f;
                    }

                    // Upgrade 1 adds a ±15 degree pair; upgrade 2 adds pairs at ±15 and ±7.5
                    // degrees.
                    if (weaponUpgrade == 1)
                    {
							ScatterBullets(charged);
                    }
                    else if (weaponUpgrade == 2)
                    {
                        ScatterBullets(charged, 15);
                        ScatterBullets(charged, 7.5f);
                    }

                    Instantiate(muzzleflash, muzzleflashPosition.position, muzzleflashPosition.transform.rotation);

                    // Without autofire, the ProPad charge starts after each normal shot, so
                    // keeping X held after firing begins charging.
                    if (!avgn1 && !charged && GameControl.upgrade_ProPad && !GameControl.options.autofire && currentSkin != Skin.rexViper)
                    {
                        StartCoroutine("ChargeShot");
                    }
                    break;
                case 1:
                    // Character 1 fires from 0.75 above the pivot at half bullet speed.
                    fuckingBullet = Instantiate(guitarGuyBullet, transform.position + (transform.up * 0.75f), transform.rotation);
                    fuckingBullet.GetComponent<Rigidbody2D>().velocity = fuckingBullet.transform.right * (bulletSpeed / 2);
                    break;
                case 2:
                    // Character 2's attack is the punch or sword.
                    if (!punching)
                    Punch();
                    break;
                case 3:
                    //That poop we throw lul
                    GameObject poop = Instantiate(turdoken, transform.position + (transform.up * 0.75f), transform.rotation);
                    // The throw takes 0.45 of bulletSpeed along the facing axis but a fixed
                    // vertical 10 (or -10); bulletSpeed 20 gives (±9, 10).
                    Vector2 throwDirection = poop.transform.right * (bulletSpeed * 0.45f);
                    throwDirection.y = reverseGravity ? -10 : 10;
                    poop.GetComponent<Rigidbody2D>().velocity = throwDirection;
                    break;
            }
        }
    }

    IEnumerator WaitBetweenShots()
    {
        disableShooting = true;
        var delay = delayBetweenShots;

        // Delay is 1, 2, 3 or 6 times delayBetweenShots by character, plus 0.125 with autofire;
        // 0.1 for character 3 with autofire gives 0.725 s.
        switch (currentCharacter)
		{
			case 0:
					delay = delayBetweenShots;
				break;
			case 1:
					delay = delayBetweenShots * 2f;
				break;
			case 2:
					delay = delayBetweenShots * 3f;
				break;
			case 3:
					delay = delayBetweenShots * 6f;
				break;
		}

		if (GameControl.options.autofire)
		{
				delay += 0.125f;
		}

		yield return new WaitForSeconds(delay);

        // If a charge began during the wait, ChargeShot owns disableShooting and clears it itself.
        if (!chargingShot)
        {
            disableShooting = false;
        }
    }

    void ScatterBullets(bool charged = false, float angle = 15)
    {
        // Two extra bullets at the spawn point's Z angle minus and plus the given angle, marked as
        // extraShot.
        Vector3 directionOne = spawnPoint.transform.eulerAngles;
        directionOne.z -= angle;

        Vector3 directionTwo = spawnPoint.transform.eulerAngles;
        directionTwo.z += angle;

        GameObject fuckingBullet = Instantiate(bullet, spawnPoint.position, Quaternion.Euler(directionOne));
        fuckingBullet.GetComponent<Rigidbody2D>().velocity = fuckingBullet.transform.right * bulletSpeed;
        fuckingBullet.GetComponent<BulletScript>().charged = charged;
        fuckingBullet.GetComponent<BulletScript>().extraShot = true;

        GameObject fuckingBullet2 = Instantiate(bullet, spawnPoint.position, Quaternion.Euler(directionTwo));
        fuckingBullet2.GetComponent<Rigidbody2D>().velocity = fuckingBullet2.transform.right * bulletSpeed;
        fuckingBullet2.GetComponent<BulletScript>().charged = charged;
        fuckingBullet2.GetComponent<BulletScript>().extraShot = true;

        if (!avgn1 && GameControl.upgrade_SuperScope)
        {
            fuckingBullet.GetComponentInChildren<ParticleSystem>().startSize = 0.3f;
            fuckingBullet2.GetComponentInChildren<ParticleSystem>().startSize = 0.3f;
        }

        if (charged)
        {
            fuckingBullet.GetComponentInChildren<ParticleSystem>().startSize = 0.35f;
            fuckingBullet.GetComponentInChildren<ParticleSystem>().emissionRate *= 6;
            fuckingBullet.transform.localScale *= 1.5f;

            fuckingBullet2.GetComponentInChildren<ParticleSystem>().startSize = 0.35f;
            fuckingBullet2.GetComponentInChildren<ParticleSystem>().emissionRate *= 6;
            fuckingBullet2.transform.localScale *= 1.5f;
        }
    }

    IEnumerator ChargeShot()
    {
        // The rexViper skin cannot charge shots.
        if (currentSkin == Skin.rexViper) yield break;
        // The chargingShot guard keeps repeated starts from running two charges at once.
        if (!chargingShot)
        {
            chargingShot = true;
            disableShooting = true;

            var startTime = Time.time;

            // The charge button (X, or B with autofire) must be held for 0.25 s before charging
            // really starts; releasing earlier cancels with no sound.
            while (Time.time < startTime + 0.25f && ((!GameControl.options.autofire && ReadControls.x) || (GameControl.options.autofire && ReadControls.b)))
            {
                    yield return null;
            }

			if ((!GameControl.options.autofire && !ReadControls.x) || (GameControl.options.autofire && !ReadControls.b))
			{
				disableShooting = false;
				chargingShot = false;
				yield break;

			}

            GetComponent<AudioSource>().clip = chargeSound;
            GetComponent<AudioSource>().Play();

            // Until chargeTime after the start, the ProPad flashes between outline and normal
            // materials every 0.03 s; with noFlicker it stays outlined.
            while (Time.time < startTime + chargeTime && ((!GameControl.options.autofire && ReadControls.x) || GameControl.options.autofire && ReadControls.b))
            {
                    proPad.GetComponent<Renderer>().material = invert;
                    yield return new WaitForSeconds(0.03f);

                    if (!GameControl.options.noFlicker)
                    {
                            proPad.GetComponent<Renderer>().material = normal;
                    }

                    yield return new WaitForSeconds(0.03f);
            }

            // Extra normal pass to prevent hang from
            // flickering reduction option being turned on too late
            if (GameControl.options.noFlicker)
            {
                    proPad.GetComponent<Renderer>().material = normal;
            }

            // Releasing before chargeTime stops the sound and gives no charged shot.
            if ((!GameControl.options.autofire && !ReadControls.x) || (GameControl.options.autofire && !ReadControls.b))
            {
                    GetComponent<AudioSource>().Stop();
                    disableShooting = false;
                    chargingShot = false;
                    yield break;
            }

            // Fully charged: the whole player flickers its outline each 0.06 s until the button is
            // released.
            while (((!GameControl.options.autofire && ReadControls.x) || GameControl.options.autofire && ReadControls.b))
            {
                    StartCoroutine(FlickerOutline(1));
                    yield return new WaitForSeconds(0.06f);
            }

			GetComponent<AudioSource>().Stop();

			// Shooting is re-enabled before FireBullet because FireBullet fires nothing while
			// disableShooting is set.
			disableShooting = false;
			chargingShot = false;

			FireBullet(true);
		}
    }

    void Punch()
    {
        if (!punching)
        StartCoroutine(PunchAttack());
    }

    IEnumerator PunchAttack()
    {
        punching = true;
        // Character 2 resets to the Idle clip so SetAnimations starts a fresh punch animation.
        if (currentCharacter == 2)
        {
            anim.Play("Idle");
            CloneAnimations();
        }
        GetComponent<AudioSource>().PlayOneShot(currentCharacter != 2 ? punchSound : swordSound);
        // The punch lasts delayBetweenPunches, and 0.75 of that for character 2.
        yield return new WaitForSeconds(currentCharacter != 2 ? delayBetweenPunches : delayBetweenPunches * 0.75f);
        punching = false;
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        TriggerEntered(collider.gameObject);
    }

    /// <summary>
    /// Stay calls the same handler, so overlaps are re-checked every physics step; damage repeats
    /// only when isInvincible is off.
    /// </summary>
    void OnTriggerStay2D(Collider2D collider)
    {
        TriggerEntered(collider.gameObject);
    }

    void TriggerEntered(GameObject collisionObject)
    {
        if (state != State.CutScene && !Plunger.onPlunger)
        {
            if (state == State.Cart)
            {
                var rail = collisionObject.GetComponent<AnimationRail>();

                if (rail != null)
                {
                    //Does not allow bumping into rails from certain angles
                    if (transform.position.x < collisionObject.transform.position.x)
                    {
                        // A rail touched from its left side is ignored, and returning here also
                        // skips the hazard checks for that object.
                        return;
                    }
                    // A rail already playing is not replaced.
                    if (!railPlayed) controlingRail = rail;
                }
            }

            if (collisionObject.layer == LayerMask.NameToLayer("Enemy") || collisionObject.layer == LayerMask.NameToLayer("Hazards"))
            {
                if (!isInvincible)
                {
                    // Damage from Enemy and Hazards layers is skipped while the damage flash keeps
                    // isInvincible set.
                    collisionObject.SendMessage("HitPlayer", SendMessageOptions.DontRequireReceiver);
                    TakeDamage(collisionObject);
                }
            }

            // Crush check: from one unit above (or below under reversed gravity), a 0.5 ray finds
            // any Crusher-tagged body moving down, which kills a grounded player.
            if (IsGrounded())
            {
                var position = transform.position;
                position.y += !reverseGravity ? 1 : -1;
                var hits = Physics2D.RaycastAll(position, !reverseGravity ? Vector2.up : -Vector2.up, 0.5f);

                for (int i = 0; i < hits.Length; i++)
                {
                    var ray = hits[i];

                    if (ray.collider.gameObject.tag == "Crusher" && ray.rigidbody.velocity.y < 0)
                    {
                        GameControl.lastDeath = GameControl.Death.crushed;
                        KillPlayer();
                    }
                }
            }

            // Instant Death ignores the flash invincibility and only respects
            // GameControl.invincible.
            if (collisionObject.tag == "Instant Death" && !GameControl.invincible)
            {
                collisionObject.SendMessage("HitPlayer", SendMessageOptions.DontRequireReceiver);
                GameControl.lastDeath = GameControl.Death.deathBlock;
                KillPlayer();
            }

            if (collisionObject.layer == LayerMask.NameToLayer("Items"))
            {
                // Items receive PickedUp as a required message.
                collisionObject.SendMessage("PickedUp");
            }
        }
    }

    public void TakeDamage(GameObject enemy = null)
    {
        if (GameControl.invincible) return;

        // Getting hit cancels any charge: the coroutine and charge sound stop, and shooting is
        // re-enabled unless autofire is on without a charge running.
        if (!GameControl.options.autofire || chargingShot)
        {
                disableShooting = false;
        }

        StopCoroutine("ChargeShot");
        chargingShot = false;
        GetComponent<AudioSource>().Stop();

        // ignoreEnemies and CutScene prevent the damage itself, but the charge is still cancelled
        // above.
        if (ignoreEnemies || state == State.CutScene) return;

        // A hit with more than 1 health, or with the avgn1 superscope, is survived; the scope is
        // lost before any health is.
        if (GameControl.playerHealth > 1 || (avgn1 && avgn1Superscope))
        {
            if (GameControl.lastDeath == GameControl.Death.none)
            {
                GameControl.lastDeath = GameControl.Death.unspecified;
            }

            if (avgn1 && avgn1Superscope)
            {
                avgn1Superscope = false;
                SoundEffectPlayer.instance.Play(loseScopeSound);
            }
            else
                GameControl.playerHealth--;
            GetComponent<AudioSource>().PlayOneShot(hitSound);
            CameraScript.mainCamera.ScreenShake(0.3f, 20, 0.3f);

            // Knockback is skipped while looking up; otherwise the player is pushed away from the
            // enemy's side and given at least knockbackStrength * 4 of lift, so 2 gives 8 up and 2
            // sideways.
            if (!lookingUp)
            {
                if (enemy != null)
                {
                    if (enemy.transform.position.x < transform.position.x)
                    {
                        xKnockback = knockbackStrength;
                    }
                    else
                        xKnockback = -knockbackStrength;
                }

                body.velocity = new Vector2(body.velocity.x, !reverseGravity ? Mathf.Max(knockbackStrength * 4, body.velocity.y) : Mathf.Min(knockbackStrength * -4, body.velocity.y));
            }

            StartCoroutine(FlashDamage());
        }
        else
        {
            GameControl.lastDeath = GameControl.Death.enemy;
            KillPlayer();
        }

        // Any hit that reaches this point, fatal or not, lowers the weapon upgrade by one.
        if (weaponUpgrade > 0)
        {
            weaponUpgrade--;
        }
    }

    IEnumerator FlashDamage()
    {
        isInvincible = true;

        // Each loop takes 0.1 s, so flashDamageTime 10 gives 1 s of invincibility; with noFlicker
        // the sprites stay at half alpha and are restored at the end.
        for (int i = 0; i < flashDamageTime; i++)
        {
            foreach (var sprite in sprites)
            {
                    sprite.color = new Color(1, 1, 1, GameControl.options.noFlicker ? 0.5f : 0);
            }
            yield return new WaitForSeconds(0.05f);
            foreach (var sprite in sprites)
            {
                    sprite.color = new Color(1, 1, 1, GameControl.options.noFlicker ? 0.5f : 1);
            }
            yield return new WaitForSeconds(0.05f);
        }

        if (GameControl.options.noFlicker)
        {
            foreach (var sprite in sprites)
            {
                    sprite.color = new Color(1, 1, 1, 1);
            }
        }

        isInvincible = false;
    }

    public void KillPlayer()
    {
        // isDead makes sure a death is counted once; plungers and cutscenes block death.
        if (!isDead && !Plunger.onPlunger && state != State.CutScene)
        {
            isDead = true;
            GameControl.playerHealth = 0;
            // Lives are lost only above difficulty 2, and deaths count toward the main, avgn1 or
            // tower total by mode.
            if (GameControl.difficulty > 2)
                GameControl.playerLives--;
            if (!avgn1 && !finalTower)
                GameControl.deaths++;
            else if (avgn1)
                GameControl.avgn1totalDeaths++;
            else if (finalTower)
                GameControl.towerTotalDeaths++;
            GameControl.levelDeaths++;

            // The achievement unlocks when the three totals add up to exactly 100.
            if (GameControl.deaths + GameControl.avgn1totalDeaths + GameControl.towerTotalDeaths == 100)
            {
                Achievements.instance.UnlockAchievement("ASS");
            }

            SoundEffectPlayer.instance.Play(deathSound, true);
            CameraScript.mainCamera.ScreenShake(0.3f, 20, 0.6f);

            foreach (GameObject g in deathEffects)
            {
                Instantiate(g, !reverseGravity ? transform.position + deathEffectCenter : transform.position - deathEffectCenter, Quaternion.identity);
            }
            if (Surfboard.currentSurfboard != null)
            {
                Surfboard.currentSurfboard.SendMessage("DestroyIt", SendMessageOptions.DontRequireReceiver);
            }
            // Deactivating the GameObject stops its Update and its coroutines; the stage restart
            // runs on GameControl instead.
            gameObject.SetActive(false);
            DialogueScript.instance.ClearText();
            // The restart is skipped after a stage clear unless no lives remain.
            if (!stageClear || GameControl.playerLives == 0)
                GameControl.instance.StartCoroutine("RestartStage", timeBeforeRespawn);
        }
    }
    IEnumerator FlickerOutline(int frames)
    {
        if (GameControl.options.noFlicker)
        {
            yield break;
        }

        for (int i = 0; i < frames; i++)
        {
            // For each frame count, all sprites and the glove show the outline material for 0.03 s
            // and then the normal materials for 0.03 s; noFlicker skips it entirely.
            var currentTime = Time.time;

            while (Time.time < currentTime + 0.03f)
            {
                foreach (var s in sprites)
                {
                    s.GetComponent<Renderer>().material = invert;
                }
                powerGlove.GetComponent<Renderer>().material = gloveInvert;
                yield return null;
            }

            currentTime = Time.time;

            while (Time.time < currentTime + 0.03f)
            {
                foreach (var s in sprites)
                {
                    s.GetComponent<Renderer>().material = normal;
                }
                powerGlove.GetComponent<Renderer>().material = gloveNormal;
                yield return null;
            }
        }
    }
}
