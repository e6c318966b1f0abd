/*
 * Drives the colour switch without a full level. Core builds start-up, StillPlayer registers an
 * inactive PlayerScript as the instance, and a hand-made bullet flies right into the switch. The
 * test then checks the block's colour child and the camera's Grayscale, first while the colours
 * show and again eleven seconds later.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class LevelTests : Rig
{
	// Only PlayerScript's statics and fields are read: a player that never wakes.
	protected static PlayerScript StillPlayer()
	{
		var player = Inactive("Player").AddComponent<PlayerScript>();
		PlayerScript.instance = player;
		return player;
	}

	// A bullet hits the colour switch, which colours the blocks for its count, then greys them.
	[Fact]
	public void BulletOnColourSwitchShowsTheColourBlocks()
	{
		Core();
		StillPlayer();
		var grayscale = Camera.main.gameObject.AddComponent<Grayscale>();

		var switchObject = Inactive("Colour Switch");
		switchObject.layer = LayerMask.NameToLayer("Switches");
		switchObject.transform.position = new Vector3(5, 0, 0);
		switchObject.AddComponent<BoxCollider2D>();
		switchObject.AddComponent<AudioSource>();
		switchObject.AddComponent<ColourSwitch>().grayscale = grayscale;
		switchObject.SetActive(true);

		var blockObject = Inactive("Colour Block");
		var block = blockObject.AddComponent<ColourBlock>();
		block.colourBlock = Child(blockObject, "Block");
		block.theRenderer = blockObject.AddComponent<MeshRenderer>();
		blockObject.SetActive(true);
		EngineHost.Step();
		Assert.False(block.colourBlock.activeSelf);

		var bullet = Inactive("Bullet");
		bullet.AddComponent<Rigidbody2D>().isKinematic = true;
		// At 20 units a second, the switch 5 units off is reached in about a quarter second, well
		// inside the 30 frames stepped.
		bullet.GetComponent<Rigidbody2D>().velocity = new Vector2(20, 0);
		bullet.AddComponent<BoxCollider2D>().isTrigger = true;
		bullet.AddComponent<AudioSource>();
		bullet.AddComponent<MeshRenderer>();
		bullet.AddComponent<tk2dSprite>();
		bullet.AddComponent<BulletScript>().lifetime = 2f;
		bullet.SetActive(true);
		EngineHost.Step(30);
		Assert.True(ColourSwitch.colourized);
		Assert.True(block.colourBlock.activeSelf);
		Assert.False(grayscale.enabled);

		// 660 frames are eleven seconds; the switch's colour time must end within them for the
		// grey state to return.
		EngineHost.Step(60 * 11);
		Assert.False(ColourSwitch.colourized);
		Assert.False(block.colourBlock.activeSelf);
		Assert.True(grayscale.enabled);
	}
}
