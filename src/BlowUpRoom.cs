/*
 * StartRocketScene waits half a second, shows one rabbit dialogue line in dialogueColour, and
 * activates rabbitOnRocket once WaitForText finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlowUpRoom : MonoBehaviour {

	public GameObject rabbitOnRocket;

	public Color dialogueColour;

	public void StartRocketScene()
	{
		StartCoroutine(RocketScene());
	}

	IEnumerator RocketScene()
	{
		yield return new WaitForSeconds(0.5f);
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_rabbit"], dialogueColour, LocalizedText.strings["rabbit-14"]));
		yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
		rabbitOnRocket.SetActive(true);
	}
}
