using UnityEngine;
using Xunit;

public class CameraTests : LevelRig
{
	// The camera follows the player along x, and stops at a hard limit however far across
	// a wide level it stands.
	[Fact]
	public void CameraFollowsThePlayerUpToAHardLimit()
	{
		Level();
		Block("Hard Limit", new Vector2(60, 5), new Vector2(1, 40), "HardCameraLimits");
		EngineHost.Step();
		Assert.Equal(60 - cameraScript.bounds.width / 2, cameraScript.cameraLimits.xMax, 2);
		EngineHost.Hold(KeyCode.RightArrow);
		EngineHost.Step(90);
		Assert.InRange(cameraScript.transform.position.x, player.transform.position.x - 1, player.transform.position.x + 1);
		EngineHost.Step(600);
		Assert.True(player.transform.position.x > 45);
		Assert.True(cameraScript.transform.position.x <= 60 - cameraScript.bounds.width / 2 + 0.01f);
	}
}
