using UnityEngine;
using System.Collections;
using DigitalGlitches;

public class InventoryBox : MonoBehaviour 
{
	public static InventoryBox instance;
	public tk2dSprite itemSprite;
	public enum Item {None, Rocks, SMDC, GlitchGremlin, Keg, FBomb};
	public Item currentItem;
	public static Item carryOverItem;
	public tk2dTextMesh ammoCounter;
	public int ammo;
	public static int carryOverAmmo;
	public Rigidbody2D rockPrefab;
	public Rigidbody2D fBombPrefab;
	public AudioClip useKegSound;
	public AudioClip healthRecoverSound;
	AudioSource sounds;
	public int ammoLast = 9999;
	bool iconIsFlashing;

	public GameObject gremlin;

	public GameObject smdc;

	public tk2dSprite key;

	void Awake()
	{
		if(instance != null && instance != this)
			Destroy(gameObject);
		else
			instance = this;

		sounds = GetComponent<AudioSource>();

		// An item saved by CarryOverItem before a scene change is restored once, and the static is
		// cleared so it can't come back again.
		if(carryOverItem != Item.None)
		{
			currentItem = carryOverItem;
			carryOverItem = Item.None;
			ammo = carryOverAmmo;
			carryOverAmmo = 0;
		}
	}

	public void CarryOverItem()
	{
		carryOverItem = currentItem;
		carryOverAmmo = ammo;
	}

