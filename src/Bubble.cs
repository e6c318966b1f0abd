/*
 * Raises an object at upSpeed with a sine sway around its starting x, and destroys it once it is
 * 32 units above its start.
 */
using UnityEngine;

public class Bubble : MonoBehaviour
{
	public float upSpeed;
	public float leftRightSpeed, leftRightAmt;
	float xCenter, timer, yStart;
	
	void Start ()
	{
		xCenter = transform.position.x;
		yStart = transform.position.y;
	}
	
	void Update ()
	{
		Vector3 v = transform.position;
		
		v.y += upSpeed * Time.deltaTime;
		// The xCenter term offsets the phase, so bubbles at different x positions sway out of
		// step.
		v.x = xCenter + Mathf.Sin (xCenter * 2f + timer * leftRightSpeed) * leftRightAmt;
		
		transform.position = v;
		
		timer += Time.deltaTime;
		
		if (transform.position.y >= yStart + 32) {
			Destroy (gameObject);
		}
	}
}
