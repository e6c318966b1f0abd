/*
 * ExplodeScreen optionally spawns an enemy explosion here and hides the sprite. It then starts
 * Splode, which schedules the scene load and spawns explosions at random points of the camera's
 * active rect until that load happens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FullScreenExplosion : MonoBehaviour 
{
	public GameObject explosion;
	public float timeBetweenExplosions;
	public AudioClip[] explosionSounds;
	public string stageToLoad;
	public float timeBeforeStageLoad;
	public GameObject enemyExplosion;
	public tk2dSprite sprite;

	public void ExplodeScreen()
	{
		if(enemyExplosion != null)
		{
			Instantiate(enemyExplosion, transform.position, Quaternion.identity);
			sprite.color = Color.clear;
		}
		StartCoroutine(Splode());
		
	}

	IEnumerator Splode()
	{
		StartCoroutine(GoToSceneIn(timeBeforeStageLoad));
		while(true)
		{
			Vector2 spawnPos = new Vector2();
			Rect activeRect = CameraScript.mainCamera.activeRect;
			spawnPos.x = Random.Range(activeRect.xMin, activeRect.xMax);
			spawnPos.y = Random.Range(activeRect.yMin, activeRect.yMax);
			GameObject spawnedExplode = Instantiate(explosion, spawnPos, transform.rotation) as GameObject;
			// Faster bursts get bigger explosions. When the interval is under 0.1 s, the scale is
			// 1 to 7 times; otherwise it is 1 to 3 times.
			float randomScale = timeBetweenExplosions < 0.1f ? 7f : 3f;
			spawnedExplode.transform.localScale *= Random.Range(1, randomScale);
			// The integer range 0 to 2 gives one chance in three of playing a random explosion
			// sound.
			if(Random.Range(0,3) == 1)
				spawnedExplode.GetComponent<AudioSource>().PlayOneShot(explosionSounds[Random.Range(0, explosionSounds.Length)]);
			CameraScript.mainCamera.ScreenShake(0.2f, 20f, 0.15f);
			yield return new WaitForSeconds(timeBetweenExplosions);
		}
	}

	IEnumerator GoToSceneIn(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		GameControl.GoToScene(stageToLoad, GameControl.Transition.pixelate);
	}
}
