/*
 * Runs a one-time unlock cutscene for the character in slot 2 of GameControl.avgn1Characters. If
 * that slot is already set, Awake removes both this trigger and the character sprite. Otherwise
 * the player's entry starts CutScene, which freezes the player and plays four dialogue lines. It
 * then walks the sprite left to x 22.5, replaces it with an effect, sets the flag, saves and
 * restores control.
 */
using System.Collections;
using UnityEngine;

public class MikeUnlock : MonoBehaviour
{
	/// <summary>
	/// Set before the coroutine starts, so further trigger contacts during the cutscene cannot
	/// start a second one.
	/// </summary>
	public bool activated;

	public tk2dSpriteAnimator mikeAnim;

	public GameObject effect;

	public GameObject prompt;

	private void Awake()
	{
		if (GameControl.avgn1Characters[2])
		{
			Destroy(mikeAnim.gameObject);
			Destroy(gameObject);
		}
	}

	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (!activated && !GameControl.avgn1Characters[2] && collider.gameObject.tag == "Player")
		{
			activated = true;
			StartCoroutine(CutScene());
		}
	}

	private IEnumerator CutScene()
	{
		PlayerScript.instance.state = PlayerScript.State.CutScene;
		PlayerScript.instance.body.velocity = Vector2.zero;
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_mike"], Color.blue, LocalizedText.strings["mike-1"]));
		// Yielding on WaitForText makes each line appear only after the previous one is finished.
		yield return StartCoroutine(DialogueScript.instance.WaitForText());
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["mike-2"]));
		yield return StartCoroutine(DialogueScript.instance.WaitForText());
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_mike"], Color.blue, LocalizedText.strings["mike-3"]));
		yield return StartCoroutine(DialogueScript.instance.WaitForText());
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["mike-4"]));
		yield return StartCoroutine(DialogueScript.instance.WaitForText());
		mikeAnim.Play();
		Transform mike = mikeAnim.transform;
		// Speed is 2.5 units per second, so from x 25 the walk takes about one second; MoveTowards
		// stops exactly at 22.5, which ends the loop.
		while (mike.position.x > 22.5f)
		{
			Vector3 position = mike.position;
			position.x = Mathf.MoveTowards(position.x, 22.5f, 2.5f * Time.deltaTime);
			mike.position = position;
			yield return null;
		}
		mikeAnim.Stop();
		mikeAnim.GetComponent<tk2dSprite>().SetSprite("mike-idle0");
		yield return new WaitForSeconds(0.25f);
		Instantiate(effect, mike.position + Vector3.up, Quaternion.identity);
		Destroy(mike.gameObject);
		yield return new WaitForSeconds(0.25f);
		// The flag is set before Save so the saved state includes the unlock.
		GameControl.avgn1Characters[2] = true;
		Camera.main.GetComponentInChildren<CharacterHeads>().UpdateSprites();
		GameControl.Save();
		Achievements.instance.AllCharacters();
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["char_unlk"], Color.cyan, LocalizedText.strings["mike-5"]));
		prompt.SetActive(true);
		PlayerScript.instance.state = PlayerScript.State.Normal;
	}
}
