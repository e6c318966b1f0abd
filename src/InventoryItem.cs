/*
 * Gives the inventory box this item on collection. Ammo adds on when the same item is already held
 * and replaces the count otherwise; any rigidbody uses continuous collision.
 */
using UnityEngine;

public class InventoryItem : PickupScript {
	
	public InventoryBox.Item item;
	public int ammo;

	// Use this for initialization
	public override void Start () {
		base.Start();

		Rigidbody2D r = GetComponent<Rigidbody2D>();
		if (r != null)
		{
			r.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
		}
	}
	
	void Collected()
	{
		if (InventoryBox.instance.currentItem == item)
		{
			InventoryBox.instance.ammo += ammo;
		}
		else
		{
			InventoryBox.instance.ammo = ammo;
		}
		
		InventoryBox.instance.currentItem = item;
	}
}
