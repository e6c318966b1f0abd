/*
 * Destroys the projectile as soon as it leaves the camera's active rect.
 */
using UnityEngine;

public class ProjectileBasics : MonoBehaviour {

	private void Start () {}

	private void Update () {
		if (!CameraScript.mainCamera.activeRect.Contains (transform.position)) {
			Destroy (gameObject);
		}
	}
}
