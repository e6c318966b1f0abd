/*
 * Picks the death count and play time from one of three GameControl totals by the avgn1 and
 * finalTower flags and writes them to the text meshes. A coroutine then scrolls this object upward
 * until youAreAwesome reaches a set height, waits, and loads the next scene.
 */
using UnityEngine;
using System.Collections;

public class Credits : MonoBehaviour
{
	public float scrollSpeed;
	public Transform youAreAwesome;
	public tk2dTextMesh time;
	public tk2dTextMesh deaths;
	public float totalPlayTime;
	public bool avgn1;
	public bool finalTower;
	int totalDeaths;

	void Start()
	{
		if(avgn1)
		{
			totalDeaths = GameControl.avgn1totalDeaths;
			totalPlayTime = GameControl.avgn1TotalPlayTime;
		}
		else if(finalTower)
		{
			totalDeaths = GameControl.towerTotalDeaths;
			totalPlayTime = GameControl.towerTotalPlayTime;
		}
		else
		{
			totalDeaths = GameControl.deaths;
			totalPlayTime = GameControl.totalPlayTime;
		}
		
		// Formats seconds as hours:minutes:seconds, e.g. 3725.5 gives 1:02:05.50.
		time.text = Mathf.FloorToInt(totalPlayTime / 3600).ToString() + ":" + Mathf.FloorToInt(totalPlayTime / 60 % 60).ToString("00") + ":" + (totalPlayTime % 60).ToString("00.00");
		deaths.text = LocalizedText.strings["death_count"] + ": " + totalDeaths.ToString();

		StartCoroutine(EndCredits());
	}


	IEnumerator EndCredits()
	{
		yield return new WaitForSeconds(1f);

		// The stop height is 5.6875 for the final tower and 0 otherwise.
		while(youAreAwesome.position.y < (finalTower ? 5.6875f : 0f))
		{
			Vector3 pos = transform.position;
			pos.y += scrollSpeed * Time.deltaTime;
			transform.position = pos;
			yield return null;
		}
		yield return new WaitForSeconds(5f);

		GameControl.StartNewLevel();
		// The tower unlock happens once, only after the avgn1 credits with avgn2 already beaten;
		// this branch keeps the music player alive.
		if(avgn1 && GameControl.avgn2Beaten && !GameControl.unlockedTower)
		{
			GameControl.unlockedTower = true;
			GameControl.GoToScene("Tower Unlocked", GameControl.Transition.pixelate);
		}
		else
		{
			Destroy(MusicPlayer.instance.gameObject);
			GameControl.GoToScene(avgn1 || finalTower ? "Game Select" : "Post Credits", GameControl.Transition.pixelate);
		}
	}

}
