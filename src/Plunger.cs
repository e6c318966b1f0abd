using UnityEngine;
using System.Collections;

/// <summary>
/// The detonator at the end of a level. The player landing on it holds the player still
/// (onPlunger), pushes the plunger and blows the level up, then the stage-clear screen shows.
/// BlowUpLevel also works on its own: the final boss starts it as a last explosion.
/// </summary>
public class Plunger : MonoBehaviour
{
	public static bool onPlunger;
	public static bool levelJustBeaten;
	// True during the explosions, which silence other sounds.
	public static bool stageExploding;

	public GameObject clearScreen;
	public GameObject explosion;
	public AudioClip pushSound;
	public int explosions = 12;
	public float timeBetweenExplosions = 0.15f;

	bool pushed;

	void OnTriggerEnter2D(Collider2D other)
	{
		if (pushed || other.gameObject.tag != "Player")
			return;
		pushed = true;
		onPlunger = true;
		StartCoroutine (PushPlunger ());
	}

	IEnumerator PushPlunger()
	{
		AudioSource sounds = GetComponent<AudioSource> ();
		if (sounds != null)
			sounds.PlayOneShot (pushSound);
		tk2dSpriteAnimator anim = GetComponentInChildren<tk2dSpriteAnimator> ();
		if (anim != null)
			anim.Play ("plunger-push");
		yield return new WaitForSeconds (0.5f);
		yield return StartCoroutine (BlowUpLevel ());
		levelJustBeaten = true;
		// The clear screen follows the camera, as LevelEndTrigger shows it.
		GameControl.Save ();
		clearScreen.transform.position = CameraScript.mainCamera.transform.position;
		clearScreen.transform.parent = CameraScript.mainCamera.transform;
		clearScreen.SetActive (true);
	}

	/// <summary>
	/// Explosions at random points on screen, with a screen shake.
	/// </summary>
	public IEnumerator BlowUpLevel()
	{
		stageExploding = true;
		Rect area = CameraScript.mainCamera != null ? CameraScript.mainCamera.bounds : new Rect (transform.position.x - 10, transform.position.y - 5.625f, 20, 11.25f);
		if (CameraScript.mainCamera != null)
			CameraScript.mainCamera.ScreenShake (0.5f, 30f, explosions * timeBetweenExplosions);
		for (int i = 0; i < explosions; i++)
		{
			if (explosion != null)
				Instantiate (explosion, new Vector3 (Random.Range (area.xMin, area.xMax), Random.Range (area.yMin, area.yMax), 0), Quaternion.identity);
			yield return new WaitForSeconds (timeBetweenExplosions);
		}
		stageExploding = false;
	}
}
