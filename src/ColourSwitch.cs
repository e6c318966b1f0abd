/*
 * Pressing this switch sets the static colourized and colourVisible flags for a timed window.
 * These flags also drive this switch's on state and turn off the grayscale effect while colour is
 * visible. counterSound ticks once a second and then faster near the end, after which both flags
 * clear and offSound plays.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.ImageEffects;

public class ColourSwitch : Switch {
	
	public Grayscale grayscale;
	public int seconds = 10;
	public AudioClip counterSound;
	public AudioClip offSound;
	
	public static bool colourized;
	public static bool colourVisible;
	
	void Start()
	{
		colourized = false;
		colourVisible = false;
	}
	
	public override void Update()
	{
		base.Update();
		
		on = colourized;
		
		grayscale.enabled = !colourVisible;
	}
	
	void OnSwitchPressed()
	{
		StartCoroutine(Colourize());
	}
	
	IEnumerator Colourize()
	{
		// A press while the window is already running exits at once, so the window is not
		// extended.
		if (colourized) yield break;
		
		colourized = true;
		colourVisible = true;
		
		yield return new WaitForSeconds(1);
		
		// With seconds at 10, the window is a 1 s delay, then 5 one-second ticks, then 4 ticks at
		// 0.5 s, 4 at 0.25 s and 8 at 0.125 s, for 10 s in total.
		for (int i = 0; i < seconds - 5; i++)
		{
			GetComponent<AudioSource>().PlayOneShot(counterSound);
			yield return new WaitForSeconds(1);
		}

		for (int i = 0; i < 4; i++)
		{
			GetComponent<AudioSource>().PlayOneShot(counterSound);
			yield return new WaitForSeconds(0.5f);
		}
		
		for (int i = 0; i < 4; i++)
		{
			GetComponent<AudioSource>().PlayOneShot(counterSound);
			yield return new WaitForSeconds(0.25f);
		}
		
		for (int i = 0; i < 8; i++)
		{
			GetComponent<AudioSource>().PlayOneShot(counterSound);
			yield return new WaitForSeconds(0.125f);
			if (!GameControl.options.noFlicker) colourVisible = !colourVisible;
		}
		
		colourized = false;
		colourVisible = false;
		
		GetComponent<AudioSource>().PlayOneShot(offSound);
	}
}
