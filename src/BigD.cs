/*
 * Picks the big enemy's running or walking animation from its chase state and plays one footstep
 * with a small screen shake per step while it is inside the camera's active area.
 */
using UnityEngine;
using System.Linq;

public class BigD : MonoBehaviour
{
	public tk2dSpriteAnimator bigD;
	public AudioClip drillSound, drillIdleSound;
	public AudioClip footstepSound;

	private WalkingEnemyScript enemyScript;
	private AudioSource sounds;

	private bool playedSound;
	
	void Awake ()
	{
		enemyScript = GetComponent<WalkingEnemyScript> ();
		sounds = GetComponent<AudioSource> ();
	}
	
	void Update ()
	{
		if (enemyScript.chasing) {
			bigD.Play ("Big D Running");

			// Running steps fall on frames 2, 6, 10 and so on, and playedSound latches so the
			// footstep fires once per matching frame and is rearmed on the next frame.
			if (bigD.CurrentFrame % 4 == 2 && CameraScript.mainCamera.activeRect.Contains (transform.position)) {
				if (!playedSound) {
					sounds.PlayOneShot (footstepSound);
					playedSound = true;
					CameraScript.mainCamera.ScreenShake (0.1f, 20f, 0.4f);
				}
			}
			else if (playedSound) {
				playedSound = false;
			}
		}
		else {
			bigD.Play ("Big D Walking");

			// Walking steps fall on frames 1, 4, 7 and so on, using the same latch.
			if (bigD.CurrentFrame % 3 == 1 && CameraScript.mainCamera.activeRect.Contains (transform.position)) {
				if (!playedSound) {
					sounds.PlayOneShot (footstepSound);
					playedSound = true;
					CameraScript.mainCamera.ScreenShake (0.1f, 20f, 0.4f);
				}
			}
			else if (playedSound) {
				playedSound = false;
			}
		}
	}
}
