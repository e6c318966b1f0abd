/*
 * Plays the first game's ending. The slide starts transparent and fades in together with the
 * music, then steps through dialogue slides, each waiting on DialogueScript.WaitForText. It then
 * fades both out and loads the AVGN1 credits scene. Nothing pans or clamps the slide here, so the
 * positions set in the coroutine stay fixed.
 */
using UnityEngine;
using System.Collections;

public class EndingAVGN1 : MonoBehaviour {
	
	public tk2dSprite slideSprite;
	
	public AudioSource musicPlayer;
	public float fadeOutSpeed;

	void Start()
	{
		slideSprite.color = Color.clear;
		StartCoroutine(EndingCutScene());
	}
	
	IEnumerator EndingCutScene()
	{
		Achievements.instance.UnlockAchievement("BEATAVGN1");
		yield return new WaitForSeconds(3f);
		// Volume starts at 0 before Play so the track fades in with the slide.
		musicPlayer.volume = 0;
		musicPlayer.Play();
		while(slideSprite.color.a < 1)
		{
			// Alpha climbs by deltaTime per frame, reaching 1 in about one second; volume follows
			// alpha.
			slideSprite.color = new Color(1,1,1, Mathf.MoveTowards(slideSprite.color.a, 1, Time.deltaTime));
			musicPlayer.volume = slideSprite.color.a;
			yield return null;
		}
		// Sets exact final values after the loop ends.
		musicPlayer.volume = 1f;
		slideSprite.color = Color.white;
		slideSprite.SetSprite("avgn1ending1");
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["avgn1_ending1"], true));
		yield return StartCoroutine(DialogueScript.instance.WaitForText());
		slideSprite.transform.position = new Vector3(0f, 2f, 0f);
		slideSprite.SetSprite("avgn1ending2");
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["avgn1_ending2"], true));
		yield return StartCoroutine(DialogueScript.instance.WaitForText());
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["avgn1_ending3"], true));
		yield return StartCoroutine(DialogueScript.instance.WaitForText());
		DialogueScript.instance.DisplayText(new Dialogue("...", true));
		yield return StartCoroutine(DialogueScript.instance.WaitForText());

		slideSprite.SetSprite("avgn1intro1");
		slideSprite.transform.position = new Vector2(0f, 1.4375f);
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["avgn1_ending4"], true));
		yield return StartCoroutine(DialogueScript.instance.WaitForText());

		// Same fade as the other ending: an ok press zeroes the volume to skip ahead.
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
		GameControl.GoToScene("End Credits AVGN1", GameControl.Transition.none);
	}
}
