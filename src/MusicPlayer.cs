using UnityEngine;

/// <summary>
/// The level's music. One instance is kept across reloads of the same level, so the music goes on
/// after a death; GameControl destroys it on a scene change, on a restart when resetOnDeath is set,
/// and on game over, which is how the music starts again.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
	public static MusicPlayer instance;

	public AudioSource music;
	// Bosses set this so their track restarts with the stage.
	public bool resetOnDeath;
	public AudioClip stageClearMusic;

	void Awake()
	{
		// The reloaded scene's copy gives way to the one still playing.
		if (instance != null && instance != this)
		{
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);
		if (music == null)
			music = GetComponent<AudioSource> ();
		music.Play ();
	}
}
