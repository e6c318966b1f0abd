/*
 * Sends OnPunched up the hierarchy of any solid, non-Player collider entering this trigger,
 * spawning particleExplosion if set. With onlyOnScreen it only reacts inside the camera's active
 * rect, and active turns it off entirely.
 */
using UnityEngine;

public class PunchScript : MonoBehaviour
{
	public GameObject particleExplosion;
	public bool onlyOnScreen;
	public bool active = true;
	
	void OnTriggerEnter2D (Collider2D collider)
	{
		if (active && !collider.isTrigger && collider.gameObject.tag != "Player")
		{
			if (!onlyOnScreen || CameraScript.mainCamera.activeRect.Contains(collider.transform.position))
			{
				if (particleExplosion != null)
					Instantiate(particleExplosion, transform.position, transform.rotation);
			
				collider.gameObject.SendMessageUpwards("OnPunched", gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
