/*
 * Builds a playable level out of bare game objects. Level hands StartUp a builder that runs
 * BuildCore and then BuildLevel, and steps 31 frames before the test acts. BuildLevel fills the
 * protected fields player, cameraScript, floor and, for avgn1, heads, which tests then drive and
 * read. Enemy, Item and Dialogue build their object inactive and activate it only once the
 * script's fields are set, so the script wakes with them in place.
 */
using UnityEngine;

/// <summary>
/// A level as its scene holds it (R-level): StartUp's objects, the camera with CameraScript and a
/// tilemap, the music, a floor, and the player with every part PlayerScript reaches.
/// </summary>
public abstract class LevelRig : Rig
{
	protected PlayerScript player;
	protected CameraScript cameraScript;
	protected GameObject floor;
	protected CharacterHeads heads;

	/// <summary>
	/// Adds T on a new child named name; a tk2d sprite also gets a MeshRenderer with a material
	/// from the shader named Sprite, so it has something to draw with.
	/// </summary>
	protected static T Part<T>(GameObject parent, string name) where T : Component
	{
		var part = Child(parent, name).AddComponent<T>();
		if (part is tk2dBaseSprite)
			part.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Sprite"));
		return part;
	}

	/// <summary>
	/// A collider with no body: position is the world centre and size the full extent, so the
	/// floor, 200 by 2 at y -1, has its top at y 0.
	/// </summary>
	protected static GameObject Block(string name, Vector2 position, Vector2 size, string layer = "Default")
	{
		var block = new GameObject(name);
		block.layer = LayerMask.NameToLayer(layer);
		block.transform.position = position;
		block.AddComponent<BoxCollider2D>().size = size;
		return block;
	}

	/// <summary>The level is the first scene, so a restart of the stage builds it again.</summary>
	protected void Level(bool avgn1 = false)
	{
		// The whole level is made inside this callback, so each time it runs, player and the other
		// fields point at new objects; tests that restart the stage read PlayerScript.instance
		// instead.
		StartUp.Load(() => { StartUp.BuildCore(); BuildLevel(avgn1); });
		// By the end of these 31 frames the tests expect start-up finished and the player standing
		// on the floor.
		EngineHost.Step(31);
	}

