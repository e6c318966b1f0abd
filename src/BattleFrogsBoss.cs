/*
 * Boss fight staged by the combined health of three frogs. Each frame Update turns that total into
 * a percentage: at thresholds it shows a dialogue line and then activates the next frog, and once
 * every frog is inactive it brings in the master. Update also feeds a shared health bar. When the
 * player arrives from another scene, an intro cutscene freezes frog1's scripts and walks the
 * player in, and inCutScene blocks all stage logic until it ends.
 */
using UnityEngine;
using System.Collections;

public class BattleFrogsBoss : MonoBehaviour {

	public EnemyScript frog1;
	public EnemyScript frog2;
	public EnemyScript frog3;
	public EnemyScript master;

	public Chain chainObject;

	public float healthPercentage;

	public BossHealthBar healthBar;

	private int stage = 1;

	private float maxHealth;

	private bool bossBeaten, inCutScene;

	void Start ()
	{
		chainObject.active = false;

		// Read once, so frog2 and frog3 must already hold their full health while still inactive.
		maxHealth = frog1.health + frog2.health + frog3.health;

		if (GameControl.previousScene != UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex)
		{
			StartCoroutine(CutScene());
		}
		else
		{
			// On a reload of the same scene the intro is skipped and the player is placed where
			// the cutscene would leave them.
			PlayerScript.instance.transform.position = new Vector2(1f, -3f);
		}
	}

	void Update () {
		// Example: a maxHealth of 300 and a remaining total of 240 give 80, which triggers stage
		// 2. Frog health can go negative, so the percentage can fall below zero.
		healthPercentage = ((frog1.health + frog2.health + frog3.health) / maxHealth) * 100f;

		if (!inCutScene)
		{
			// The checks run in sequence within one frame, so a large drop in health can advance
			// more than one stage at once.
			if (healthPercentage <= 80 && stage == 1)
			{
				StartCoroutine(AddFrog(frog2.gameObject, new Dialogue(LocalizedText.strings["name_wartz"], Colors.BlueViolet, LocalizedText.strings["frogs-5"]), 3f));
				chainObject.active = true;

				stage = 2;
			}
			if (healthPercentage <= 50 && stage == 2)
			{
				StartCoroutine(AddFrog(frog3.gameObject, new Dialogue(LocalizedText.strings["name_gonorr"], Colors.Orange, LocalizedText.strings["frogs-6"]), 3f));

				stage = 3;
			}
			// The master appears only when the total is at zero or below and all three frog
			// objects are inactive.
			if (healthPercentage <= 0 && !frog1.gameObject.activeSelf && !frog2.gameObject.activeSelf && !frog3.gameObject.activeSelf && stage == 3)
			{
				StartCoroutine(AddFrog(master.gameObject, new Dialogue(LocalizedText.strings["name_sphinc"], Colors.SandyBrown, LocalizedText.strings["frogs-7"]), 5f));

				stage = 4;
			}

			// Unity's equality test treats a destroyed master as null, and bossBeaten makes the
			// defeat line show once.
			if (master == null && !bossBeaten)
			{
				bossBeaten = true;

				DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["frogs-8"]));
			}

			healthBar.startHealth = maxHealth;
			if (stage < 4)
			{
				// Each frog is clamped at zero, so one overkilled frog cannot pull the bar below
				// the health of the others.
				healthBar.health = Mathf.Max(0, frog1.health) + Mathf.Max(0, frog2.health) + Mathf.Max(0, frog3.health);
			}
			else
			{
				if (healthBar.health < maxHealth && !bossBeaten)
				{
					// In stage 4 the bar refills toward maxHealth at 60 per second; nothing here
					// ties it to the master's health.
					healthBar.health = Mathf.MoveTowards(healthBar.health, maxHealth, 60f * Time.deltaTime);
				}
				else if (bossBeaten)
				{
					healthBar.health = 0f;
				}
			}
		}
	}

	/// <summary>
	/// The stage has already advanced when this starts, so the frog is activated once, after the
	/// delay.
	/// </summary>
	IEnumerator AddFrog (GameObject frog, Dialogue theDialogue, float time = 3f)
	{
		DialogueScript.instance.DisplayText(theDialogue);
	
		yield return new WaitForSeconds(time);

		frog.SetActive(true);
	}

	IEnumerator CutScene ()
	{
		inCutScene = true;

		PlayerScript.instance.state = PlayerScript.State.CutScene;

		MusicPlayer.instance.gameObject.SetActive(false);

		// Disabling every script on frog1 freezes it during the intro, and the same array
		// re-enables them at the end.
		MonoBehaviour[] scripts = frog1.GetComponents<MonoBehaviour>();

		foreach (MonoBehaviour script in scripts)
		{
			script.enabled = false;
		}

		// Pushes the player right at 5 units per second until x reaches -2, and later 1, then
		// stops them.
		while (PlayerScript.instance.transform.position.x < -2f)
		{
			PlayerScript.instance.body.velocity = new Vector2(5f, 0f);
			yield return null;
		}
		PlayerScript.instance.body.velocity = Vector2.zero;

		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_herpez"] ,Colors.Red, LocalizedText.strings["frogs-1"]));
		yield return StartCoroutine(DialogueScript.instance.WaitForText());

		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["frogs-2"]));
		yield return StartCoroutine(DialogueScript.instance.WaitForText());

		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_herpez"], Colors.Red, LocalizedText.strings["frogs-3"]));
		yield return StartCoroutine(DialogueScript.instance.WaitForText());

		while (PlayerScript.instance.transform.position.x < 1f)
		{
			PlayerScript.instance.body.velocity = new Vector2(5f, 0f);
			yield return null;
		}
		PlayerScript.instance.body.velocity = Vector2.zero;

		DialogueScript.instance.AddText(new Dialogue(LocalizedText.strings["name_herpez"], Colors.Red, LocalizedText.strings["frogs-4"]));
		yield return StartCoroutine(DialogueScript.instance.WaitForText());

		foreach (MonoBehaviour script in scripts)
		{
			script.enabled = true;
		}

		inCutScene = false;

		PlayerScript.instance.state = PlayerScript.State.Normal;

		MusicPlayer.instance.gameObject.SetActive(true);
	}
}
