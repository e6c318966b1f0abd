/*
 * Trigger for the boss fight: once this object is inside the camera bounds and the player has
 * passed it, the camera is locked to horizontal movement and a coroutine runs. It freezes the
 * player in an idle animation, keeps the boss inactive and plays an introduction only when it has
 * not been watched yet. It then raises the barrier, returns control to the player and activates
 * the boss. The static cutSceneWatched flag persists across reloads of this scene.
 */
using UnityEngine;
using System.Collections;

public class BoardJamesCritic : MonoBehaviour {

	public BoardJames boardJames;

	public static bool cutSceneWatched;

	private bool triggered;

	public GameObject barrier;

	void Awake ()
	{
		triggered = false;

		barrier.SetActive(false);

		// The flag resets only on entry from another scene, so retries after a reload skip the
		// introduction.
		if (GameControl.previousScene != UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex)
		{
			cutSceneWatched = false;
		}
	}

	void Update ()
	{
		if (!triggered && CameraScript.mainCamera.bounds.Contains(transform.position) && PlayerScript.instance.transform.position.x > transform.position.x)
		{
			CameraScript.mainCamera.currentMode = CameraScript.CameraMode.HorizontalOnly;
			StartCoroutine(BoardJamesBattle());

			triggered = true;
		}
	}

	IEnumerator BoardJamesBattle ()
	{
		MusicPlayer.instance.music.Stop();
		MusicPlayer.instance.resetOnDeath = true;

		PlayerScript.instance.state = PlayerScript.State.CutScene;
		PlayerScript.instance.body.velocity = Vector2.zero;
		// Overriding the player's animations holds them in Idle during the dialogue; the override
		// is cleared at the end.
		PlayerScript.instance.overrideAnimations = true;
		PlayerScript.instance.anim.Play("Idle");

		// Held inactive here so the boss neither moves nor swaps the music until the introduction
		// ends.
		boardJames.active = false;

		if (!cutSceneWatched)
		{
			cutSceneWatched = true;

			DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["bjam-1"]));
			yield return StartCoroutine(DialogueScript.instance.WaitForText());

			DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_bjam"], Color.red, Colors.MediumVioletRed, LocalizedText.strings["bjam-2"]));
			yield return StartCoroutine(DialogueScript.instance.WaitForText());

			DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["bjam-3"]));
			yield return StartCoroutine(DialogueScript.instance.WaitForText());

			DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_bjam"], Color.red, Colors.MediumVioletRed, LocalizedText.strings["bjam-4"]));
			yield return StartCoroutine(DialogueScript.instance.WaitForText());
		}

		barrier.SetActive(true);

		PlayerScript.instance.state = PlayerScript.State.Normal;
		PlayerScript.instance.overrideAnimations = false;

		boardJames.active = true;
	}
}
