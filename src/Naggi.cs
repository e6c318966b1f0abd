/*
 * A companion that waits until the player is more than 4 units to its right, then eases toward
 * followObject plus offset, faces the player and flickers its effects. Its timer runs only while
 * active, so the hitbox stays off for the first 3 seconds after activation. NaggiShot sets the
 * shared dead flag and replaces the dialogue.
 */
using UnityEngine;

public class Naggi : MonoBehaviour
{
	public bool active;

	public float flyingSpeed;

	public Transform followObject;

	public Vector2 offset;

	public Transform effects;

	/// <summary>
	/// Static so other scripts can read it; Start resets it for each new instance.
	/// </summary>
	public static bool dead;

	public Collider2D hitbox;

	private float timer;

	private void Start()
	{
		dead = false;
		hitbox.enabled = false;
	}

	private void Update()
	{
		if (active)
		{
			timer += Time.deltaTime;
		}
		if (!hitbox.enabled && timer >= 3f)
		{
			hitbox.enabled = true;
		}
		if (!active && transform.position.x < PlayerScript.instance.transform.position.x - 4f)
		{
			active = true;
		}
		if (active)
		{
			transform.position = Vector2.Lerp(transform.position, (Vector2)followObject.position + offset, flyingSpeed * Time.deltaTime);
			transform.localScale = ((transform.position.x > PlayerScript.instance.transform.position.x) ? new Vector3(-1f, 1f, 1f) : new Vector3(1f, 1f, 1f));
			if (!GameControl.options.noFlicker && !GameControl.gamePaused)
			{
				float scale = Random.Range(0.9f, 1.1f);
				effects.transform.localScale = new Vector3(scale, scale, 1f);
			}
		}
	}

	public void NaggiShot()
	{
		dead = true;
		DialogueScript.instance.ClearText();
		// English shows a fixed line here, while every other language reads tut1-18.
		DialogueScript.instance.DisplayText((GameControl.language == "english") ? new Dialogue("Fuck tutorials! You want to hold MY hand through a game? I'm the fuckin NERD!!") : new Dialogue(LocalizedText.strings["tut1-18"]));
	}
}
