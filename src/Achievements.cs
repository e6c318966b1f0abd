using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Unlocks achievements by id, once each. No platform service is in the game, so an unlock is
/// logged. The checks below look at GameControl's progress and unlock through the same path.
/// </summary>
public class Achievements : MonoBehaviour
{
	public static Achievements instance;

	HashSet<string> unlocked = new HashSet<string> ();

	void Awake()
	{
		DontDestroyOnLoad (gameObject);
	}

	public void UnlockAchievement(string id)
	{
		if (string.IsNullOrEmpty (id) || !unlocked.Add (id))
			return;
		Debug.Log ("Achievement unlocked: " + id);
	}

	/// <summary>
	/// A beaten campaign whose completed levels were all cleared without a death: worlds 0-6 for
	/// the main campaign, 7-8 for the second.
	/// </summary>
	public void PerfectAchievement()
	{
		if (GameControl.avgn2Beaten && AllPerfect (0, 6))
			UnlockAchievement ("PERFECTAVGN2");
		if (GameControl.avgn1Beaten && AllPerfect (7, 8))
			UnlockAchievement ("PERFECTAVGN1");
	}

	bool AllPerfect(int firstWorld, int lastWorld)
	{
		for (int world = firstWorld; world <= lastWorld; world++)
		{
			for (int stage = 0; stage < GameControl.levelsCompleted.GetLength (1); stage++)
			{
				if (GameControl.levelsCompleted [world, stage] && !GameControl.perfectLevels [world, stage])
					return false;
			}
		}
		return true;
	}

	public void AllCharacters()
	{
		foreach (bool character in GameControl.avgn1Characters)
		{
			if (!character)
				return;
		}
		UnlockAchievement ("ALLCHARACTERS");
	}

	public void AllFutureNerds()
	{
		foreach (bool nerd in GameControl.futureNerds)
		{
			if (!nerd)
				return;
		}
		UnlockAchievement ("FUTURENERDS");
	}

	/// <summary>
	/// Runs on every scene change, so progress made before an achievement existed still counts.
	/// </summary>
	public void CheckMajorAchievements()
	{
		if (GameControl.avgn2Beaten)
			UnlockAchievement ("BEATAVGN2");
		if (GameControl.avgn1Beaten)
			UnlockAchievement ("BEATAVGN1");
		if (GameControl.unlockedTower)
			UnlockAchievement ("TOWERUNLOCKED");
		if (GameControl.upgrade_PowerGlove && GameControl.upgrade_ProPad && GameControl.upgrade_Cape && GameControl.upgrade_LaserScope && GameControl.upgrade_SuperScope && GameControl.upgrade_Loafers)
			UnlockAchievement ("ALLUPGRADES");
		if (GameControl.avgn1Beaten && GameControl.avgn2Beaten && AllNerdCarts ())
			UnlockAchievement ("ALLNERDCARTS");
	}

	// Every completed level has its four NERD carts.
	bool AllNerdCarts()
	{
		for (int world = 0; world < GameControl.levelsCompleted.GetLength (0); world++)
		{
			for (int stage = 0; stage < GameControl.levelsCompleted.GetLength (1); stage++)
			{
				if (!GameControl.levelsCompleted [world, stage])
					continue;
				for (int cart = 0; cart < 4; cart++)
				{
					if (!GameControl.nerdCarts [world, stage, cart])
						return false;
				}
			}
		}
		return true;
	}
}
