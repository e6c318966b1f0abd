/*
 * Removes itself at start if the cape is already owned. On collection it sets and saves that flag,
 * shows two dialogue lines and unlocks SUPERNERD once all five checked upgrades are owned.
 */
using UnityEngine;

public class CapeUpgrade : PickupScript {
	
	// Use this for initialization
	public override void Start() {
		base.Start();
		
		if (GameControl.upgrade_Cape)
		{
			Destroy(gameObject);
		}

	}
	
	void Collected()
	{
		GameControl.upgrade_Cape = true;
		GameControl.Save();
		CameraScript.mainCamera.StartCoroutine("Upgraded");
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_upgrade"], Color.cyan, LocalizedText.strings["upg_cape1"]));
		DialogueScript.instance.AddText(new Dialogue(LocalizedText.strings["upg_cape2"]));

		if (GameControl.upgrade_Cape && GameControl.upgrade_LaserScope && GameControl.upgrade_PowerGlove && GameControl.upgrade_ProPad && GameControl.upgrade_SuperScope)
		{
			Achievements.instance.UnlockAchievement("SUPERNERD");
		}

	}
	
}
