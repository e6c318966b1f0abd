/*
 * Runs four boss fights end to end on the stub engine. Each test calls Level(), builds the boss
 * and its parts on objects that start inactive, fills in the boss script's public fields, then
 * activates the objects so their start-up code sees the fields already set. It then advances the
 * game with EngineHost.Step and checks positions, flags, shown text, the log or
 * EngineHost.exceptions. Static game state, such as GameControl fields and FredFucks.skipIntro, is
 * set directly by the tests.
 */
using UnityEngine;
using Xunit;

public class BossTests : LevelRig
{
	// The werewolf drags itself the way it faces, pulse after pulse, while the player
	// stays near.
	[Fact]
	public void WerewolfDragsTheWayItFaces()
	{
		Level();
		// The arena's floor is under the spot the fight puts the player on.
		floor.transform.position = new Vector3(0, -5, 0);
		var boss = Inactive("Sir Werepire");
		boss.AddComponent<AudioSource>();
		var script = boss.AddComponent<SirWerepireBoss>();
		script.vampire = Enemy("Vampire", 50, new Vector3(1, -3.5f, 0));
		script.vampireSprite = Part<tk2dSprite>(script.vampire.gameObject, "Sprite");
		script.transformAtHealth = 50;
		script.werewolf = Enemy("Werewolf", 80, Vector3.zero);
		// Gravity scale 0 keeps the werewolf from falling, so only its own drag changes its
		// position.
		script.werewolf.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
		script.werewolf.gameObject.SetActive(false);
		script.werewolfAnim = Part<tk2dSpriteAnimator>(script.werewolf.gameObject, "Sprite");
		script.gainArmourAtHealth = 20;
		script.werewolfDragSpeed = 10;
		script.transformTime = 1;
		script.transformEffects = new GameObject[0];
		script.beerPrefab = EngineHost.Prefab("Beer");
		script.beerPrefab.AddComponent<Rigidbody2D>();
		script.moonSprite = Part<tk2dSprite>(boss, "Moon");
		script.knight = Enemy("Knight", 40, new Vector3(30, 0, 0));
		script.ghost = Enemy("Ghost", 20, new Vector3(30, 0, 0));
		script.ghost.gameObject.SetActive(false);
		var bar = Inactive("Boss Bar");
		script.healthBar = bar.AddComponent<BossHealthBar>();
		script.healthBar.healthBar = Part<tk2dTiledSprite>(bar, "Health");
		script.healthBar.lostHealthBar = Part<tk2dTiledSprite>(bar, "Lost");
		bar.SetActive(true);
		boss.SetActive(true);

		var werewolf = script.werewolf.transform;
		// Scale x of -1 is the facing the test expects to be kept; the drag must then carry the
		// werewolf toward +x.
		werewolf.localScale = new Vector3(-1, 1, 1);
		// Waits at most 3600 steps for the drag clip; a null clip keeps the loop going, and a
		// fight that never reaches the drag fails on the asserts instead of hanging.
		for (int frame = 0; frame < 60 * 60 && script.werewolfAnim.CurrentClip?.name != "Werewolf Drag Ass"; frame++)
			EngineHost.Step();
		Assert.Equal(-1, werewolf.localScale.x);
		float start = werewolf.position.x;
		EngineHost.Step(40);
		// After 40 more steps at werewolfDragSpeed 10, at least 1.5 units of travel are required.
		Assert.True(werewolf.position.x > start + 1.5f);
	}

	// The tower's last hit completes the level, then the credits roll in the scene.
	[Fact]
	public void FinishingTheRabbitCompletesTheTowerAndRollsTheCredits()
	{
		Level();
		// This is the entry the assert on levelsCompleted checks after the rabbit dies.
		GameControl.currentLevel = new Vector2(9, 5);
		GameControl.totalSceneTime = 0;
		var rabbit = Inactive("Rabbit");
		rabbit.AddComponent<AudioSource>();
		rabbit.AddComponent<BoxCollider2D>();
		var enemy = rabbit.AddComponent<EnemyScript>();
		// Health 1 lets the single OnBulletHit below finish the rabbit.
		enemy.health = 1;
		rabbit.SetActive(true);
		var endingObject = Inactive("Ending");
		var ending = endingObject.AddComponent<FinishHimEnding>();
		ending.rabbitEnemy = enemy;
		ending.finishHimText = Child(endingObject, "Finish Him");
		ending.yikes = Child(endingObject, "Yikes");
		ending.credits = Inactive("Credits", endingObject.transform);
		ending.healthBar = Child(endingObject, "Health Bar");
		endingObject.SetActive(true);
		EngineHost.Step(30);
		Assert.True(ending.finishHimText.activeSelf);

		rabbit.SendMessage("OnBulletHit", player.gameObject);
		EngineHost.Step(5);
		Assert.True(GameControl.levelsCompleted[9, 5]);
		Assert.Contains("Achievement unlocked: TOWER", log.ToString());
		// 1800 steps give the credits time to appear; the music's loop flag is expected off by
		// then.
		EngineHost.Step(60 * 30);
		Assert.True(ending.credits.activeSelf);
		Assert.False(MusicPlayer.instance.music.loop);
	}

