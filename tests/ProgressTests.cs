/*
 * Progress flags are set by hand in GameControl's statics, then Achievements and a scene change
 * are driven, and the results are read from the flags and from the Debug.Log text that Rig
 * captures. Each achievement is seen only as a log line that names it.
 */
using UnityEngine;
using Xunit;

public class ProgressTests : Rig
{
	// A scene change unlocks the skin of a level whose four carts were all found, a
	// Notification shows it once, and the major achievements are checked.
	[Fact]
	public void SceneChangeUnlocksSkinAndAchievements()
	{
		Core();
		GameControl.levelsCompleted[1, 2] = true;
		for (int i = 0; i < 4; i++) GameControl.nerdCarts[1, 2, i] = true;
		GameControl.avgn2Beaten = true;
		GameControl.GoToScene("Map");
		EngineHost.Step();
		Assert.True(GameControl.skinsUnlocked[0]);
		// Only skin 0 follows from the carts of level [1, 2], so skin 1 stays locked.
		Assert.False(GameControl.skinsUnlocked[1]);
		Assert.Contains("Achievement unlocked: BEATAVGN2", log.ToString());

		var popup = Inactive("Notification");
		var notification = popup.AddComponent<Notification>();
		notification.text = Child(popup, "Text").AddComponent<tk2dTextMesh>();
		popup.SetActive(true);
		EngineHost.Step(2);
		Assert.Equal(LocalizedText.strings["skin_unlk"], notification.text.text);
		// After 200 more frames the popup has cleared the pending flag for skin 0 and hidden its
		// text.
		EngineHost.Step(200);
		Assert.False(Notification.skinUnlockNotifications[0]);
		Assert.False(notification.text.gameObject.activeSelf);
	}

	[Fact]
	public void AnAchievementIsUnlockedOnce()
	{
		Core();
		GameControl.avgn1Characters = new[] { true, true, true, false };
		Achievements.instance.AllCharacters();
		Assert.DoesNotContain("ALLCHARACTERS", log.ToString());
		GameControl.avgn1Characters[3] = true;
		Achievements.instance.AllCharacters();
		Achievements.instance.AllCharacters();
		// Two calls after the fourth character is set must still leave exactly one log line.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(log.ToString(), "ALLCHARACTERS"));
	}

	[Fact]
	public void PerfectNeedsEveryCompletedLevelPerfect()
	{
		Core();
		GameControl.avgn2Beaten = true;
		GameControl.levelsCompleted[1, 1] = GameControl.levelsCompleted[2, 1] = true;
		GameControl.perfectLevels[1, 1] = true;
		// Level [2, 1] is completed but not perfect, so the check must not fire yet.
		Achievements.instance.PerfectAchievement();
		Assert.DoesNotContain("PERFECTAVGN2", log.ToString());
		GameControl.perfectLevels[2, 1] = true;
		Achievements.instance.PerfectAchievement();
		Assert.Contains("PERFECTAVGN2", log.ToString());
	}
}
