/*
 * Collecting a cart marks only tempNerdCarts, at the current level and cartNumber;
 * CheckpointScript later copies that array into nerdCarts. Start resets the temporary flags from
 * nerdCarts and dims carts already recorded there.
 */
using UnityEngine;

public class NERDCart : PickupScript {
	
	[Range(0, 3)]
	public int cartNumber;

	void Collected()
	{
		GameControl.tempNerdCarts[(int)GameControl.currentLevel.x, (int)GameControl.currentLevel.y, cartNumber] = true;
	}

	public override void Start () {
		base.Start();

		System.Array.Copy(GameControl.nerdCarts, GameControl.tempNerdCarts, GameControl.nerdCarts.Length);

		if (GameControl.nerdCarts[(int)GameControl.currentLevel.x, (int)GameControl.currentLevel.y, cartNumber]) {
			GetComponentInChildren<tk2dSprite>().color = new Color(0.25f, 0.25f, 0.25f, 0.5f);
		}
	}
}
