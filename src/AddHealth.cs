/*
 * Health pickup: it turns on continuous 2D collision, and Collected raises health by a
 * difficulty-based amount without passing maxHealth.
 */
using UnityEngine;

public class AddHealth : PickupScript
{
	public override void Start()
	{
		base.Start ();
		Rigidbody2D rb = GetComponent<Rigidbody2D> ();
		if (rb != null)
			rb.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
	}

	void Collected()
	{
		if (GameControl.playerHealth < GameControl.maxHealth)
		{
			// Difficulty 0 or 1 gives 2 and higher gives 1, so health 2 of 3 becomes Min(4, 3) =
			// 3.
			int amountToAdd = (GameControl.difficulty <= 1 ? 2 : 1);
			GameControl.playerHealth = Mathf.Min (GameControl.playerHealth + amountToAdd, GameControl.maxHealth);
		}
	}

}