	// Update is the game logic of the inventory item, it displays the icon of the current item in the
	// inventory, it allows the player to throw the inventory item.
	// it displays the sprites of the appropriate item, it throws the item when pressed, activates
	// the item if needed, it flickers the item (boxes).
	void Update ()
	{
		// The counter text is rebuilt only when ammo changes. Starting ammoLast at 9999 forces the
		// first update.
		if(ammo != ammoLast)
		{
			ammoCounter.text = ammo.ToString();
		}
		ammoLast = ammo;

		// While FlashIcon is running it controls the icon's visibility, so it is not forced on
		// here.
		if(!iconIsFlashing)
			itemSprite.gameObject.SetActive(true);

		// Set the image to the respective sprite in the atlas.
		switch(currentItem)
		{
		case Item.None:
			itemSprite.gameObject.SetActive(false);
			break;
		case Item.Rocks:
			itemSprite.SetSprite("inventory-rocks");
			break;
		case Item.SMDC:
			itemSprite.SetSprite("inventory-smdc");
			break;
		case Item.GlitchGremlin:
			itemSprite.SetSprite("inventory-gremlin");
			break;
		case Item.Keg:
			itemSprite.SetSprite("inventory-keg");
			break;
		case Item.FBomb:
			itemSprite.SetSprite("inventory-fbomb");
			break;
		}

		// The key shows white when held and turns fully transparent when not.
		key.color = PlayerScript.instance.hasKey ? Color.white : Color.clear;

		// Pressing Y will allow the player to use the inventory item.
		if(ReadControls.yPress && !PlayerScript.instance.isDead && PlayerScript.instance.state != PlayerScript.State.CutScene
		&& !GameControl.gamePaused && ammo > 0)
		{
			// The action depends on the type of item.
			switch(currentItem)
			{
			case Item.None:
				break;
			case Item.Rocks:
				ThrowRock();
				ammo--;
				break;
			case Item.Keg:
				// Drink my keg to refill my health.
				if(GameControl.playerHealth < GameControl.maxHealth)
				{
					StartCoroutine(RefillHealth());
					ammo--;
				}
				else if(Application.platform != RuntimePlatform.PSM)
					DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["keg-full"]));
				break;
			case Item.FBomb:
				ThrowBomb();
				ammo--;
				break;
			case Item.GlitchGremlin:
				// A gremlin can't be used while a glitch is already running, so effects never
				// stack.
				if(!EnemyScript.glitching)
				{
					StartCoroutine(GlitchTime());
					ammo--;
				}
				else
					DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["gremlin-0"]));
				break;
			case Item.SMDC:
                StartCoroutine(MechaChrist());
				ammo--;
				break;
			}
		}

		// If we used up all of our items, we don't have an item no more.
		if(ammo <= 0)
		{
			currentItem = Item.None;
		}

		// Flicker the icon if in critical status.
		if(GameControl.playerHealth == 1 && currentItem == Item.Keg && !iconIsFlashing)
		{
			StartCoroutine(FlashIcon());
		}
	}

	// It's raining and it's not my rocks.
	void ThrowRock()
	{
		Vector3 spawnPosition = PlayerScript.instance.transform.position;
        float direction = PlayerScript.instance.reverseGravity ? -1f : 1f;
        // The spawn point is one unit toward the player's head, which follows reversed gravity.
        spawnPosition.y += direction;
		// Rocks spawn behind the facing direction, while bombs spawn in front of it.
		spawnPosition.x -= PlayerScript.instance.facingDirection * 0.25f;
		Instantiate(rockPrefab, spawnPosition, transform.rotation);
	}

    // throws an explosive
	void ThrowBomb()
	{
		Vector3 spawnPosition = PlayerScript.instance.transform.position;
        float direction = PlayerScript.instance.reverseGravity ? -1f : 1f;
		spawnPosition.y += direction;
		spawnPosition.x += PlayerScript.instance.facingDirection * 0.25f;
		Instantiate(fBombPrefab, spawnPosition, transform.rotation);

		GameControl.fBombsThrown++;
		// The check uses ==, so the achievement unlocks once, on the hundredth bomb.
		if(GameControl.fBombsThrown == 100)
		{
			Achievements.instance.UnlockAchievement("FBOMBS");
		}
	}

	// KEG! Heals you automatically, one at a time.
	IEnumerator RefillHealth()
	{
		// The gap is fixed at use time; the refill gives one HP every 0.25 seconds and stops at
		// death or at maximum health.
		float amountToRefill = GameControl.maxHealth - GameControl.playerHealth;
		sounds.PlayOneShot(useKegSound);
		// Flicker outline purple! KEG!
		PlayerScript.instance.SendMessage("FlickerOutline", 18, SendMessageOptions.DontRequireReceiver);
		while(GameControl.playerHealth < GameControl.maxHealth && amountToRefill > 0)
		{
			if(GameControl.playerHealth <= 0)
				yield break;
			GameControl.playerHealth++;
			amountToRefill -= 1;
			sounds.PlayOneShot(healthRecoverSound);
			yield return new WaitForSeconds(0.25f);
		}
	}

	public IEnumerator FlashIcon()
	{
		while(GameControl.playerHealth == 1 && currentItem == Item.Keg)
		{
			iconIsFlashing = true;
			yield return new WaitForSeconds(0.15f);
			itemSprite.gameObject.SetActive(!itemSprite.gameObject.activeSelf);
		}
		iconIsFlashing = false;
		// After flashing the icon is shown again only if an item is still held.
		itemSprite.gameObject.SetActive(currentItem != Item.None);
	}

	public IEnumerator GlitchTime()
	{
		// Spawns the glitch gremlin on the camera and glitches the enemies for a few seconds.
		Instantiate(gremlin, Camera.main.transform.position + new Vector3(-12f, -3f, 10f), Quaternion.identity, Camera.main.transform);
		CameraGlitch glitchScript = Camera.main.GetComponent<CameraGlitch>();
		EnemyScript.glitching = true;
		glitchScript.enabled = true;
		yield return new WaitForSeconds(5f);
		EnemyScript.glitching = false;
		glitchScript.enabled = false;
	}

    public IEnumerator MechaChrist()
    {
        Instantiate(smdc, Camera.main.transform.position + new Vector3(-14f, -3.8f, 10f), Quaternion.identity, Camera.main.transform);
        CameraScript.mainCamera.ScreenShake(0.4f, 40f, 2.05f);
        // The attack flag turns on 0.25 seconds after spawning and stays on for 1.8 seconds.
        yield return new WaitForSeconds(0.25f);
        EnemyScript.smdcAttacking = true;
        yield return new WaitForSeconds(1.8f);
        EnemyScript.smdcAttacking = false;
    }

    /// <summary>
    /// Both static flags are reset on a scene load, since a coroutine cut short could leave them
    /// on.
    /// </summary>
    void OnLevelWasLoaded(int level)
	{
		EnemyScript.glitching = false;
		EnemyScript.smdcAttacking = false;
	}


}
