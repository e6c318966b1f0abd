using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HealthCounterScript : MonoBehaviour 
{
	// This is the script the health bar uses to keep track of and update the player's HP.
	public List<tk2dSprite> healthIcons = new List<tk2dSprite>(); // Actual list.
	public tk2dSprite healthIcon; // What icon should be placed down. (BEER)
	public float spacing; // What should be the spacing between each health icon?

	int numberOfBottles; // This gets incremented in the Update function until the number of beers on screen
						// is equal to how many should be displayed.

	bool iconIsFlashing; // If the player is at 1 health, the health icon flashes, this prevents it from flickering back.

	void Start ()
	{
		// The template icon counts as the first slot, and spawned copies line up after it.
		healthIcons.Add(healthIcon);
	}

	void Update ()
	{
		// On difficulty 0 or 1 each icon stands for 2 HP; on higher difficulties each icon is 1
		// HP.
		if(GameControl.difficulty <= 1)
		{
			// Displaying the half-beers means the HP is rounded up, i.e. 5 HP = 3 Beers, 9 HP = 5 Beers.
			numberOfBottles = Mathf.CeilToInt(GameControl.playerHealth / 2f);
		} else {
			numberOfBottles = GameControl.playerHealth;
		}

		while(healthIcons.Count < numberOfBottles)
		{
			// Spawn another beer next to the others.
			Vector2 spawnPosition = new Vector2(transform.position.x + healthIcons.Count * (spacing * GameControl.pixelSize), transform.position.y);
			tk2dSprite newIcon = (tk2dSprite)Instantiate(healthIcon, spawnPosition, transform.rotation);
			newIcon.transform.parent = transform;

			healthIcons.Add(newIcon);
		}

		while(healthIcons.Count > numberOfBottles)
		{
			// Remove a beer.
			Destroy(healthIcons[healthIcons.Count - 1].gameObject);
			healthIcons.RemoveAt(healthIcons.Count - 1);
		}

		// At one icon the flashing starts once, and iconIsFlashing stops it from starting again
		// each frame.
		if(numberOfBottles == 1 && !iconIsFlashing)
		{
			// Start flashing because we are at 1 HP left! Oh no! Hurry!
			StartCoroutine(flashHealth());
		}

		for(int i = 0; i < healthIcons.Count; i++)
		{
			// Display the full beer because we might have a half beer displayed because
			// we removed a half beer because we got hurt.
			healthIcons[i].SetSprite("beer");
		}

		// An odd HP turns the last icon into a half, so 5 HP shows two full icons and one half.
		if(GameControl.difficulty <= 1 && GameControl.playerHealth % 2 == 1)
			// If we have half a beer, display it.
			healthIcons[numberOfBottles - 1].SetSprite("halfbeer");
	}


	public IEnumerator flashHealth()
	{
		// Flashing only runs while HP is exactly 1. On the lower difficulties one icon can stand
		// for 2 HP, so it won't flash then.
		while(GameControl.playerHealth == 1)
		{
			iconIsFlashing = true; // This prevents the Update function from interfering with our flashing.
			yield return new WaitForSeconds(0.2f); // Idle
			if(healthIcons.Count == 1)
			{
				// Toggle the visibility of the health icon.
				healthIcons[0].gameObject.SetActive(!healthIcons[0].gameObject.activeSelf);
			}
		}

		// We're over 1 HP now, do not flash and keep health icons on.
		iconIsFlashing = false;
		foreach(tk2dSprite go in healthIcons)
			go.gameObject.SetActive(true);
	}
		
}
