/*
 * Level hazard in which a truck charges across the screen from alternating sides. TruckSequence
 * loops: it parks the truck just off camera, waits, then shakes the camera, plays a sound and
 * lights up the scene by fading the darkness overlay. The truck then drives past with enemySmasher
 * on, and its direction is flipped. Update places the truck each frame, pans its audio, and sets
 * the flags that pause the loop (waiting), move it to the upper floor (startedReversing) or end it
 * (finishedLevel).
 */
using UnityEngine;
using System.Collections;

public class BigRig : MonoBehaviour
{
	public tk2dSprite darkness;

	public float timeBetweenTruckAttacks;

	public float lightFadeInSpeed;
	public float maxBrightness;
	public float waitTime;
	public float truckSpeed;
	public float lightFadeOutSpeed;

	public float screenShakeTime;

	public GameObject enemySmasher;

	private Transform camTransform;
	private CameraScript camScript;

	private tk2dSprite truckSprite;

	public AudioSource sounds;
	public AudioClip truckSound, reverseSound, reverseBeepSound;

	/// <summary>
	/// Offset from the camera while followingCamera is true, and a world x position otherwise.
	/// </summary>
	private float xPos = -26f;
	private bool followingCamera = true;

	private bool startedReversing, reversing, secondFloor;

	public bool waiting;

	public Transform levelEndPlunger;
	private bool finishedLevel;

	void Start ()
	{
		truckSprite = GetComponent<tk2dSprite>();
	
		camTransform = Camera.main.transform;
		camScript = Camera.main.GetComponent<CameraScript>();

		// A player who starts at y 15 or above, such as after a respawn on the upper floor, begins
		// in reversing mode.
		if (PlayerScript.instance.transform.position.y >= 15f)
		{
			reversing = true;
			startedReversing = true;
			secondFloor = true;
		}

		StartCoroutine (TruckSequence());
	}

	bool startedFadingOut;
	IEnumerator TruckSequence ()
	{
		bool facingLeft = false;
		while (true)
		{
			// Once reversing has started, every pass runs at the upper-floor height of 21.
			if (startedReversing)
			{
				Vector3 pos = transform.position;
				pos.y = 21f;
				transform.position = pos;

				reversing = true;
			}

			// Reversing swaps the rotation so the truck drives tail-first.
			transform.eulerAngles = new Vector3(0, reversing ? (facingLeft ? 0 : 180) : (facingLeft ? 180 : 0), 0);
			truckSprite.SetSprite(facingLeft ? "Biggest Rig 2" : "Biggest Rig");

			followingCamera = true;
			// Example: facing right gives -26, so the truck waits left of view and later drives to
			// camera x + 26.
			xPos = facingLeft ? 26 : -26;	

			yield return new WaitForSeconds(timeBetweenTruckAttacks);

			if (finishedLevel)
			{
				yield break;
			}

			camScript.ScreenShake(0.125f, 40f, screenShakeTime);

			sounds.pitch = 1f;
			if (reversing)
			{
				sounds.clip = reverseSound;
				StartCoroutine(ReverseBeep());
			}
			else
			{
				sounds.clip = truckSound;
				sounds.Play();
			}

			yield return StartCoroutine(FadeLightIn());
			yield return new WaitForSeconds(waitTime);

			if (finishedLevel)
			{
				yield break;
			}

			camScript.ScreenShake(0.5f, 40f, reversing ? screenShakeTime * 0.25f : screenShakeTime);

			followingCamera = false;
			// Switching to world coordinates without a jump: the current world x becomes xPos.
			xPos = transform.position.x;

			startedFadingOut = false;

			enemySmasher.SetActive(true);

			if (reversing)
			{
				sounds.Play();
			}
			// The target is 26 units past the camera's current x and is re-read every frame, so a
			// moving camera moves the target. The pass ends within 1 unit of it, and reversing
			// travels at four times truckSpeed.
			while (Mathf.Abs(xPos - (facingLeft ? camTransform.position.x - 26f : camTransform.position.x + 26f)) > 1f)
			{
				xPos = Mathf.MoveTowards(xPos, facingLeft ? camTransform.position.x - 26f : camTransform.position.x + 26f, (reversing ? truckSpeed * 4f : truckSpeed) * Time.deltaTime);

				if (!startedFadingOut)
				{
					// The fade-out and the pitch drop start once, when the truck crosses the
					// camera's centre.
					if ((facingLeft && xPos <= camTransform.position.x) || (!facingLeft && xPos >= camTransform.position.x))
					{
						StartCoroutine(FadeLightOut());
						StartCoroutine(DopplerEffect());

						startedFadingOut = true;
					}
				}

				if (finishedLevel)
				{
					yield break;
				}

				yield return null;
			}
			Debug.Log("Reached Target");

			startedFadingOut = false;

			camScript.ScreenShake(0.125f, 40f, screenShakeTime * 0.25f);

			enemySmasher.SetActive(false);

			facingLeft = !facingLeft;
			followingCamera = true;
			xPos = facingLeft ? 26 : -26;	

			// Between passes the loop holds while waiting is set, either by Update at x 254 or by
			// SecondFloor.
			while (waiting)
			{
				yield return null;
			}
		}
	}

