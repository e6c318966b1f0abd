/*
 * Adds downward velocity of gravityScale/100 to the Rigidbody2D every physics step.
 */
using UnityEngine;

public class ArtificialGravity : MonoBehaviour
{
	public float gravityScale;
	private Rigidbody2D body;
	
	void Awake ()
	{
		body = GetComponent<Rigidbody2D> ();
	}
	
	void FixedUpdate ()
	{
		body.velocity += Vector2.down * gravityScale / 100;
	}
}
