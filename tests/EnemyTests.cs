using UnityEngine;
using Xunit;

public class EnemyTests : LevelRig
{
	static EnemyScript Enemy(string name, float health, Vector3 position, bool collider = true)
	{
		var go = Inactive(name);
		go.layer = LayerMask.NameToLayer("Enemy");
		go.transform.position = position;
		go.AddComponent<AudioSource>();
		if (collider) go.AddComponent<BoxCollider2D>();
		var enemy = go.AddComponent<EnemyScript>();
		enemy.health = health;
		go.SetActive(true);
		return enemy;
	}

	// Job 15: each bullet hit takes bulletStrength off, one hit a frame, and the enemy dies at 0.
	[Fact]
	public void EnemyTakesOneHitAFrameAndDies()
	{
		Level();
		var enemy = Enemy("Enemy", 2, new Vector3(5, 0, 0));
		EngineHost.Step();
		enemy.SendMessage("OnBulletHit", player.gameObject);
		enemy.SendMessage("OnBulletHit", player.gameObject);
		Assert.Equal(2 - GameControl.bulletStrength, enemy.health, 3);
		EngineHost.Step();
		enemy.SendMessage("OnBulletHit", player.gameObject);
		EngineHost.Step();
		Assert.True(enemy == null);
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

	// Job 26: the boss bar shrinks with the linked boss's health, and a dying boss without a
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
