/*
 * Builds a small world map, a tutorial and a boss encounter from plain GameObjects. Components are
 * added while their objects are inactive, so their fields are set before they wake. Tests then
 * hold keys and step frames through EngineHost. They check the player's state, the active scene,
 * GameControl's level and map position, tutorial progress and the music. Core is used where only
 * the game's core is needed, and Level where a player is needed.
 */
using UnityEngine;
using Xunit;

public class WorldTests : LevelRig
{
	/// <summary>
	/// Builds a map node with a trigger collider, where left and right say which directions lead
	/// out of it. It is returned inactive, and its neighbour links are checked only after the map
	/// has been woken and stepped.
	/// </summary>
	static MapNode Node(string name, Vector2 position, bool left, bool right)
	{
		var go = Inactive(name);
		go.transform.position = position;
		go.AddComponent<BoxCollider2D>().isTrigger = true;
		var node = go.AddComponent<MapNode>();
		node.left = left;
		node.right = right;
		return node;
	}

	// The cursor walks to the next node, cannot go on past its uncompleted level but can go
	// back, and enters the level on its tile.
	[Fact]
	public void MapCursorWalksToATileAndEntersTheLevel()
	{
		Core();
		var map = Inactive("Map");
		var a = Node("A", Vector2.zero, false, true);
		var b = Node("B", new Vector2(5, 0), true, true);
		var c = Node("C", new Vector2(10, 0), true, false);
		// All three nodes share one parent, and the map is woken after them.
		a.transform.parent = b.transform.parent = c.transform.parent = map.transform;
		var tile = b.gameObject.AddComponent<LevelTile>();
		tile.worldAndStage = new Vector2(1, 1);
		b.gameObject.AddComponent<tk2dSprite>();
		a.gameObject.SetActive(true);
		b.gameObject.SetActive(true);
		c.gameObject.SetActive(true);
		map.SetActive(true);
		var go = Inactive("Cursor");
		// A kinematic body lets the cursor's box meet the nodes' trigger colliders as it moves.
		go.AddComponent<Rigidbody2D>().isKinematic = true;
		go.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
		go.AddComponent<AudioSource>();
		var cursor = go.AddComponent<MapCursor>();
		cursor.movementSpeed = 10;
		cursor.animationTime = 0.5f;
		cursor.levelNameText = Child(go, "Name").AddComponent<tk2dTextMesh>();
		cursor.bestTimeText = Child(go, "Best").AddComponent<tk2dTextMesh>();
		go.SetActive(true);
		EngineHost.Step();
		Assert.Equal(b, a.rightNode);

		// Each Press holds the key for one frame, then waits 60. At speed 10, the 5-unit gap to B
		// takes about half a second.
		Press(KeyCode.RightArrow, 60);
		Assert.True(b.transform.position == cursor.transform.position);
		Assert.Equal(tile, cursor.currentLevelTile);
		// Level [1, 1] is not completed, so the cursor stays on B and does not go on to C.
		Press(KeyCode.RightArrow, 60);
		Assert.True(b.transform.position == cursor.transform.position);
		// Going back to A is still allowed.
		Press(KeyCode.LeftArrow, 60);
		Assert.True(a.transform.position == cursor.transform.position);
		Press(KeyCode.RightArrow, 60);
		Assert.StartsWith(LocalizedText.strings["world1"] + " 1", cursor.levelNameText.text);
		// Z enters the level: the level and B's position are recorded, and the scene loads within
		// 40 frames.
		Press(KeyCode.Z);
		Assert.Equal(new Vector2(1, 1), GameControl.currentLevel);
		Assert.True(new Vector2(5, 0) == GameControl.mapPosition);
		EngineHost.Step(40);
		Assert.Equal("1 - 1", Scene);
	}