	IEnumerator FadeLightIn ()
	{
		float alpha = 1;
		// The overlay's alpha goes from 1 down to 1 - maxBrightness; for example a maxBrightness
		// of 0.6 stops at 0.4.
		while (alpha > 1 - maxBrightness)
		{
			alpha = Mathf.MoveTowards(alpha, 1 - maxBrightness, lightFadeInSpeed * Time.deltaTime);
			darkness.color = new Color(1f, 1f, 1f, alpha);
			yield return null;
		}
	}

	IEnumerator FadeLightOut ()
	{
		float alpha = 1 - maxBrightness;
		while (alpha < 1)
		{
			alpha = Mathf.MoveTowards(alpha, 1, lightFadeOutSpeed * Time.deltaTime);
			darkness.color = new Color(1f, 1f, 1f, alpha);
			yield return null;
		}
	}

	IEnumerator DopplerEffect ()
	{
		while (sounds.pitch > 0.8f)
		{
			sounds.pitch = Mathf.MoveTowards(sounds.pitch, 0.8f, (reversing ? 0.2f : 0.05f) * Time.deltaTime);
			yield return null;
		}
	}

	IEnumerator ReverseBeep ()
	{
		float startTime = Time.time;
		// The first beep comes after 0.4 s and the elapsed time is checked before each wait, so
		// about eight beeps play.
		while (Time.time - startTime < 3f)
		{
			yield return new WaitForSeconds(0.4f);
			sounds.PlayOneShot(reverseBeepSound);
		}
	}

	IEnumerator SecondFloor ()
	{
		waiting = true;
		// Holds until the player is at x 268 or less and at y 15 or above, then lets the loop
		// resume in reversing mode.
		while (PlayerScript.instance.transform.position.x > 268f || PlayerScript.instance.transform.position.y < 15f)
		{
			yield return null;
		}

		startedReversing = true;
		waiting = false;
	}

	void Update ()
	{
		Vector3 pos = transform.position;
		pos.x = followingCamera ? camTransform.position.x + xPos : xPos;
		transform.position = pos;

		// Example: a truck 10 units right of the camera gives a pan of 1, which is halved and
		// clamped to 0.5.
		float pan = -(Camera.main.transform.position.x - transform.position.x) / 10f;
		sounds.panStereo = Mathf.Clamp(pan * 0.5f, -0.5f, 0.5f);

		if (!reversing)
		{
			// Only before reversing: the first time the player reaches y 15 starts SecondFloor,
			// and otherwise passing x 254 on the lower floor holds the truck.
			if (!secondFloor && PlayerScript.instance.transform.position.y >= 15f)
			{
				StartCoroutine(SecondFloor());
				secondFloor = true;
			}
			else if (!secondFloor && PlayerScript.instance.transform.position.x >= 254f)
			{
				waiting = true;
			}
		}

		if (Vector3.Distance(PlayerScript.instance.transform.position, levelEndPlunger.position) <= 2f)
		{
			finishedLevel = true;
		}
	}
}
