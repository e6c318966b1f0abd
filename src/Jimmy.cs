/*
 * Drives this enemy's sprite animation and saw audio from the chasing flag of the
 * WalkingEnemyScript on the same object. While chasing, it runs with a spinning blade and the saw
 * clip. Otherwise it walks with a stopped blade, and the idle clip plays only while the blade's
 * renderer is visible.
 */
using UnityEngine;

public class Jimmy : MonoBehaviour {

	public tk2dSpriteAnimator jimmy;
	public tk2dSpriteAnimator sawBlade;

	public AudioClip sawSound, sawIdleSound;

	private WalkingEnemyScript enemyScript;

	private AudioSource sounds;

	private Renderer sawRenderer;

	void Awake () {
		enemyScript = GetComponent<WalkingEnemyScript> ();
		sounds = GetComponent<AudioSource> ();
		sawRenderer = sawBlade.gameObject.GetComponent<Renderer> ();
	}

	void Update () {
		if (enemyScript.chasing) {
			jimmy.Play ("Jimmy Run");
			sawBlade.Play ();
			// While the right clip is playing, it is restarted once playback passes 0.1 seconds,
			// so only its first tenth of a second is heard, repeated.
			if (sounds.clip != sawSound || !sounds.isPlaying || (sounds.isPlaying && sounds.time >= 0.1f)) {
				sounds.Stop ();
				sounds.clip = sawSound;
				sounds.Play ();
			}
		} else {
			jimmy.Play ("Jimmy Walk");
			sawBlade.Stop ();
			if (sawRenderer.isVisible) {
				if (sounds.clip != sawIdleSound || !sounds.isPlaying || (sounds.isPlaying && sounds.time >= 0.1f)) {
					sounds.Stop ();
					sounds.clip = sawIdleSound;
					sounds.Play ();
				}
			}
		}
	}
}
