/*
 * Destroys the laser as soon as no camera renders it.
 */
using UnityEngine;

public class SharkLaser : MonoBehaviour 
{
	void OnBecameInvisible ()
	{
		Destroy(gameObject);
	}
}
