/*
 * Removes itself at start if the pro pad is already owned. On collection it sets and saves that
 * flag, shows one dialogue line and unlocks SUPERNERD once all five checked upgrades are owned.
 */
using UnityEngine;

public class ProPadUpgrade : PickupScript {

	// Use this for initialization
	public override void Start () {
		base.Start();
		
		if (GameControl.upgrade_ProPad)
		{
			Destroy(gameObject);
		}

	}
	
	void Collected()
	{
		GameControl.upgrade_ProPad = true;
		GameControl.Save();
		CameraScript.mainCamera.StartCoroutine("Upgraded");
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_upgrade"], Color.cyan, LocalizedText.strings["upg_pad"]));

		if (GameControl.upgrade_Cape && GameControl.upgrade_LaserScope && GameControl.upgrade_PowerGlove && GameControl.upgrade_ProPad && GameControl.upgrade_SuperScope)
		{
			Achievements.instance.UnlockAchievement("SUPERNERD");
		}

	}
}