	// The final boss's cutscene shows each of its lines, the two queued ones included.
	[Fact]
	public void FinalBossCutSceneShowsEveryLine()
	{
		Level();
		GameControl.previousScene = 5;
		var boss = Inactive("Death Mwuathzyx");
		boss.transform.position = new Vector3(8, 0, 0);
		boss.AddComponent<Animator>();
		boss.AddComponent<GiantBody>();
		var script = boss.AddComponent<DeathMwuathzyx>();
		script.health = 100;
		script.magnet = Inactive("Magnet").AddComponent<Magnet>();
		script.magnet.gameObject.AddComponent<MovingPlatformScript>();
		script.magnet.gameObject.SetActive(true);
		script.spawnerTube = new GameObject("Spawner Tube").transform;
		script.spawnerTube.gameObject.AddComponent<MovingPlatformScript>();
		script.enemySpawner = script.spawnerTube.gameObject.AddComponent<Spawner>();
		script.enemySpawner.active = false;
		var bar = Inactive("Boss Bar");
		script.healthBar = bar.AddComponent<BossHealthBar>();
		script.healthBar.healthBar = Part<tk2dTiledSprite>(bar, "Health");
		script.healthBar.lostHealthBar = Part<tk2dTiledSprite>(bar, "Lost");
		bar.SetActive(true);
		script.critic = Child(boss, "Critic");
		// Both parts wait at (100, 100), far from the fight, so they stay out of the cutscene.
		script.magnetPosition = script.spawnerTubePosition = new Vector3(100, 100, 0);
		boss.SetActive(true);

		var text = DialogueScript.instance.GetComponent<tk2dTextMesh>();
		var shown = new System.Collections.Generic.HashSet<string>();
		// Precedence reads this as frame < 3600 && (playingCutscene | frame < 2), so at least two
		// steps run before the flag can end the loop.
		for (int frame = 0; frame < 60 * 60 && script.playingCutscene | frame < 2; frame++)
		{
			EngineHost.Step();
			// Every text seen is kept, and the set drops repeats of a line shown over many frames.
			shown.Add(text.text);
		}
		Assert.False(script.playingCutscene);
		for (int line = 1; line <= 17; line++)
			Assert.Contains(shown, t => t.EndsWith("final-" + line));
	}

	// The second campaign's final boss throws its waving fireball at the player in its
	// first phase.
	[Fact]
	public void FredThrowsFireballsInHisFirstPhase()
	{
		Level(avgn1: true);
		// The static flag skips the intro so the first phase starts at once.
		FredFucks.skipIntro = true;
		var boss = Inactive("Fred");
		boss.transform.position = new Vector3(8, 3, 0);
		boss.AddComponent<BoxCollider2D>();
		var script = boss.AddComponent<FredFucks>();
		script.sounds = boss.AddComponent<AudioSource>();
		script.movementScript = boss.AddComponent<MovingPlatformScript>();
		script.enemyScript = boss.AddComponent<EnemyScript>();
		script.enemyScript.health = 100;
		script.phase2Health = 75;
		script.anim = Part<tk2dSpriteAnimator>(boss, "Sprite");
		script.fireballTime = 2;
		script.fireball = EngineHost.Prefab("Fireball");
		var wave = script.fireball.AddComponent<WavePattern>();
		wave.horizontalSpeed = 5;
		wave.alwaysActive = true;
		boss.SetActive(true);
		// 130 steps with fireballTime 2 leave time for a throw and for the fireball to travel.
		EngineHost.Step(130);
		var fireball = GameObject.Find("Fireball(Clone)");
		// Below 6 means the fireball is at least 2 units left of the boss's start at x 8.
		Assert.True(fireball.transform.position.x < 6);
		Assert.Empty(EngineHost.exceptions);
	}
}