	void BuildLevel(bool avgn1)
	{
		// Holds no tiles; it only gives a corner at (-20, -10) and a size of 200 by 40, and is
		// handed to cameraScript below.
		var tilemap = new GameObject("Tilemap").AddComponent<tk2dTileMap>();
		tilemap.transform.position = new Vector3(-20, -10, 0);
		tilemap.width = 200;
		tilemap.height = 40;
		floor = Block("Floor", new Vector2(0, -1), new Vector2(200, 2));

		var music = Inactive("Music");
		// The clip and its 60-second length are set before MusicPlayer is added and the object
		// activated, so the music player wakes with a clip.
		music.AddComponent<AudioSource>().clip = new AudioClip { length = 60 };
		music.AddComponent<MusicPlayer>();
		music.SetActive(true);

		Dialogue();

		var go = Inactive("Player");
		go.tag = "Player";
		go.layer = LayerMask.NameToLayer("Player");
		go.AddComponent<Rigidbody2D>();
		// A 0.5 by 1.5 box raised by 0.75 spans from the transform up to 1.5, so the transform
		// sits at the feet and a player standing on the floor reads y 0.
		go.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 1.5f);
		go.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.75f);
		go.AddComponent<CircleCollider2D>();
		go.AddComponent<AudioSource>();
		// Added while the object is inactive, so every field below is set before it wakes at the
		// final SetActive.
		player = go.AddComponent<PlayerScript>();
		player.avgn1 = avgn1;
		var sprite = Part<tk2dSprite>(go, "Sprite");
		sprite.gameObject.AddComponent<tk2dSpriteAnimator>();
		player.zapper = Child(go, "Zapper");
		Part<tk2dSprite>(player.zapper, "Gun Sprite");
		player.cape = Part<tk2dSprite>(go, "Cape");
		player.cape.gameObject.AddComponent<tk2dSpriteAnimator>();
		player.powerGlove = Part<tk2dSprite>(go, "Power Glove");
		player.laserScope = Part<tk2dSprite>(go, "Laser Scope");
		player.proPad = Part<tk2dSprite>(go, "Pro Pad");
		player.enemyTrigger = Part<BoxCollider2D>(go, "Enemy Trigger");
		player.enemyTrigger.isTrigger = true;
		player.dustParticles = Part<ParticleSystem>(go, "Dust");
		player.wallSlideParticles = Part<ParticleSystem>(go, "Wall Slide");
		player.lipFlapAnimator = Part<tk2dSpriteAnimator>(go, "Lips");
		player.sword = Child(go, "Sword");
		player.gGuySprite = Part<tk2dSpriteAnimator>(go, "G Guy");
		player.mikeSprite = Part<tk2dSpriteAnimator>(go, "Mike");
		player.bManSprite = Part<tk2dSpriteAnimator>(go, "B Man");
		player.spawnPoint = Child(player.zapper, "Spawn Point").transform;
		// With the zapper at the player's origin, this starts shots 0.75 ahead and halfway up the
		// 1.5-high box; the muzzle flash uses the same point.
		player.spawnPoint.localPosition = new Vector3(0.75f, 0.75f, 0);
		player.muzzleflashPosition = player.spawnPoint;
		player.muzzleflash = EngineHost.Prefab("Muzzle Flash");
		player.characterSwitchParticles = EngineHost.Prefab("Switch Particles");
		player.deathEffects = new[] { EngineHost.Prefab("Death Effect") };
		// Four character slots, matching the four entries in playerSpeed and jumpHoldStrength
		// below.
		player.characters = new GameObject[4];
		for (int i = 0; i < 4; i++) player.characters[i] = Child(go, "Character " + i);
		player.bullet = Bullet();
		player.playerSpeed = new float[] { 6, 6, 6, 6 };
		player.jumpHoldStrength = new float[] { 20, 20, 20, 20 };
		player.acceleration = 40;
		player.deceleration = 40;
		player.jumpStrength = 8;
		player.bulletSpeed = 20;
		player.delayBetweenShots = 0.1f;
		player.chargeTime = 1;
		player.glideVelocity = new Vector2(4, -2);
		player.glideTime = 2;
		player.timeBeforeRespawn = 1;
		player.flashDamageTime = 1;
		player.knockbackStrength = 5;
		player.zapperRotationSpeed = 720;
		// Block puts objects on Default unless told otherwise, so the floor and plain blocks count
		// as ground, while Ladders or Hazards blocks do not.
		player.groundedLayerMask = LayerMask.GetMask("Default", "Obstacle");

		var camera = Camera.main.gameObject;
		if (avgn1)
		{
			// The second campaign's HUD of heads, under the camera.
			heads = Child(camera, "Heads").AddComponent<CharacterHeads>();
			heads.heads = new tk2dSprite[4];
			for (int i = 0; i < 4; i++) heads.heads[i] = Child(heads.gameObject, "Head " + i).AddComponent<tk2dSprite>();
		}
		camera.transform.position = new Vector3(0, 3, -10);
		camera.AddComponent<AudioSource>();
		cameraScript = camera.AddComponent<CameraScript>();
		cameraScript.tilemap = tilemap;
		cameraScript.pauseScreen = Child(camera, "Pause Screen");
		cameraScript.cameraSpeed = 30;
		// The camera follows on x only, which the hard-limit test relies on.
		cameraScript.currentMode = CameraScript.CameraMode.HorizontalOnly;
		cameraScript.offset = new Vector2(0, 3);
		// The player is activated last, after the camera is set up.
		go.SetActive(true);
	}

	/// <summary>An enemy on the Enemy layer with its sound and, unless told, a solid box.</summary>
	protected static EnemyScript Enemy(string name, float health, Vector3 position, bool collider = true)
	{
		var go = Inactive(name);
		go.layer = LayerMask.NameToLayer("Enemy");
		go.transform.position = position;
		go.AddComponent<AudioSource>();
		if (collider) go.AddComponent<BoxCollider2D>();
		var enemy = go.AddComponent<EnemyScript>();
		// Written before SetActive, so the enemy wakes with the test's health.
		enemy.health = health;
		go.SetActive(true);
		return enemy;
	}

	/// <summary>A trigger on the Items layer with its sprite, as pickups are made; T wakes once activated.</summary>
	protected static T Item<T>(string name, Vector2 position) where T : Component
	{
		var go = Inactive(name);
		go.layer = LayerMask.NameToLayer("Items");
		go.transform.position = position;
		go.AddComponent<BoxCollider2D>().isTrigger = true;
		Part<tk2dSprite>(go, "Sprite");
		// T is added after the trigger box and the sprite child, so both already exist when it
		// wakes.
		var item = go.AddComponent<T>();
		go.SetActive(true);
		return item;
	}

	/// <summary>In the level at currentLevel, start opens the pause menu and its second item quits.</summary>
	protected void PauseAndQuit(Vector2 level, System.Action whilePaused = null)
	{
		// The menu goes under the pause screen, and currentLevel is set before pausing so quitting
		// knows which map to return to.
		Menu<PauseMenu>("Pause Menu", cameraScript.pauseScreen.transform).gameObject.SetActive(true);
		GameControl.currentLevel = level;
		Press(KeyCode.Return);
		// Runs while the game is still paused, before the 40 frames that let the menu take input.
		whilePaused?.Invoke();
		EngineHost.Step(40);
		// Six frames of Down move the cursor to the second item, which Z then chooses.
		Press(KeyCode.DownArrow, 6);
		Press(KeyCode.Z);
	}

	// The dialogue box: text, letter sound and the box graphic it grows.
	protected static DialogueScript Dialogue()
	{
		var box = Inactive("Dialogue");
		box.AddComponent<tk2dTextMesh>();
		box.AddComponent<AudioSource>();
		var script = box.AddComponent<DialogueScript>();
		script.boxGraphic = Part<tk2dTiledSprite>(box, "Box");
		script.background = Child(box, "Background");
		script.lineLength = 30;
		// At 0.02 s a letter, the 8 letters of "hi there" take 0.16 s, about 10 of the 60 steps
		// the timer test counts as a second.
		script.delayBetweenLetters = 0.02f;
		script.delayAfterFinish = 1f;
		box.SetActive(true);
		return script;
	}

	// The bullet prefab: a kinematic trigger with its sprite, sound and trail.
	protected static GameObject Bullet()
	{
		var bullet = EngineHost.Prefab("Bullet");
		bullet.layer = LayerMask.NameToLayer("Bullets");
		// A kinematic trigger: gravity and collisions do not push it, and its hits arrive as
		// trigger contacts.
		bullet.AddComponent<Rigidbody2D>().isKinematic = true;
		bullet.AddComponent<BoxCollider2D>().isTrigger = true;
		bullet.AddComponent<AudioSource>();
		bullet.AddComponent<MeshRenderer>();
		bullet.AddComponent<tk2dSprite>();
		// With the player's bulletSpeed of 20, a one-second life ends a shot about 20 units out;
		// the shooting test finds none left 70 frames after firing.
		bullet.AddComponent<BulletScript>().lifetime = 1f;
		var script = bullet.GetComponent<BulletScript>();
		// Both explosion fields share one prefab, so small and large hits spawn the same object.
		script.particleExplosion = script.largeParticleExplosion = EngineHost.Prefab("Particles");
		Part<ParticleSystem>(bullet, "Trail");
		return bullet;
	}
}
