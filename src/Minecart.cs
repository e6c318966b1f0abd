/*
 * Lets the player mount a minecart by touching it: the cart is parented to the player, the player
 * enters Cart state and the camera locks onto the cart. The static currentMinecart marks the
 * mounted cart, so every other cart hides and stops colliding. All carts unparent and reset when
 * the player leaves Cart state.
 */
using UnityEngine;

public class Minecart : MonoBehaviour
{
	public Vector2 offset;
	public AudioClip mountSound;

	public float flyingSpeed;

	public static Minecart currentMinecart;

	Collider2D hitBox;
	Renderer theRenderer;
	
	void Start ()
	{
		hitBox = GetComponent<BoxCollider2D>();
		theRenderer = GetComponent<Renderer>();
	}

	void Update ()
	{
		// Every cart runs this, so leaving Cart state clears currentMinecart and unparents each
		// cart.
		if (PlayerScript.instance.state != PlayerScript.State.Cart)
		{
			currentMinecart = null;
			transform.parent = null;
		}
		else if (currentMinecart == this && transform.parent == PlayerScript.instance.transform)
		{
			transform.localPosition = Vector3.zero;
		}

		// Hit boxes are off on all carts while one is mounted, including the mounted one, so
		// touching cannot mount again.
		hitBox.enabled = (currentMinecart == null);
		theRenderer.enabled = currentMinecart == this || currentMinecart == null;
	}

	void OnCollisionEnter2D ()
	{
		if (transform.parent != PlayerScript.instance.transform)
		{
			SoundEffectPlayer.instance.Play(mountSound, true);
			PlayerScript.instance.SendMessage("FlickerOutline", 6);
			
			transform.parent = PlayerScript.instance.transform;
			PlayerScript.instance.state = PlayerScript.State.Cart;
			
			CameraScript.mainCamera.currentMode = CameraScript.CameraMode.ConnectToObject;
			CameraScript.mainCamera.lockToObject = transform;

			PlayerScript.instance.shmupSpeed = flyingSpeed;
			CameraScript.mainCamera.autoScrollSpeed.x = flyingSpeed;

			currentMinecart = this;
		}
	}
} 
