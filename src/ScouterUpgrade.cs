/*
 * Removes itself at start if the laser scope is already owned. On collection it sets and saves
 * that flag, which PickupScript needs before hidden pickups appear, shows two dialogue lines and
 * checks for SUPERNERD.
 */
using UnityEngine;

public class ScouterUpgrade : PickupScript {

	// Use this for initialization
	public override void Start () {
		base.Start();
		
		if (GameControl.upgrade_LaserScope)
		{
			Destroy(gameObject);
		}

	}
	
	void Collected()
	{
		GameControl.upgrade_LaserScope = true;
		GameControl.Save();
		CameraScript.mainCamera.StartCoroutine("Upgraded");
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_upgrade"], Color.cyan, LocalizedText.strings["upg_scout-1"]));
		DialogueScript.instance.AddText(new Dialogue(LocalizedText.strings["upg_scout-2"]));

		if (GameControl.upgrade_Cape && GameControl.upgrade_LaserScope && GameControl.upgrade_PowerGlove && GameControl.upgrade_ProPad && GameControl.upgrade_SuperScope)
		{
			Achievements.instance.UnlockAchievement("SUPERNERD");
		}

	}
}
