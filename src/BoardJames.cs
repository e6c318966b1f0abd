/*
 * Boss that chooses its animation from its velocity and from the dialogue state. Its walking and
 * bouncing scripts run only while active is true. On activation it swaps the music player to its
 * own clip, and it restores the earlier clip when it is deactivated or destroyed.
 */
using UnityEngine;

public class BoardJames : MonoBehaviour {

	public bool active;

	private tk2dSpriteAnimator animator;

	private Rigidbody2D body;

	private WalkingEnemyScript enemyScript;

	private BouncingScript jumpScript;

	public AudioClip music;
	private bool musicPlaying;
	private AudioClip previousMusic;

	void Start ()
	{
		animator = GetComponentInChildren<tk2dSpriteAnimator>();

		body = GetComponent<Rigidbody2D>();

		enemyScript = GetComponent<WalkingEnemyScript>();

		jumpScript = GetComponent<BouncingScript>();

		// Both scripts start disabled, so the boss stays still until something sets active.
		enemyScript.enabled = jumpScript.enabled = false;
	}
	
	void Update () {
		// Any vertical motion plays the jump animation, whatever the horizontal speed.
		if (body.velocity.y == 0)
		{
			if (body.velocity.x == 0 || !active)
			{
				// The talk animation plays only while the dialogue box is writing a line whose
				// character name contains "BOARD JAMES".
				if (DialogueScript.instance.isWriting && DialogueScript.instance.dialogueQueue.Count > 0 && DialogueScript.instance.dialogueQueue[0].character.Contains("BOARD JAMES"))
				{
					animator.Play("Board James Talk");
				}
				else
				{
					animator.Play("Board James Idle");
				}
			}
			else if (active)
			{
				animator.Play("Board James Run");
			}
		}
		else
		{
			animator.Play("Board James Jump");
		}

		enemyScript.enabled = jumpScript.enabled = active;

		if (active && !musicPlaying)
		{
			// The current clip is saved for later restore, and musicPlaying makes the swap happen
			// once per activation.
			previousMusic = MusicPlayer.instance.music.clip;
			MusicPlayer.instance.music.Stop();
			MusicPlayer.instance.music.clip = music;
			MusicPlayer.instance.music.Play();
			MusicPlayer.instance.resetOnDeath = true;
			musicPlaying = true;
		}
		if (musicPlaying && !active)
		{
			MusicPlayer.instance.music.Stop();
			MusicPlayer.instance.music.clip = previousMusic;
			MusicPlayer.instance.music.Play();
			MusicPlayer.instance.resetOnDeath = false;
			musicPlaying = false;
		}
	}

	void OnDestroy ()
	{
		// MusicPlayer.instance may already be gone when this object is destroyed, such as on scene
		// unload, so it is checked before the music is restored.
		if (musicPlaying && MusicPlayer.instance != null)
		{
			MusicPlayer.instance.music.Stop();
			MusicPlayer.instance.music.clip = previousMusic;
			MusicPlayer.instance.music.Play();
			MusicPlayer.instance.resetOnDeath = false;
			musicPlaying = false;
		}
	}
}
