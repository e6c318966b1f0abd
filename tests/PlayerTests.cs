using UnityEngine;
using Xunit;

public class PlayerTests : LevelRig
{
	// Job 10: the player runs right while right is held, and a jump leaves the floor and lands.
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
	}
}
