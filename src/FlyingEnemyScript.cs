using UnityEngine;

/// <summary>
/// Chases the player by accelerating toward them on each axis separately, capped per axis by
/// maxSpeed.
/// </summary>
public class FlyingEnemyScript : EnemyScript {
	/// <summary> Is the sprite flipped x? </summary>
	public bool flipSprite = true;

	/// <summary> Tiebreaker thresholds that need to be passed in order for enemy to move on the axis </summary>
	public Vector2 turnThreshold;
	/// <summary> Maximum speed the enemy can have at any given time, left/right, up/down </summary>
	public Vector2 maxSpeed;
	/// <summary> How quickly the enemy accelerates to its speed cap </summary>
	public Vector2 acceleration;
	/// <summary> Randomize the speed of movement based on the speed (will be between 0.5 and 1.5 of speed) </summary> 
	public bool randomizeSpeed;
	/// <summary> Enemy returns to where it spawned when it leaves the screen </summary> 
	public bool resetOnScreenExit = true;
	/// <summary> Direction of the fish (left right, up down) </summary>
	private Vector2 direction;
	/// <summary> Current speed the fish is going in both axis </summary> 
	private Vector2 speed;
	/// <summary> Actual speed value (can be randomized by 50%) </summary> 
	private Vector2 actualSpeed;
	/// <summary> This fish's Rigidbody, although very shortlived </summary> 
	private Rigidbody2D body;
	/// <summary> Where the object started </summary> 
	private Vector3 startPos;
	
	public Vector2 Velocity {
		set {
			speed = value;
		}
		get {
			return speed;
		}
	}

	public void Start() {
		body = this.GetComponent<Rigidbody2D>();
		startPos = this.transform.position;
		
		//Set some default movement rules
		if (direction.x == 0) {
			// direction always starts at zero, so the enemy drifts left until the player passes
			// turnThreshold.
			direction.x = -1; //Start facing left...
		}
	}

	public virtual void Update() {
		//Enemy becomes active when on screen
		if (CameraScript.mainCamera.activeRect.Contains(this.transform.position)) {
			active = true;
		}
		//Enemy deactivates when off screen
		else if (active) {
			// It only returns home when the spawn point is also off screen, so it never pops back
			// into view. speed is kept, while actualSpeed is cleared.
			if (resetOnScreenExit && health > 0 && !CameraScript.mainCamera.activeRect.Contains(startPos)) {
				active = false;
				this.transform.position = startPos;
				actualSpeed = Vector2.zero;
			}
		}

		//Only calculate what to do when player is on screen
		if (active) {
			if (!disableMovement) {
				// turnThreshold is a dead zone: inside it the previous direction is kept.
				if (PlayerScript.instance.transform.position.x > this.transform.position.x + turnThreshold.x) {
					direction.x = 1;
				}
				else if (PlayerScript.instance.transform.position.x < this.transform.position.x - turnThreshold.x) {
					direction.x = -1;
				}
				// Aims 1.5 units above the player, or 1.5 below under reversed gravity.
				float gravityMarginY = PlayerScript.instance.reverseGravity ? -1.5f : 1.5f;
				if (PlayerScript.instance.transform.position.y + gravityMarginY > this.transform.position.y + turnThreshold.y) {
					direction.y = 1;
				}
				else if (PlayerScript.instance.transform.position.y + gravityMarginY < this.transform.position.y - turnThreshold.y) {
					direction.y = -1;
				}

				speed.x += direction.x * acceleration.x * Time.deltaTime;
				speed.y += direction.y * acceleration.y * Time.deltaTime;

				speed.x = Mathf.Clamp(speed.x, -maxSpeed.x, maxSpeed.x);
				speed.y = Mathf.Clamp(speed.y, -maxSpeed.y, maxSpeed.y);
				// Rolled again every frame: a speed of 4 moves at anywhere from 2 to 6.
				actualSpeed = randomizeSpeed ? new Vector2(Random.Range(speed.x*0.5f, speed.x*1.5f), Random.Range(speed.y*0.5f, speed.y*1.5f)) : speed;
				
				//Sprite facing based on velocity
				if (flipSprite) {
					this.transform.localScale = new Vector3(direction.x, 1, 1);
				}
			}
		}
		
		//Decelerate
		if (body != null && body.velocity != Vector2.zero) {
			// Only slows the Rigidbody, at acceleration.x per second. Chasing itself uses
			// Translate.
			body.velocity = Vector2.MoveTowards(body.velocity, Vector2.zero, acceleration.x*Time.deltaTime);
		}
	}

	void FixedUpdate() {
		//Apply velocity
		if (!EnemyScript.glitching) {
			// Time.deltaTime inside FixedUpdate is the fixed step. While glitching, the enemy does
			// not move.
			this.transform.Translate(actualSpeed * Time.deltaTime);
		}
	}
}
