/*
 * Raises the player's weaponUpgrade by one on collection, capped at 2.
 */
using UnityEngine;

public class UpgradeGun : PickupScript {

	void Collected()
	{
		if (PlayerScript.instance.weaponUpgrade < 2)
		{
			PlayerScript.instance.weaponUpgrade++;
		}
	}
}
