/*
 * The active flag switches the walking enemy and its spawner on or off each frame. Becoming active
 * swaps in this enemy's music and sets resetOnDeath, remembering the previous clip; becoming
 * inactive or being destroyed restores that clip.
 */
using UnityEngine;

public class NerdyTurd : MonoBehaviour 
{
	public bool active;

	WalkingEnemyScript enemyScript;
	Spawner spawner;
	BouncingScript jumpScript;

	public AudioClip music;
	bool musicPlaying;
	AudioClip previousMusic;

	void Start()
	{
		enemyScript = GetComponent<WalkingEnemyScript>();
		spawner = GetComponentInChildren<Spawner>();
		jumpScript = GetComponent<BouncingScript>();

		enemyScript.enabled = spawner.enabled = false;
	}

	void Update()
	{
		enemyScript.enabled = spawner.enabled = active;

		if(!enemyScript.enabled)
		{
			// While inactive, it bounces only while dialogue is writing and the first queued
			// line's character contains "TURD". The count check prevents indexing an empty queue.
			jumpScript.enabled = DialogueScript.instance.isWriting && DialogueScript.instance.dialogueQueue.Count > 0 && DialogueScript.instance.dialogueQueue[0].character.Contains("TURD");
		}
		else
			jumpScript.enabled = true;

		if(active && !musicPlaying)
		{
			previousMusic = MusicPlayer.instance.music.clip;

			MusicPlayer.instance.music.Stop();
			MusicPlayer.instance.music.clip = music;
			MusicPlayer.instance.music.Play();
			MusicPlayer.instance.resetOnDeath = true;

			musicPlaying = true;
		}
		if(musicPlaying && !active)
		{
			MusicPlayer.instance.music.Stop();
			MusicPlayer.instance.music.clip = previousMusic;
			MusicPlayer.instance.music.Play();
			MusicPlayer.instance.resetOnDeath = false;

			musicPlaying = false;
		}
	}

	void OnDestroy()
	{		
		// The null check covers the case where MusicPlayer no longer exists when this object is
		// destroyed.
		if(musicPlaying && MusicPlayer.instance != null)
		{
			MusicPlayer.instance.music.Stop();
			MusicPlayer.instance.music.clip = previousMusic;
			MusicPlayer.instance.music.Play();
			MusicPlayer.instance.resetOnDeath = false;
			musicPlaying = false;
		}
	}
}
