/*
 * Removes itself at start if the power glove is already owned. On collection it sets and saves
 * that flag, shows one dialogue line, activates prompt and unlocks SUPERNERD once all five checked
 * upgrades are owned.
 */
using UnityEngine;

public class GloveUpgrade : PickupScript {

	// Use this for initialization
	public override void Start () {
		base.Start();
		
		if (GameControl.upgrade_PowerGlove)
		{
			Destroy (gameObject);
		}

	}
	
	void Collected()
	{
		GameControl.upgrade_PowerGlove = true;
		GameControl.Save();
		CameraScript.mainCamera.StartCoroutine("Upgraded");
		var theText = LocalizedText.strings["upg_glove"];
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_upgrade"], Color.cyan, theText));
		prompt.SetActive(true);

		if (GameControl.upgrade_Cape && GameControl.upgrade_LaserScope && GameControl.upgrade_PowerGlove && GameControl.upgrade_ProPad && GameControl.upgrade_SuperScope)
		{
			Achievements.instance.UnlockAchievement("SUPERNERD");
		}

	}

	public GameObject prompt;
}
