/*
 * Game over screen: after a half-second pause, a confirm press, or reaching resetTime seconds
 * since scene load, calls GameControl.Reset.
 */
using UnityEngine;
using System.Collections;

public class GameOver : MonoBehaviour {

	public float resetTime;

	void Awake()
	{
		StartCoroutine(GameOverScreen());
	}

	IEnumerator GameOverScreen()
	{
		yield return new WaitForSeconds(0.5f);
		while(Time.timeSinceLevelLoad < resetTime)
		{
			if(ReadControls.aPress || ReadControls.bPress || ReadControls.start || Input.GetKeyDown(KeyCode.Return))
			{
				GameControl.Reset();
				yield break;
			}
			yield return null;
		}
		GameControl.Reset();
	}
}
