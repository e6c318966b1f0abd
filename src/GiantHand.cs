/*
 * Drives one of the giant's hands through a mode loop in the TrackPlayer coroutine, which
 * GiantBody starts and DeathMwuathzyx steers by setting currentMode. In TrackPlayer mode the hand
 * follows the player's x while the player is near the body, and switches to Smash after enough
 * time in range. Smash raises the hand and then slams it down. Wait mode parks and darkens the
 * hand. The static handsActive flag and the brightness lerp together decide in Update whether the
 * collider is live.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GiantHand : MonoBehaviour
{
	public Vector2 moveSpeed;
	public float trackingSpeed;

	public float raiseSpeed;
	public float timeBeforeSmash;

	public float xMax;
	public float xMin;

	float xOrigin;
	Transform player;
	GiantBody mainBody;
	tk2dSprite[] sprites;
	float spriteColorLerp = 1;
	Collider2D handCollider;
	public Color darkSpriteColor;
	public Renderer fingers;

	/// <summary>
	/// Static, so whichever hand wrote last sets it for every hand's collider.
	/// </summary>
	public static bool handsActive;
	public enum Mode {TrackPlayer, Smash, Wait};
	public Mode currentMode;
	public AudioClip smashSound;

	void Start()
	{
		xOrigin = transform.localPosition.x;
		player = PlayerScript.instance.transform;
		mainBody = transform.parent.GetComponent<GiantBody>();
		sprites = GetComponentsInChildren<tk2dSprite>();
		handCollider = GetComponent<PolygonCollider2D>();

		handsActive = false;
		currentMode = Mode.TrackPlayer;

		foreach(tk2dSprite sprite in sprites)
		{
			sprite.color = darkSpriteColor;
		}
	}

	void Update()
	{	
		if(mainBody.walking)
		{
			Vector3 pos = transform.position;
			if(Time.timeScale > 0)
				pos.y += Mathf.Sin(Time.time * 3) / 50;

			transform.position = pos;
		}		

		// The collider stays off until the sprite is at least half brightened. Starting fully dark
		// at 1, the lerp falls at 2 per second and reaches 0.5 after 0.25 s.
		handCollider.enabled = handsActive && spriteColorLerp <= 0.5f;
		fingers.sortingLayerName = handCollider.enabled ? "Default" : "Background";
	}

	public IEnumerator TrackPlayer()
	{
		float smashTimer = 0;
		handsActive = true;
		while(true)
		{
			if(currentMode == Mode.TrackPlayer)
			{
				SetSpriteDark(false);
				handsActive = true;
				Vector3 playerPosition = transform.position;
				float thisXPos = transform.parent.position.x;
				// The player counts as in range within one unit beyond the body-relative xMin to
				// xMax span.
				if(player.position.x <= thisXPos + xMax + 1 && player.position.x >= thisXPos + (xMin - 1))
				{
					playerPosition.x = player.position.x;
					if(Time.timeScale > 0)
						playerPosition.y = 0.5f + Mathf.Sin(Time.time * 3) / 7.5f;

					Vector3 newPos = transform.position;
					newPos.x = Mathf.MoveTowards(transform.position.x, playerPosition.x, trackingSpeed * Time.deltaTime);
					newPos.y = Mathf.MoveTowards(transform.position.y, playerPosition.y, moveSpeed.y * Time.deltaTime);
					transform.position = newPos;

					// smashTimer only advances while the player is in range, and it keeps its
					// value while they are out of range.
					smashTimer += Time.deltaTime;
					if(smashTimer >= timeBeforeSmash)
					{
						currentMode = Mode.Smash;
						smashTimer = 0;
					}
				}
				else
				{
					playerPosition.x = transform.parent.position.x + xOrigin;
					if(Time.timeScale > 0)
						playerPosition.y = -0.75f + Mathf.Sin(Time.time * 3) / 7.5f;
					Vector3 newPos = transform.position;
					newPos.x = Mathf.MoveTowards(transform.position.x, playerPosition.x, moveSpeed.x * Time.deltaTime);
					newPos.y = Mathf.MoveTowards(transform.position.y, playerPosition.y, moveSpeed.y * Time.deltaTime);
					transform.position = newPos;
				}

				Vector3 pos = transform.localPosition;
				pos.x = Mathf.Clamp(transform.localPosition.x, xMin, xMax);
				transform.localPosition = pos;
			}
			else if(currentMode == Mode.Smash)
			{
				Vector3 targetPosition = transform.position;
				SetSpriteDark(false);
				handsActive = true;
				targetPosition.y = 1.75f;
				// The smash runs to completion without checking currentMode, and afterwards sets
				// TrackPlayer even if Wait was requested meanwhile.
				while(transform.position.y < targetPosition.y)
				{
					transform.position = Vector3.MoveTowards(transform.position, targetPosition, raiseSpeed * Time.deltaTime);
					yield return null;
				}

				// The slam drops to y = -2.75 at a fixed 50 units per second, regardless of
				// raiseSpeed.
				targetPosition.y = -2.75f;
				while(transform.position.y > targetPosition.y)
				{
					transform.position = Vector3.MoveTowards(transform.position, targetPosition, 50 * Time.deltaTime);
					yield return null;
				}

				GetComponent<AudioSource>().PlayOneShot(smashSound);
				CameraScript.mainCamera.ScreenShake(0.5f, 30f, 0.4f);
				yield return new WaitForSeconds(0.25f);
				currentMode = Mode.TrackPlayer;
			}

			if(currentMode == Mode.Wait)
			{
				SetSpriteDark(true);
				handsActive = false;
				Vector3 playerPosition = transform.position;
				playerPosition.x = transform.parent.position.x + xOrigin;
				if(Time.timeScale > 0)
					playerPosition.y = -0.75f + Mathf.Sin(Time.time * 3) / 7.5f;
				Vector3 newPos = transform.position;
				newPos.x = Mathf.MoveTowards(transform.position.x, playerPosition.x, moveSpeed.x * Time.deltaTime);
				newPos.y = Mathf.MoveTowards(transform.position.y, playerPosition.y, moveSpeed.y * Time.deltaTime);
				transform.position = newPos;
			}

			yield return null;
		}
	}

	/// <summary>
	/// The lerp value runs from 0 (white) to 1 (darkSpriteColor) and moves 2 per second, so a full
	/// fade takes 0.5 s. The first sprite's colour is copied to all of them.
	/// </summary>
	void SetSpriteDark(bool dark)
	{
		spriteColorLerp = Mathf.MoveTowards(spriteColorLerp, dark ? 1 : 0, 2 * Time.deltaTime);
		sprites[0].color = Color.Lerp(Color.white, darkSpriteColor, spriteColorLerp);
		foreach(tk2dSprite sprite in sprites)
		{
			sprite.color = sprites[0].color;
		}
	}
}
