using UnityEngine;
using Xunit;

public class PlayerTests : LevelRig
{
	// The player runs right while right is held, a jump leaves the floor and lands, and up
	// climbs the ladder he stands at.
	[Fact]
	public void PlayerRunsAndJumps()
	{
		Level();
		Assert.True(player.isGrounded);
		float start = player.transform.position.x;
		EngineHost.Hold(KeyCode.RightArrow);
		EngineHost.Step(30);
		Assert.Equal(player.playerSpeed[0], player.body.velocity.x, 1);
		Assert.True(player.transform.position.x > start + 2);

		EngineHost.Hold(KeyCode.Z);
		EngineHost.Step(10);
		Assert.False(player.isGrounded);
		Assert.True(player.transform.position.y > 1);
		EngineHost.Hold();
		EngineHost.Step(150);
		Assert.Empty(EngineHost.exceptions);
		Assert.True(player.isGrounded);
		Assert.Equal(0, player.transform.position.y, 1);

		player.climbingSpeed = 3;
		var ladder = Block("Ladder", (Vector2)player.transform.position + new Vector2(0, 3), new Vector2(1, 6), "Ladders");
		ladder.GetComponent<BoxCollider2D>().isTrigger = true;
		ladder.AddComponent<Ladder>();
		EngineHost.Hold(KeyCode.UpArrow);
		EngineHost.Step(30);
		Assert.Equal(PlayerScript.State.Climbing, player.state);
		Assert.True(player.transform.position.y > 1);
	}
}

public class PlayerActionTests : LevelRig
{
	static int Bullets() { return Object.FindObjectsOfType<BulletScript>().Length; }

	// A shot fires one bullet that flies on and kills an enemy several units away, and
	// three with the double-shot upgrade.
	[Fact]
	public void ShootingFiresBulletsByWeaponLevel()
	{
		Level();
		var enemy = Enemy("Enemy", 1, new Vector3(6, 0.75f, 0));
		Press(KeyCode.X, 2);
		Assert.Equal(1, Bullets());
		EngineHost.Step(30);
		Assert.True(enemy == null);
		EngineHost.Step(40);
		Assert.Equal(0, Bullets());
		player.weaponUpgrade = 1;
		Press(KeyCode.X, 2);
		Assert.Equal(3, Bullets());
	}

	// With autofire the punch button charges; a hit cancels the charge and the gun fires
	// again.
	[Fact]
	public void HitDuringAnAutofireChargeLeavesTheGunWorking()
	{
		Level();
		GameControl.options.autofire = true;
		GameControl.upgrade_ProPad = true;
		EngineHost.Hold(KeyCode.C);
		EngineHost.Step(30);
		var hazard = Block("Hazard", new Vector2(0, 0.75f), Vector2.one, "Hazards");
		hazard.GetComponent<BoxCollider2D>().isTrigger = true;
		EngineHost.Step(2);
		Object.Destroy(hazard);
		EngineHost.Hold();
		EngineHost.Step(90);
		Assert.Equal(GameControl.maxHealth - 1, GameControl.playerHealth);
		EngineHost.Hold(KeyCode.X);
		EngineHost.Step(2);
		Assert.Equal(1, Bullets());
	}

	// A cart grabs a rail only from past its middle, rides it to its exit although it
	// touches another trigger on the way, and is let go there.
	[Fact]
	public void CartRidesARailToItsExit()
	{
		Level();
		var cart = Block("Minecart", new Vector2(2, 0.5f), Vector2.one);
		cart.AddComponent<MeshRenderer>();
		cart.AddComponent<Minecart>();
		EngineHost.Hold(KeyCode.RightArrow);
		EngineHost.Step(20);
		EngineHost.Hold();
		Assert.Equal(PlayerScript.State.Cart, player.state);

		var rail = Block("Rail", (Vector2)player.transform.position + new Vector2(2, 0.5f), new Vector2(5, 2));
		rail.GetComponent<BoxCollider2D>().isTrigger = true;
		rail.AddComponent<AnimationRail>();
		rail.AddComponent<Animation>().clip = new AnimationClip { name = "Loop", length = 2 };
		var wrapper = Child(Child(rail, "Loop"), "Wrapper");
		wrapper.transform.localPosition = new Vector3(0, 5, 0);
		Block("Sign", wrapper.transform.position, Vector2.one).GetComponent<BoxCollider2D>().isTrigger = true;
		EngineHost.Step();
		Assert.Null(player.controlingRail);
		for (int frame = 0; frame < 120 && player.transform.parent != wrapper.transform; frame++)
			EngineHost.Step();
		Assert.True(player.railPlayed);
		EngineHost.Step(120);
		Assert.Null(player.transform.parent);
		Assert.False(player.railPlayed);
		Assert.False(rail.GetComponent<BoxCollider2D>().enabled);
	}

