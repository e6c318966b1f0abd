using UnityEngine;
using Xunit;

public class EnemyTests : LevelRig
{
	/// <summary>An inactive body on the Enemy layer at (4, 0.5), with its box and sound.</summary>
	static GameObject EnemyBody(string name)
	{
		var go = Inactive(name);
		go.layer = LayerMask.NameToLayer("Enemy");
		go.transform.position = new Vector3(4, 0.5f, 0);
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<BoxCollider2D>();
		go.AddComponent<AudioSource>();
		return go;
	}

	// An enemy walking into the player takes one health off him.
	[Fact]
	public void WalkingEnemyHurtsThePlayer()
	{
		Level();
		var go = EnemyBody("Walker");
		go.AddComponent<WalkingEnemyScript>().walkingSpeed = 2;
		go.SetActive(true);
		EngineHost.Step(120);
		Assert.Equal(GameControl.maxHealth - 1, GameControl.playerHealth);
	}

	// A flopping fish out of water lies still on the ground and moves again once it is off it.
	[Fact]
	public void FishOutOfWaterMovesOnlyOffTheGround()
	{
		Level();
		var go = EnemyBody("Fish");
		var fish = go.AddComponent<FishEnemy>();
		fish.flop = true;
		go.SetActive(true);
		EngineHost.Step();
		Assert.True(fish.disableMovement);
		EngineHost.Step(20);
		Assert.True(go.transform.position.y > 2);
		Assert.False(fish.disableMovement);
	}

	// A killed santa flies up, turns over once, opens its scene and unlocks its achievement; hits
	// after the lethal one drop nothing more.
	[Fact]
	public void SantaDiesOnce()
	{
		Level();
		var santa = Enemy("Santa", 1, new Vector3(5, 3, 0), false);
		santa.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
		Part<tk2dSpriteAnimator>(santa.gameObject, "Sprite");
		santa.santaDeath = true;
		santa.sceneTrigger = Inactive("Scene Trigger");
		santa.drops = new[] { EngineHost.Prefab("Drop") };
		santa.dropLikelihood = 100;
		EngineHost.Step();
		santa.SendMessage("OnBulletHit", player.gameObject);
		EngineHost.Step();
		santa.SendMessage("OnBulletHit", player.gameObject);
		EngineHost.Step(60);
		Assert.Single(GameObject.FindObjectsOfType<Transform>(), t => t.name == "Drop(Clone)");
		Assert.True(santa.sceneTrigger.activeSelf);
		Assert.Contains("Achievement unlocked: SANTA", log.ToString());
	}

	// Each bullet hit takes bulletStrength off, one hit a frame; at 0 the enemy dies and its death
	// event runs what the scene wired to it, here the rabbit butt's plot bomb.
	[Fact]
	public void EnemyTakesOneHitAFrameAndDies()
	{
		Level();
		var enemy = Enemy("Enemy", 2, new Vector3(5, 0, 0));
		var defeated = new GameObject("Rabbit Butt Defeated").AddComponent<RabbitButtDefeated>();
		defeated.plotBomb = Inactive("Plot Bomb");
		defeated.waitTime = 1;
		enemy.onDeath.AddListener(defeated.ActivateBomb);
		EngineHost.Step();
		enemy.SendMessage("OnBulletHit", player.gameObject);
		enemy.SendMessage("OnBulletHit", player.gameObject);
		Assert.Equal(2 - GameControl.bulletStrength, enemy.health, 3);
		EngineHost.Step();
		enemy.SendMessage("OnBulletHit", player.gameObject);
		EngineHost.Step();
		Assert.True(enemy == null);
		EngineHost.Step(70);
		Assert.True(defeated.plotBomb.activeSelf);
	}

	// An explosion takes a fixed 2 off the linked enemy too.
	[Fact]
	public void ExplosionDamagesTheLinkedEnemy()
	{
		Level();
		var linked = Enemy("Linked", 10, new Vector3(8, 0, 0));
		var enemy = Enemy("Enemy", 100, new Vector3(5, 0, 0));
		enemy.affectOtherEnemy = linked.gameObject;
		EngineHost.Step();
		enemy.SendMessage("ExplosionHit");
		Assert.True(linked.health <= 8);
	}

	// The boss bar shrinks with the linked boss's health, and a dying boss without a
	// collider explodes where it is.
	[Fact]
	public void BossBarFollowsHealthAndExplosionsStayAtTheBoss()
	{
		Level();
		var boss = Enemy("Boss", 10, new Vector3(40, 5, 0), false);
		boss.bossDeathAnimation = true;
		boss.bossDeathSpeed = 1;
		var effect = EngineHost.Prefab("Explosion");
		effect.AddComponent<MeshRenderer>();
		boss.deathEffects = new[] { effect };
		var barObject = Inactive("Boss Bar");
		var bar = barObject.AddComponent<BossHealthBar>();
		bar.healthBar = Part<tk2dTiledSprite>(barObject, "Health");
		bar.healthBar.dimensions = new Vector2(8, 81);
		bar.lostHealthBar = Part<tk2dTiledSprite>(barObject, "Lost");
		bar.linkedToEnemy = boss;
		barObject.SetActive(true);
		EngineHost.Step();

		boss.SendMessage("OnBulletHit", player.gameObject);
		EngineHost.Step();
		Assert.Equal(81 * (10 - GameControl.bulletStrength) / 10, bar.healthBar.dimensions.y, 2);

		boss.health = 0.5f;
		EngineHost.Step();
		boss.SendMessage("OnBulletHit", player.gameObject);
		EngineHost.Step(120);
		var explosions = Object.FindObjectsOfType<MeshRenderer>();
		Assert.Contains(explosions, r => r.name == "Explosion(Clone)");
		foreach (var r in explosions)
			if (r.name == "Explosion(Clone)")
				Assert.InRange(r.transform.position.x, 38, 42);
	}
}
