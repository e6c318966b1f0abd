/*
 * Moves a tk2d camera after the player according to the current CameraMode, keeping it inside the
 * tilemap and any barrier colliders. Each unpaused frame, Update runs one mode routine to set
 * targetPosition and, for most modes, ClampTargetPosition limits it using raycasts. The camera
 * then moves toward the target and is clamped inside the tilemap. bounds and activeRect are then
 * rebuilt around the final position. LateUpdate handles the pause toggle and time scale, and shake
 * requests are stored by ScreenShake and started as a coroutine on the next Update. Start needs
 * PlayerScript.instance to exist already.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraScript : MonoBehaviour {
	public float cameraSpeed;
	/// <summary>
	/// PlatformSnap keeps the camera's y between yDeadZone below and yDeadZone/4 above the player's
	/// offset position.
	/// </summary>
	public float yDeadZone;
	public Vector2 offset;
	public Vector2 lerpSpeed;
	/// <summary>
	/// Lerp rate per second used by PlatformSnap; it is tripled while the player wall slides.
	/// </summary>
	public float platformSnapSpeed;
	/// <summary>
	/// Gaps at or below this size are not lerped, so offsets stop drifting by tiny amounts.
	/// </summary>
	public float minimumLerp;
	public Vector2 autoScrollSpeed;
	public tk2dTileMap tilemap;
	/// <summary>
	/// When set, the final clamp lets the camera go down to one tilemap height below the tilemap's
	/// origin.
	/// </summary>
	public bool doubleHeight;
	[HideInInspector]
	public Rect bounds;
	[HideInInspector]
	public Rect cameraLimits;
	/// <summary>
	/// Limits from HardCameraLimits colliders, or the tilemap edges when no collider is hit,
	/// already inset by half the view size.
	/// </summary>
	Rect hardLimits;
	Vector3 targetPosition;
	/// <summary>
	/// Player position plus the lerped offset; it is also the origin of the soft-barrier raycasts.
	/// </summary>
	Vector3 playerPosition;
	Vector3 targetOffset;
	Vector3 actualOffset;
	/// <summary>
	/// Only the first CameraScript to run Start takes this slot.
	/// </summary>
	public static CameraScript mainCamera;
	public enum CameraMode {PlatformSnap, Floors, HorizontalOnly, ConnectToObject, AutoScroll, Boss, Static};
	public CameraMode currentMode;
	public static AudioSource sounds;
	public Transform lockToObject;
	public GameObject pauseScreen;
	PlayerScript player;
	tk2dCamera this2dCamera;
	public Rect activeRect;
	public bool lockVertical;
	public GameObject upgradedText;
	[HideInInspector]
	public bool screenShaking;
	Vector2 bossPos;
	public bool snowboarding;
	public Vector2 snowboardingOffset;
	public bool ignoreWaterAudio;
	/// <summary>
	/// A pending shake packed as (intensity, speed, time); zero means no shake is waiting.
	/// </summary>
	Vector3 shakeScreen;

	void Start () {
		player = PlayerScript.instance;
		this2dCamera = GetComponent<tk2dCamera>();
		sounds = GetComponentInChildren<AudioSource>();

		if (mainCamera == null) {
			mainCamera = this;
		}

		//initial position
		playerPosition = player.transform.position;
		targetPosition = transform.position;

		targetPosition.x = player.transform.position.x + offset.x * player.facingDirection;
		if (currentMode == CameraMode.Floors) {
			// Floor index from player height; the +1 nudges a player standing at a floor boundary
			// into that floor. E.g. floorHeight 10, y 9 gives floor 1 and camera y 15 above the
			// tilemap, as FloorScrolling places it.
			int currentFloor = (int)((playerPosition.y + 1) / GameControl.floorHeight);
			float bottomOfFloor = GameControl.floorHeight / 2;
			targetPosition.y = tilemap.transform.position.y + bottomOfFloor + (currentFloor * GameControl.floorHeight);
		}
		else if (currentMode != CameraMode.HorizontalOnly && currentMode != CameraMode.Static)
			targetPosition.y = player.transform.position.y + offset.y;

		// Clamping is skipped until more than 0.0625 s have passed since the level loaded, so on a
		// level's first frames the start position stays unclamped.
		if (Time.timeSinceLevelLoad > 0.0625f) {
			ClampTargetPosition();
		}

		targetPosition.z = transform.position.z;
		
		transform.position = targetPosition;
		pauseScreen.SetActive(false);
		//Set the camera bounds based on the width of the screen. Horizontal bounds are clamped inside the tilemap.
		bounds = this2dCamera.NativeScreenExtents;
		bounds.center = transform.position;
	}

	void Update () {
		// Mode movement stops while paused or dead, but shakes, the tilemap clamp and the bounds
		// update below still run.
		if (!GameControl.gamePaused && !player.isDead) {
			//make sure the camera offset point is in the correct direction with respect to the player's gravity
			offset.y = !PlayerScript.instance.reverseGravity ? Mathf.Abs(offset.y) : -Mathf.Abs(offset.y);

			switch (currentMode) {
				case CameraMode.PlatformSnap:
					HorizontalSmooth();
					PlatformSnap();
				break;
				case CameraMode.Floors:
					HorizontalSmooth();
						if (!lockVertical)
							FloorScrolling();
				break;
				case CameraMode.HorizontalOnly:
					HorizontalSmooth();
				break;
				case CameraMode.AutoScroll:
					AutoScroll();
				break;
				case CameraMode.Boss:
					BossCam();
				break;
				case CameraMode.ConnectToObject:
					if (lockToObject != null) {
						// In the Cart state the camera leads the object by 6 units on x.
						targetPosition = new Vector3(player.state == PlayerScript.State.Cart ? lockToObject.position.x + 6 : lockToObject.position.x, lockToObject.position.y, transform.position.z);
					}
				break;
				case CameraMode.Static:
				break;
			}
			//ignore bounds in certain behaviours
			if (currentMode != CameraMode.ConnectToObject && currentMode != CameraMode.AutoScroll) {
				ClampTargetPosition();
			}

			targetPosition.z = transform.position.z;
			//move toward target position
			if (!snowboarding)
				transform.position = Vector3.MoveTowards(transform.position, targetPosition, cameraSpeed * Time.deltaTime);
			else
				transform.position = targetPosition;
		}

		// Only the last request made since the previous Update is started, because ScreenShake
		// overwrites the stored value.
		if (shakeScreen != Vector3.zero) {
			StartCoroutine(CoScreenShake(shakeScreen.x, shakeScreen.y, shakeScreen.z));
			shakeScreen = Vector3.zero;
		}

		//Stop viewport from sliding outside of the tilemap.
		Vector3 clampedPosition = transform.position;
		if (!doubleHeight) {
			// Half the view width is kept inside each tilemap edge, e.g. tilemap x 0, width 40,
			// view width 20 keeps x in [10, 30]. A tilemap no taller than the screen pins the
			// view's bottom to the tilemap's bottom.
			clampedPosition.x = Mathf.Clamp(transform.position.x, tilemap.transform.position.x + bounds.width / 2, tilemap.transform.position.x + tilemap.width - bounds.width / 2);
			if (tilemap.height > this2dCamera.NativeScreenExtents.height)
				clampedPosition.y = Mathf.Clamp(transform.position.y, tilemap.transform.position.y + bounds.height / 2, tilemap.transform.position.y + tilemap.height - bounds.height / 2);
			else
				clampedPosition.y = tilemap.transform.position.y + bounds.height / 2;
		}
		else {
			clampedPosition.x = Mathf.Clamp(transform.position.x, tilemap.transform.position.x + bounds.width / 2, tilemap.transform.position.x + tilemap.width - bounds.width / 2);
			if (tilemap.height > this2dCamera.NativeScreenExtents.height)
				clampedPosition.y = Mathf.Clamp(transform.position.y, tilemap.transform.position.y - tilemap.height + bounds.height / 2, tilemap.transform.position.y + tilemap.height - bounds.height / 2);
			else
				clampedPosition.y = tilemap.transform.position.y + bounds.height / 2;
		}

		transform.position = clampedPosition;
		// Rebuilt after the clamp, so other code and the next frame's raycasts see the final view.
		bounds = this2dCamera.NativeScreenExtents;
		bounds.center = transform.position;

		//Set the active rect, which determines what objects are updated
		activeRect = bounds;
		//Expand active bounds a little so objects don't have any trouble with entering/leaving the camera's visibility
		activeRect.size += new Vector2(2, 2);
		activeRect.center = transform.position;
	}

	void ClampTargetPosition () {
		//Hard camera limits are obstructions the camera can never pass.
		RaycastHit2D topBarrier = Physics2D.Raycast(transform.position, Vector2.up, tilemap.height, 1 << LayerMask.NameToLayer("HardCameraLimits"));
		RaycastHit2D bottomBarrier = Physics2D.Raycast(transform.position, -Vector2.up, tilemap.height, 1 << LayerMask.NameToLayer("HardCameraLimits"));
		RaycastHit2D leftBarrier = Physics2D.Raycast(transform.position, -Vector2.right, tilemap.width, 1 << LayerMask.NameToLayer("HardCameraLimits"));
		RaycastHit2D rightBarrier = Physics2D.Raycast(transform.position, Vector2.right, tilemap.width, 1 << LayerMask.NameToLayer("HardCameraLimits"));
		
		hardLimits.yMax = topBarrier.collider != null ? topBarrier.transform.position.y - bounds.height / 2 : tilemap.transform.position.y + tilemap.height - bounds.height / 2;
		hardLimits.yMin = bottomBarrier.collider != null ? bottomBarrier.transform.position.y + bounds.height / 2 : tilemap.transform.position.y + bounds.height / 2;
		hardLimits.xMin = leftBarrier.collider != null ? leftBarrier.transform.position.x + bounds.width / 2 : tilemap.transform.position.x + bounds.width / 2;
		hardLimits.xMax = rightBarrier.collider != null ? rightBarrier.transform.position.x - bounds.width / 2 : tilemap.transform.position.x + tilemap.width - bounds.width / 2;
		
		if (!player.isDead) {
			//Camera barries are obstructions the camera will always stop at, but may go beyond if the player also goes beyond them.
			RaycastHit2D rightBarrier2 = Physics2D.Raycast(playerPosition, Vector2.right, tilemap.width, 1 << LayerMask.NameToLayer("CameraBarrier"));
			RaycastHit2D leftBarrier2 = Physics2D.Raycast(playerPosition, -Vector2.right, tilemap.width, 1 << LayerMask.NameToLayer("CameraBarrier"));
			
			//Camera limits tell the camera where it should stop (according to the nearest barrier) if the player remains within its boundaries
			cameraLimits.xMax = rightBarrier2.collider != null ? rightBarrier2.transform.position.x - bounds.width / 2 : hardLimits.xMax;
			cameraLimits.xMin = leftBarrier2.collider != null ? leftBarrier2.transform.position.x + bounds.width / 2 : hardLimits.xMin;
		}
		//Assign camera limits to target position
		targetPosition.x = Mathf.Clamp(targetPosition.x, cameraLimits.xMin, cameraLimits.xMax);
		if (currentMode == CameraMode.PlatformSnap)
		{
			if (!player.isDead) {
				RaycastHit2D topBarrier2 = Physics2D.Raycast(playerPosition, Vector2.up, tilemap.height, 1 << LayerMask.NameToLayer("CameraBarrier"));
				RaycastHit2D bottomBarrier2 = Physics2D.Raycast(playerPosition, -Vector2.up, tilemap.height, 1 << LayerMask.NameToLayer("CameraBarrier"));
				// A RaycastHit2D counts as true when it hit a collider. While lockVertical is set,
				// yMin keeps its earlier value, which pins the floor of the view.
				cameraLimits.yMax = topBarrier2 ? topBarrier2.transform.position.y - bounds.height / 2 : hardLimits.yMax;
				if (!lockVertical)
					cameraLimits.yMin = bottomBarrier2 ? bottomBarrier2.transform.position.y + bounds.height / 2 : hardLimits.yMin;
			}
			targetPosition.y = Mathf.Clamp(targetPosition.y, cameraLimits.yMin, cameraLimits.yMax);
		}
	}

	void LateUpdate () {
		if (PlayerScript.instance != null) {
			if (!GameControl.sceneChanging && !GameControl.transitioning) {
				// Start toggles the pause. While unpaused, holding P slows time to 1/8, and the
				// audio listener pauses along with the game.
				if (ReadControls.start && !GameControl.transitioning && !GameControl.ignorePause) {
					GameControl.gamePaused = !GameControl.gamePaused;
					PlayerScript.instance.fullIdleTime = 0;
				}
				if (GameControl.gamePaused) {
					pauseScreen.SetActive(true);
					Time.timeScale = 0;
				}
				else {
					pauseScreen.SetActive(false);
					Time.timeScale = 1;
					if (Input.GetKey(KeyCode.P)) {
						Time.timeScale = 0.125f;
					}
				}
				AudioListener.pause = GameControl.gamePaused;
			}
		}
	}

	/// <summary>
	/// Sets targetPosition.x from the player plus a lerped horizontal offset. The offset is
	/// facingDirection * offset.x normally, zero while climbing (this also zeroes y), and
	/// snowboardingOffset while snowboarding.
	/// </summary>
	void HorizontalSmooth () {
		//Sliding movements will offset the camera.
		if (player.state != PlayerScript.State.Climbing && !snowboarding) {
			targetOffset.x = player.facingDirection * offset.x;
		}
		else if (!snowboarding) {
			targetOffset = Vector3.zero;
		}
		else {
			targetOffset = snowboardingOffset;
		}

		if (Mathf.Abs(targetOffset.x - actualOffset.x) > minimumLerp) {
			// Lerping by lerpSpeed.x * deltaTime closes that fraction of the gap each frame.
			actualOffset.x = Mathf.Lerp(actualOffset.x, targetOffset.x, lerpSpeed.x * Time.deltaTime);
		}

		// actualOffset.y comes from PlatformSnap, so playerPosition carries both offsets.
		playerPosition = player.transform.position + actualOffset;
		targetPosition.x = playerPosition.x;
	}

	void AutoScroll () {
		// The scroll starts from the camera's actual position, so the view advances at
		// autoScrollSpeed units per second.
		targetPosition = transform.position;
		targetPosition.x += autoScrollSpeed.x * Time.deltaTime;
		targetPosition.y += autoScrollSpeed.y * Time.deltaTime;
		bool pushIntoWall = false;
		// When scrolling right with the player at or behind the view's left edge and a solid wall
		// just ahead, the player is crushed.
		if (autoScrollSpeed.x > 0 && PlayerScript.instance.transform.position.x <= bounds.xMin) {
			pushIntoWall = TestForWall(Vector2.right);
		}
		if (pushIntoWall)
			player.KillPlayer();
	}

	void BossCam () {
		Vector3 pos = bossPos;
		pos.z = transform.position.z;
		// Update then also applies cameraSpeed through MoveTowards, so the slower of the two
		// speeds wins.
		targetPosition = Vector3.MoveTowards(transform.position, pos, 7 * Time.deltaTime);
	}

	public void SetBossCam (Vector2 pos) {
		bossPos = pos;
		currentMode = CameraMode.Boss;
	}

	/// <summary>
	/// Casts 0.5 units from the player on the Default and Obstacle layers; any hit that is not a
	/// trigger counts as a wall.
	/// </summary>
	bool TestForWall (Vector2 direction) {
		bool pushIntoWall = false;
		RaycastHit2D[] wallCheck = Physics2D.RaycastAll(new Vector2(player.transform.position.x, player.transform.position.y), direction, 0.5f, 1 << LayerMask.NameToLayer("Default") | 1 << LayerMask.NameToLayer("Obstacle"));
		for (int i = 0; i < wallCheck.Length; i++) {
			if (wallCheck[i].collider != null && !wallCheck[i].collider.isTrigger) {
				pushIntoWall = true;
				break;
			}
		}
		return pushIntoWall;
	}

	void PlatformSnap () {
		//determine offset
		switch ((int)player.zapperAngle.eulerAngles.z) {
		case 45: //diagonal, offset = left + vertical
			targetOffset.x = player.facingDirection * (offset.x / 2);
			targetOffset.y = offset.y;
		break;
		case 90: //vertical, offset = no horizontal offset + twice vertical
			targetOffset.x = 0;
			targetOffset.y = offset.y * 2;
		break;
		case 0:
		default: //horizontal, offset = left
			targetOffset.y = 0;
		break;
		}

		if (Mathf.Abs(targetOffset.y - actualOffset.y) > minimumLerp) {
			actualOffset.y = Mathf.Lerp(actualOffset.y, targetOffset.y, lerpSpeed.y * Time.deltaTime);
		}

		float snappedPosition = transform.position.y;
		// Because && binds tighter than ||, this snaps when grounded with |vy| < 2, or when
		// climbing, wall sliding or underwater. Otherwise snappedPosition equals the current y and
		// nothing moves.
		if (Mathf.Abs(player.body.velocity.y) < 2 && player.IsGrounded() || player.state == PlayerScript.State.Climbing || player.wallSliding || player.underwater) {
			snappedPosition = playerPosition.y + offset.y;
		}

		if (Mathf.Abs(snappedPosition - transform.position.y) > minimumLerp) {
			targetPosition.y = Mathf.Lerp(transform.position.y, Mathf.Clamp(snappedPosition, hardLimits.yMin, hardLimits.yMax), (player.wallSliding ? Time.deltaTime * platformSnapSpeed * 3 : Time.deltaTime * platformSnapSpeed));
		}

		if (!snowboarding)
			targetPosition.y = Mathf.Clamp(Mathf.Clamp(targetPosition.y, playerPosition.y - yDeadZone + offset.y, playerPosition.y + yDeadZone/4 + offset.y), hardLimits.yMin, hardLimits.yMax);
		else {
			if (player.IsGrounded()) {
				targetPosition.y = playerPosition.y + snowboardingOffset.y;
			}
			else
				targetPosition.y = Mathf.Min(targetPosition.y, playerPosition.y);
		}
	}
	
	void FloorScrolling () {
		// Uses the same floor formula as Start. The target y changes only when the player is
		// climbing, grounded, below the camera, pushing a wall in the air, or underwater, so a
		// jump does not move the camera up a floor.
		int currentFloor = (int)((playerPosition.y + 1) / GameControl.floorHeight);
		float bottomOfFloor = GameControl.floorHeight / 2;
		float offsetY = tilemap.transform.position.y + bottomOfFloor + (currentFloor * GameControl.floorHeight);
		if (player.state == PlayerScript.State.Climbing || player.IsGrounded() ||
			transform.position.y > player.transform.position.y || !player.IsGrounded() && player.PushingWall() || player.underwater) {
			targetPosition.y = offsetY;
		}
	}
	/// <summary>
	/// Only stores the request; Update starts it on the next frame. Nothing is stored while the
	/// noScreenShake option is on.
	/// </summary>
	public void ScreenShake(float intensity, float speed, float time) {
		if (!GameControl.options.noScreenShake)
			shakeScreen = new Vector3(intensity, speed, time);
	}

	/// <summary>
	/// Each frame adds Perlin noise in [-0.5, 0.5] times intensity, scaled by deltaTime * 60, to
	/// the camera. Update's MoveTowards pulls it back. The countdown only runs while deltaTime &gt;
	/// 0, so a shake waits out timeScale 0.
	/// </summary>
	IEnumerator CoScreenShake(float intensity, float speed, float time) {
		screenShaking = true;
		float storeYPos = transform.position.y;
		while (time > 0) {
			float x = Mathf.PerlinNoise(Time.time * speed, 0) - 0.5f;
			float y = Mathf.PerlinNoise(0, Time.time * speed) - 0.5f;
			// In Shmup state there is no horizontal shake and the vertical shake is limited, and
			// the starting y is restored when the shake ends.
			if (PlayerScript.instance.state == PlayerScript.State.Shmup) {
				x = 0;
				y = Mathf.Clamp(y, -0.025f, 0.1f);
			}
			if (Time.deltaTime > 0) {
				Vector3 shake = new Vector3(x * intensity, y * intensity, 0);
				shake *= Time.deltaTime * 60;
				transform.position += shake;
				time -= Time.deltaTime;
			}
			yield return null;
		}
		if (PlayerScript.instance.state == PlayerScript.State.Shmup) {
			Vector3 temp = transform.position;
			temp.y = storeYPos;
			transform.position = temp;
		}
		screenShaking = false;
	}

	void OnTriggerEnter2D (Collider2D collider) {
		// The camera's own trigger tells objects when they enter or leave view; objects without a
		// handler are ignored.
		collider.gameObject.SendMessage("OnScreenEnter", SendMessageOptions.DontRequireReceiver);
	}

	void OnTriggerExit2D (Collider2D collider) {
		collider.gameObject.SendMessage("OnScreenExit", SendMessageOptions.DontRequireReceiver);
	}

	public IEnumerator Upgraded () {
		// Twelve toggles 0.25 s apart blink the text for 3 s, after which it is hidden. It has to
		// be run through StartCoroutine.
		for (int i = 0; i < 12; i++) {
			yield return new WaitForSeconds(0.25f);
			upgradedText.SetActive(!upgradedText.activeSelf);
		}
		upgradedText.SetActive(false);
	}
}