	// Touching the cape collects it, saves it and shows the upgrade lines.
	[Fact]
	public void CapeUpgradeIsCollectedAndSaved()
	{
		Level();
		var cape = Item<CapeUpgrade>("Cape", new Vector2(2, 0.75f));
		EngineHost.Hold(KeyCode.RightArrow);
		EngineHost.Step(30);
		Assert.True(GameControl.upgrade_Cape);
		Assert.True(cape == null);
		GameControl.LoadData();
		Assert.True(GameControl.saveGames[GameControl.saveSlot].upgrade_Cape);
		Assert.Equal(LocalizedText.strings["name_upgrade"], DialogueScript.instance.dialogueQueue[0].character);
	}

	// A beer adds one health up to the most.
	[Fact]
	public void BeerAddsHealth()
	{
		Level();
		GameControl.playerHealth = 1;
		Item<AddHealth>("Beer", new Vector2(0, 0.75f));
		EngineHost.Step(5);
		Assert.Equal(2, GameControl.playerHealth);
	}

	// The item button drinks the keg back to full health, and the empty keg is gone.
	[Fact]
	public void KegRefillsHealth()
	{
		Level();
		var go = Inactive("Inventory");
		go.AddComponent<AudioSource>();
		var box = go.AddComponent<InventoryBox>();
		box.itemSprite = Child(go, "Item").AddComponent<tk2dSprite>();
		box.ammoCounter = Child(go, "Ammo").AddComponent<tk2dTextMesh>();
		box.key = Child(go, "Key").AddComponent<tk2dSprite>();
		box.currentItem = InventoryBox.Item.Keg;
		box.ammo = 1;
		go.SetActive(true);
		GameControl.playerHealth = 1;
		EngineHost.Step();
		Assert.Equal("inventory-keg", box.itemSprite.CurrentSprite.name);
		Press(KeyCode.V, 120);
		Assert.Equal(GameControl.maxHealth, GameControl.playerHealth);
		Assert.Equal(0, box.ammo);
	}

	// An instant-death block kills the player and the stage reloads.
	[Fact]
	public void InstantDeathKillsAndReloads()
	{
		Level();
		var block = Block("Spikes", new Vector2(2, 0.5f), Vector2.one, "Hazards");
		block.tag = "Instant Death";
		block.GetComponent<BoxCollider2D>().isTrigger = true;
		EngineHost.Hold(KeyCode.RightArrow);
		EngineHost.Step(30);
		Assert.True(player.isDead);
		Assert.Equal(1, GameControl.levelDeaths);
		Assert.Equal(GameControl.Death.deathBlock, GameControl.lastDeath);
		EngineHost.Step(60);
		Assert.Equal("StartUp", Scene);
		Assert.False(PlayerScript.instance.isDead);
		Assert.Equal(1, GameControl.levelDeaths);
	}

	// In the gravity-flip mode a jump turns gravity over, shows the first hint and lands
	// the player on the ceiling; the next jump brings him back to the floor.
	[Fact]
	public void JumpFlipsGravityInFlipMode()
	{
		Level();
		// A thin ceiling, as a tile map's edge is: the ground check's ray starts past the feet.
		Block("Ceiling", new Vector2(0, 6.025f), new Vector2(200, 0.05f));
		var flip = Inactive("Flip Mode");
		flip.AddComponent<VVVVVVMode>().player = player;
		flip.SetActive(true);
		Press(KeyCode.Z, 3);
		Assert.True(player.reverseGravity);
		Assert.True(Physics2D.gravity.y > 0);
		Assert.EndsWith(LocalizedText.strings["vvv-1"], DialogueScript.instance.dialogueQueue[0].text);
		EngineHost.Step(90);
		Assert.True(player.isGrounded);
		Assert.Equal(6, player.transform.position.y, 1);

		Press(KeyCode.Z, 90);
		Assert.False(player.reverseGravity);
		Assert.True(player.isGrounded);
		Assert.Equal(0, player.transform.position.y, 1);
	}

