/*
 * Scripted encounter that hides the critic and the barrier on load. Once this object is inside the
 * camera bounds and the player has passed it, a coroutine stops the music, freezes the player and
 * shows a line of dialogue. It then spawns the critic held inactive, plays a longer conversation
 * if it has not been watched yet, and finally raises the barrier and frees both the player and the
 * critic. The static cutSceneWatched flag outlives scene reloads.
 */
using UnityEngine;
using System.Collections;

public class Area52Critic : MonoBehaviour {

	public Critic critic;
	
	public static bool cutSceneWatched;

	private bool triggered;

	public GameObject barrier;

	void Awake ()
	{
		critic.gameObject.SetActive(false);

		triggered = false;

		barrier.SetActive(false);

		// The flag is reset only when the player arrives from a different scene, so reloading this
		// scene keeps it true and skips the long conversation.
		if (GameControl.previousScene != UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex)
		{
			cutSceneWatched = false;
		}
	}

	void Update ()
	{
		if (!triggered && CameraScript.mainCamera.bounds.Contains(transform.position) && PlayerScript.instance.transform.position.x > transform.position.x)
		{
			StartCoroutine(CriticBattle());

			// The flag is set in the same frame the coroutine starts, so the battle starts only
			// once.
			triggered = true;
		}
	}

	IEnumerator CriticBattle ()
	{
		MusicPlayer.instance.music.Stop();
		MusicPlayer.instance.resetOnDeath = true;

		PlayerScript.instance.state = PlayerScript.State.CutScene;
		PlayerScript.instance.body.velocity = Vector2.zero;

		DialogueScript.instance.DisplayText(new Dialogue("???", Color.gray, LocalizedText.strings["fredf-2-1"]));
		yield return StartCoroutine(DialogueScript.instance.WaitForText());

		critic.gameObject.SetActive(true);
		// The critic is visible during the dialogue but does not act until the end of the
		// coroutine.
		critic.active = false;

		yield return new WaitForSeconds(1f);

		// The long conversation plays only on the first attempt after entering the scene.
		if (!cutSceneWatched)
		{
			cutSceneWatched = true;

			DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fredf-2-2"]));
			yield return StartCoroutine(DialogueScript.instance.WaitForText());

			DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["fredf-2-3"]));
			yield return StartCoroutine(DialogueScript.instance.WaitForText());

			DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fredf-2-4"]));
			yield return StartCoroutine(DialogueScript.instance.WaitForText());

			DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["fredf-2-5"]));
			yield return StartCoroutine(DialogueScript.instance.WaitForText());
			
			DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fredf-2-6"]));
			yield return StartCoroutine(DialogueScript.instance.WaitForText());
		}

		// The barrier goes up before control returns, which closes the arena before the fight
		// begins.
		barrier.SetActive(true);

		PlayerScript.instance.state = PlayerScript.State.Normal;

		critic.active = true;
	}
}
