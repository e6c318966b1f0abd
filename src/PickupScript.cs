/*
 * Base class for pickups. Start caches the sprites and body, makes an outline copy of the material
 * and flashes between the two. Hidden pickups are active only within revealDistance of the player
 * once the laser scope is owned. PickedUp runs once while the pickup is active and collectable: it
 * calls the subclass's Collected through SendMessage, plays the sound, spawns the effects, may
 * unlock an achievement and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class PickupScript : MonoBehaviour {
	
	public AudioClip collectSound;
	public GameObject[] collectionEffects;
	public bool cantCollect;
	public bool hidden;
	public float revealDistance = 6f;
	public bool active = true;
	private tk2dSprite[] sprites;
	private BoxCollider2D hitBox;
	private Rigidbody2D body;
	private Material normal;
	private Material invert;

	/// <summary>
	/// This field is static, so every hidden pickup shares one alpha. Any pickup's FixedUpdate
	/// rerolls it between 0.1 and 0.5, which makes hidden pickups shimmer.
	/// </summary>
	private static float translucency;
	private bool kinematicAtStart;

	public bool uninterruptableSound;
	public string unlockAchievement;

	// Use this for initialization
	public virtual void Start () {
		sprites = GetComponentsInChildren<tk2dSprite>();
		hitBox = GetComponent<BoxCollider2D>();
		body = GetComponent<Rigidbody2D>();

		if (normal == null)
		{
			normal = sprites[0].GetComponent<Renderer>().sharedMaterial;
			invert = Instantiate(normal);
			invert.shader = Shader.Find("Custom/WhiteOutline");
		}

		if (body != null)
		{
			kinematicAtStart = body.isKinematic;
		}

		StartCoroutine(FlashOutline());
	}
	
	// Update is called once per frame
	void Update () {
		if (hidden)
		{
			active = Vector2.Distance(transform.position, PlayerScript.instance.transform.position) <= revealDistance && GameControl.upgrade_LaserScope;

			if (body != null)
			{
				if (active)
				{
					body.isKinematic = kinematicAtStart;
				}
				else
				{
					// Inactive hidden bodies are made kinematic so they stay put; their starting
					// setting is restored once they are revealed.
					body.isKinematic = true;
				}
			}

			foreach (tk2dSprite s in sprites)
			{
				Color c = s.color;
			
				c.a = active ? translucency : 0;
			
				s.color = c;
			}
		}
	}

	void FixedUpdate()
	{	
		translucency = Random.Range(0.1f, 0.5f);
	}

	public void PickedUp()
	{
		if (active && !cantCollect)
		{
			// This is cleared first, so a second call before Destroy takes effect does nothing.
			active = false;
			
			PlayerScript.instance.SendMessage("FlickerOutline", 6, SendMessageOptions.DontRequireReceiver);
			
			SendMessage("Collected");

			if (uninterruptableSound){
				SoundEffectPlayer.instance.Play(collectSound, true);
			}
			else
			{
				PlayerScript.instance.GetComponent<AudioSource>().PlayOneShot(collectSound);
			}
			
			foreach (GameObject g in collectionEffects)
			{
				Instantiate (g, transform.position, Quaternion.identity);
			}

			if (unlockAchievement != "")
			{
				Achievements.instance.UnlockAchievement(unlockAchievement);
			}
			
			Destroy(gameObject);
		}
	}

	IEnumerator FlashOutline()
	{
		if (GameControl.options.noFlicker) yield break;

		while (true)
		{
			foreach (tk2dSprite s in sprites)
			{
				s.GetComponent<Renderer>().material = invert;
			}

			yield return new WaitForSeconds(GameControl.options.noFlicker ? 0.8f : 0.2f);

			foreach (tk2dSprite s in sprites)
			{
				s.GetComponent<Renderer>().material = normal;
			}

			yield return new WaitForSeconds(GameControl.options.noFlicker ? 0.8f : 0.2f);
		}
	}
}
