using UnityEngine;

/// <summary>
/// A projectile that circles, radius circleSize from phase circleStartPoint, about a centre that
/// travels along its right, which draws a spiral. It is destroyed once it leaves the screen.
/// </summary>
public class SpiralMovement : MonoBehaviour
{
	public float circleSize;
	public float circleStartPoint;
	public float speed = 4f;
	public float circleSpeed = 8f;

	Vector3 centre;
	float phase;

	void Start()
	{
		centre = transform.position;
		phase = circleStartPoint;
	}

	void Update()
	{
		centre += transform.right * speed * Time.deltaTime;
		phase += circleSpeed * Time.deltaTime;
		transform.position = centre + new Vector3 (Mathf.Cos (phase), Mathf.Sin (phase), 0) * circleSize;
	}

	void OnBecameInvisible()
	{
		Destroy (gameObject);
	}
}
