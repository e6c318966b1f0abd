/*
 * Ends a level: on player contact it saves, pins the clear screen to the camera, shows it, and
 * removes itself.
 */
using UnityEngine;

public class LevelEndTrigger : MonoBehaviour
{
	public GameObject clearScreen;

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "Player")
		{
			GameControl.Save();
			clearScreen.transform.position = CameraScript.mainCamera.transform.position;
			clearScreen.transform.parent = CameraScript.mainCamera.transform;
			clearScreen.SetActive(true);
			Destroy(gameObject);
		}
	}
}
