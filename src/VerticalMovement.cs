/*
 * Moves down at ySpeed; with a negative ySpeed it rises and, if destroyOffTop is set, is removed
 * one unit above the camera.
 */
using UnityEngine;

public class VerticalMovement : MonoBehaviour
{
	public float ySpeed;

	public bool destroyOffTop;

	private void Update()
	{
		Vector3 position = transform.position;
		position.y -= ySpeed * Time.deltaTime;
		transform.position = position;
		if (destroyOffTop && transform.position.y >= CameraScript.mainCamera.bounds.yMax + 1f)
		{
			Destroy(gameObject);
		}
	}
}
