/*
 * Removes itself at start if the loafers are already owned. On collection it sets and saves that
 * flag and shows one dialogue line, with no SUPERNERD check.
 */
using UnityEngine;

public class LoafersUpgrade : PickupScript {

	// Use this for initialization
	public override void Start () {
		base.Start();
		
		if (GameControl.upgrade_Loafers)
		{
			Destroy(gameObject);
		}

	}
	
	void Collected()
	{
		GameControl.upgrade_Loafers = true;
		GameControl.Save();
		CameraScript.mainCamera.StartCoroutine("Upgraded");
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_mike"], Colors.CornflowerBlue, Colors.CadetBlue,  LocalizedText.strings["upg_loafr"]));
	}
	
}