	// The tutorial's opening, then walking through its trigger brings stage 1 and the
	// monster, whose hit scares Mike.
	[Fact]
	public void TutorialMonsterHitScaresMike()
	{
		Level();
		var go = Inactive("Tutorial");
		var tutorial = go.AddComponent<Tutorial>();
		var monster = Inactive("Monster");
		monster.AddComponent<BoxCollider2D>();
		var script = monster.AddComponent<TutorialMonster>();
		script.tutorialControl = tutorial;
		script.progressBarrier = new GameObject("Barrier");
		script.mike = EngineHost.Prefab("Mike");
		// Mike's animator sits on a child named Sprite, and the scared check at the end reads its
		// clip.
		Part<tk2dSpriteAnimator>(script.mike, "Sprite");
		script.mike.AddComponent<Mike>();
		tutorial.tutorialMonster = monster;
		tutorial.checkpointMike = Inactive("Checkpoint Mike").AddComponent<Mike>();
		go.SetActive(true);
		EngineHost.Step(2);
		Assert.Equal(PlayerScript.State.CutScene, player.state);
		// The opening cutscene is over after 15 seconds of frames.
		EngineHost.Step(60 * 15);
		Assert.Equal(PlayerScript.State.Normal, player.state);

		var trigger = Block("Stage 1", new Vector2(3, 0.5f), Vector2.one);
		trigger.GetComponent<BoxCollider2D>().isTrigger = true;
		trigger.AddComponent<TutorialTrigger>().progress = 1;
		// Walking right for 40 frames crosses the trigger at x 3, which sets progress to 1.
		EngineHost.Hold(KeyCode.RightArrow);
		EngineHost.Step(40);
		EngineHost.Hold();
		Assert.Equal(1, Tutorial.tutorialProgress);
		EngineHost.Step(2);
		Assert.True(monster.activeSelf);
		// The hit is sent as the message the monster handles, with the player as its argument.
		monster.SendMessage("OnBulletHit", player.gameObject);
		EngineHost.Step(70);
		Assert.Equal(2, Tutorial.tutorialProgress);
		Assert.True(tutorial.mike.scared);
		Assert.Equal("mike-scared", tutorial.mike.GetComponentInChildren<tk2dSpriteAnimator>().CurrentClip.name);
	}

	// Passing the critic's spot starts the cutscene, then the fight.
	[Fact]
	public void CriticEncounterStartsTheFight()
	{
		Level();
		GameControl.previousScene = 5;
		var boss = Inactive("Critic");
		boss.transform.position = new Vector3(8, 0.5f, 0);
		boss.AddComponent<Rigidbody2D>();
		boss.AddComponent<BoxCollider2D>();
		boss.AddComponent<AudioSource>();
		boss.AddComponent<WalkingEnemyScript>();
		boss.AddComponent<BouncingScript>();
		Child(boss, "Spawner").AddComponent<Spawner>().prefab = EngineHost.Prefab("Ball");
		Part<tk2dSpriteAnimator>(boss, "Sprite");
		var critic = boss.AddComponent<Critic>();
		critic.music = new AudioClip { name = "Boss Music" };
		var trigger = Inactive("Encounter");
		trigger.transform.position = new Vector3(1, 0, 0);
		var encounter = trigger.AddComponent<Area52Critic>();
		encounter.critic = critic;
		encounter.barrier = Child(trigger, "Barrier");
		trigger.SetActive(true);
		// Walking right for 30 frames passes the trigger at x 1, which starts the cutscene and
		// stops the level music.
		EngineHost.Hold(KeyCode.RightArrow);
		EngineHost.Step(30);
		EngineHost.Hold();
		Assert.Equal(PlayerScript.State.CutScene, player.state);
		Assert.False(MusicPlayer.instance.music.isPlaying);
		// After 20 seconds of frames the fight has begun: the barrier is up, the player is free,
		// and the critic's clip is playing.
		EngineHost.Step(60 * 20);
		Assert.True(critic.active);
		Assert.True(encounter.barrier.activeSelf);
		Assert.Equal(PlayerScript.State.Normal, player.state);
		Assert.Equal("Boss Music", MusicPlayer.instance.music.clip.name);
	}
}