	// Running into a surfboard mounts it and starts the shoot-'em-up.
	[Fact]
	public void SurfboardStartsTheShmup()
	{
		Level();
		var board = Block("Surfboard", new Vector2(3, 0.5f), Vector2.one);
		Part<tk2dSprite>(board, "Sprite");
		board.AddComponent<Surfboard>().flyingSpeed = 5;
		EngineHost.Hold(KeyCode.RightArrow);
		EngineHost.Step(40);
		Assert.Equal(PlayerScript.State.Shmup, player.state);
		Assert.Equal(board.GetComponent<Surfboard>(), Surfboard.currentSurfboard);
		Assert.Equal(CameraScript.CameraMode.AutoScroll, cameraScript.currentMode);
	}

	// A checkpoint becomes the respawn point, and the last life lost ends in Game Over.
	[Fact]
	public void CheckpointThenGameOver()
	{
		Level();
		var checkpoint = Inactive("Checkpoint");
		checkpoint.transform.position = new Vector3(2, 0.5f, 0);
		checkpoint.AddComponent<BoxCollider2D>().isTrigger = true;
		checkpoint.AddComponent<AudioSource>();
		checkpoint.AddComponent<Animator>();
		Part<tk2dSpriteAnimator>(checkpoint, "Toaster");
		var script = checkpoint.AddComponent<CheckpointScript>();
		script.checkpointText = Child(checkpoint, "Text");
		script.checkpointText.AddComponent<tk2dTextMesh>();
		checkpoint.SetActive(true);
		EngineHost.Hold(KeyCode.RightArrow);
		EngineHost.Step(30);
		EngineHost.Hold();
		Assert.Equal(checkpoint.transform.position, GameControl.respawnPoint.position);

		// Below difficulty 3 a death restarts the stage, even out of lives, at the checkpoint.
		GameControl.playerLives = -1;
		player.KillPlayer();
		EngineHost.Step(70);
		Assert.Equal("StartUp", Scene);
		Assert.Equal(2, PlayerScript.instance.transform.position.x, 3);
		player = PlayerScript.instance;

		GameControl.difficulty = 4;
		GameControl.playerLives = 0;
		player.KillPlayer();
		EngineHost.Step(90);
		Assert.Equal("Game Over", Scene);
		Assert.Equal(GameControl.startLives, GameControl.playerLives);
	}

	// The level end shows the clear screen, which keeps the best time, and the stage-clear
	// animation's end marks the level completed.
	[Fact]
	public void LevelEndRecordsTheBestTime()
	{
		Level();
		GameControl.currentLevel = new Vector2(1, 1);
		var clear = Inactive("Clear Screen");
		var stats = clear.AddComponent<WorldComplete>();
		stats.statsText = Child(clear, "Stats").AddComponent<tk2dTextMesh>();
		stats.newRecordText = Child(clear, "New Record");
		stats.perfectText = Child(clear, "Perfect");
		var end = Block("Level End", new Vector2(3, 0.5f), Vector2.one);
		end.GetComponent<BoxCollider2D>().isTrigger = true;
		end.AddComponent<LevelEndTrigger>().clearScreen = clear;
		GameControl.totalSceneTime = 75;
		EngineHost.Hold(KeyCode.RightArrow);
		EngineHost.Step(30);
		Assert.True(clear.activeSelf);
		Assert.InRange(GameControl.bestTimes[1, 1], 75, 75.6f);
		Assert.StartsWith("TIME: 01:15.", stats.statsText.text);
		Assert.True(GameControl.perfectLevels[1, 1]);

		clear.SendMessage("StageFinish");
		Assert.True(GameControl.levelsCompleted[1, 1]);
		EngineHost.Step(40);
		Assert.Equal("Stage Clear", Scene);
	}

