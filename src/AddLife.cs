/*
 * An extra-life pickup that deletes itself at difficulty 2 or below.
 */
using UnityEngine;

public class AddLife : PickupScript 
{
	void Awake()
	{
		if (GameControl.difficulty <= 2)
			Destroy (gameObject);
	}

	void Collected()
	{
		GameControl.instance.AddLives ();
	}
}
