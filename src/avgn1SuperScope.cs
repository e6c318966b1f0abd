/*
 * Sets the player's avgn1Superscope flag on collection and shows one of six localized lines,
 * picked by a random integer from 0 to 5.
 */
using UnityEngine;

public class avgn1SuperScope : PickupScript {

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
		PlayerScript.instance.avgn1Superscope = true;

		int line = Random.Range(0, 6);

		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["scope1-" + line]));
	}
}