	// Landing on the plunger holds the player, blows the level up, then shows the clear screen.
	[Fact]
	public void PlungerBlowsUpTheLevel()
	{
		Level();
		var clear = Inactive("Clear Screen");
		var plunger = Block("Plunger", new Vector2(3, 0.5f), Vector2.one);
		plunger.GetComponent<BoxCollider2D>().isTrigger = true;
		plunger.AddComponent<Plunger>().clearScreen = clear;
		plunger.GetComponent<Plunger>().explosion = EngineHost.Prefab("Explosion");
		EngineHost.Hold(KeyCode.RightArrow);
		EngineHost.Step(30);
		Assert.True(Plunger.onPlunger);
		Assert.Equal(0, player.body.velocity.x);
		EngineHost.Step(60);
		Assert.True(Plunger.stageExploding);
		EngineHost.Step(120);
		Assert.False(Plunger.stageExploding);
		Assert.True(Plunger.levelJustBeaten);
		Assert.True(clear.activeSelf);
	}

	// Meeting G Guy unlocks him, and the right bumper switches to him.
	[Fact]
	public void GGuyJoinsAndTheBumperSwitchesToHim()
	{
		Level(avgn1: true);
		var unlock = Block("G Guy Unlock", new Vector2(1, 0.5f), Vector2.one);
		unlock.GetComponent<BoxCollider2D>().isTrigger = true;
		var gGuy = Part<tk2dSpriteAnimator>(unlock, "G Guy");
		gGuy.transform.position = new Vector3(50, 0, 0);
		var script = unlock.AddComponent<GGuyUnlock>();
		script.gGuyAnimation = gGuy;
		script.effect = EngineHost.Prefab("Effect");
		script.prompt = Child(unlock, "Prompt");
		EngineHost.Hold(KeyCode.RightArrow);
		EngineHost.Step(10);
		EngineHost.Hold();
		EngineHost.Step(60 * 10);
		Assert.True(GameControl.avgn1Characters[1]);
		Assert.Equal(PlayerScript.State.Normal, player.state);
		Press(KeyCode.W, 2);
		Assert.Equal(1, PlayerScript.currentCharacter);
		Assert.Equal(Color.white, heads.heads[1].color);
		Assert.Equal(Color.black, heads.heads[2].color);
	}

	// One beer icon a health point, and a hit takes the last icon off the bar.
	[Fact]
	public void HealthIconsFollowHealth()
	{
		Level();
		var go = Inactive("Health");
		var counter = go.AddComponent<HealthCounterScript>();
		counter.healthIcon = Part<tk2dSprite>(go, "Beer");
		go.SetActive(true);
		GameControl.playerHealth = 3;
		EngineHost.Step(2);
		Assert.Equal(3, counter.healthIcons.Count);
		player.TakeDamage();
		EngineHost.Step(2);
		Assert.Equal(2, counter.healthIcons.Count);
		Assert.Equal(2, go.transform.childCount);
	}

	// An arrow hidden while the player is in its state shows again once he leaves it.
	[Fact]
	public void ArrowShowsAgainWhenThePlayerLeavesItsState()
	{
		Level();
		var go = Inactive("Arrow");
		var arrowRenderer = go.AddComponent<MeshRenderer>();
		var arrow = go.AddComponent<Arrow>();
		arrow.playerState = PlayerScript.State.Normal;
		arrow.flash = false;
		go.SetActive(true);
		EngineHost.Step();
		Assert.False(arrowRenderer.enabled);
		var ladder = Block("Ladder", new Vector2(0, 3), new Vector2(1, 6), "Ladders");
		ladder.GetComponent<BoxCollider2D>().isTrigger = true;
		ladder.AddComponent<Ladder>();
		EngineHost.Hold(KeyCode.UpArrow);
		EngineHost.Step(10);
		Assert.Equal(PlayerScript.State.Climbing, player.state);
		Assert.True(arrowRenderer.enabled);
	}

	// The timer adds play time to the campaign being played.
	[Fact]
	public void TimerCountsTheCampaignsPlayTime()
	{
		Level(avgn1: true);
		new GameObject("Timer").AddComponent<Timer>();
		EngineHost.Step(60);
		Assert.Equal(1, GameControl.avgn1TotalPlayTime, 1);
		Assert.Equal(0, GameControl.totalPlayTime);
	}
}
