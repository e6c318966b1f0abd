/*
 * Plays the ending slideshow. Start picks the good ending when all five upgrades are owned,
 * unlocks the achievement and starts the cutscene coroutine. Each slide sets a sprite, a start
 * position and panningSpeed, shows a dialogue and waits on DialogueScript.WaitForText. Update
 * moves the slide by panningSpeed each frame and clamps it, so the coroutine only sets speed and
 * start point. Last, music and slide fade out and the credits scene loads.
 */
using UnityEngine;
using System.Collections;

public class Ending : MonoBehaviour {
	
	public tk2dSprite slideSprite;

	public AudioSource musicPlayer;
	public float fadeOutSpeed;

	float panningSpeed;

	public bool goodEnding = false;

	void Start()
	{
		if(GameControl.upgrade_Cape && GameControl.upgrade_LaserScope && GameControl.upgrade_PowerGlove && GameControl.upgrade_ProPad && GameControl.upgrade_SuperScope)
		{
			goodEnding = true;
		}
		Achievements.instance.UnlockAchievement("BEATAVGN2");
		StartCoroutine(EndingCutScene());
	}

	void Update()
	{
		slideSprite.transform.position += Vector3.up * panningSpeed * Time.deltaTime;
		// The y range is -0.1875 to 2.5625 for ending3 and 0 to 2 for every other slide; x and z
		// are forced to 0.
		float clampedPositionY = Mathf.Clamp(slideSprite.transform.position.y, slideSprite.CurrentSprite.name == "ending3"? -0.1875f:0f, slideSprite.CurrentSprite.name == "ending3"? 2.5625f: 2f);
		slideSprite.transform.position = new Vector3(0f, clampedPositionY, 0f);
	}

	IEnumerator EndingCutScene()
	{
		yield return new WaitForSeconds(1f);

		slideSprite.SetSprite("ending1");
		panningSpeed = 0.33f;
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["avgn2_ending1"], true));
		yield return StartCoroutine(DialogueScript.instance.WaitForText());

		slideSprite.transform.position = new Vector3(0f, 2f, 0f);
		slideSprite.SetSprite("ending2");
		panningSpeed = -0.33f;
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["avgn2_ending2"], true));
		yield return StartCoroutine(DialogueScript.instance.WaitForText());
		if(goodEnding)
		{
			slideSprite.SetSprite("ending3");
			// Starts at the top of its range and pans down: 2.75 units at 0.6 per second reaches
			// the bottom in about 4.6 seconds.
			slideSprite.transform.position = new Vector3(0f, 2.5625f, 0f);
			panningSpeed = -0.6f;
			DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["avgn2_ending3a"], true));
		}
		else
		{
			slideSprite.SetSprite("ending4");
			slideSprite.transform.position = new Vector3(0f, 0f, 0f);
			panningSpeed = 0f;
			DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["avgn2_ending3b"], true));
		}
		yield return StartCoroutine(DialogueScript.instance.WaitForText());

		if(goodEnding)
		{
			slideSprite.SetSprite("intro6");
			panningSpeed = 0f;
			slideSprite.transform.position = new Vector2(0f, 1.4375f);
			DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["avgn2_ending4"], true));
			yield return StartCoroutine(DialogueScript.instance.WaitForText());
		}

		// Volume drops fadeOutSpeed per second, so at 0.5 a full-volume fade takes two seconds; an
		// ok press sets it to 0 so the loop ends at its next check.
		while(musicPlayer.volume > 0)
		{
			if(slideSprite.gameObject.activeSelf)
			{
				Color color = slideSprite.color;
				color.a -= fadeOutSpeed * Time.deltaTime;
				slideSprite.color = color;
			}
			musicPlayer.volume -= fadeOutSpeed*Time.deltaTime;
			if(ReadControls.okPress)
				musicPlayer.volume = 0;
			yield return null;
		}

		Destroy(MusicPlayer.instance.gameObject);
		GameControl.StartNewLevel ();
		GameControl.GoToScene("End Credits", GameControl.Transition.none);
	}
}
