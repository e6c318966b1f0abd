using UnityEngine;

public class VerticalMovement : MonoBehaviour
{
	public float ySpeed;

	public bool destroyOffTop;

	private void Update()
	{
		Vector3 position = base.transform.position;
		// Positive ySpeed moves down; destroyOffTop only applies with a negative ySpeed.
		position.y -= ySpeed * Time.deltaTime;
		base.transform.position = position;
		// Removed one unit above the camera's top edge so it is fully off screen first.
		if (destroyOffTop && base.transform.position.y >= CameraScript.mainCamera.bounds.yMax + 1f)
		{
			Object.Destroy(base.gameObject);
		}
	}
}
