/*
 * A platform that rises at upSpeed and sinks at downSpeed while the player is parented to it. The
 * speed ramps by 5 per second only while it is on camera. It wraps from y 15 back to y -2.
 */
using UnityEngine;

public class Umbrella : MonoBehaviour
{
	public float upSpeed;

	public float downSpeed;

	private float currentUpSpeed;

	private float targetUpSpeed;

	private void Update()
	{
		if (PlayerScript.instance.transform.parent == transform)
		{
			targetUpSpeed = -downSpeed;
		}
		else
		{
			targetUpSpeed = upSpeed;
		}
		if (CameraScript.mainCamera.activeRect.Contains(transform.position))
		{
			currentUpSpeed = Mathf.MoveTowards(currentUpSpeed, targetUpSpeed, 5f * Time.deltaTime);
		}
		transform.Translate(Vector3.up * currentUpSpeed * Time.deltaTime);
		if (transform.position.y >= 15f)
		{
			Vector3 position = transform.position;
			position.y = -2f;
			transform.position = position;
		}
	}
}
