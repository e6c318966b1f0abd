/*
 * Deactivates this object on wake when difficulty is two or lower.
 */
using UnityEngine;

public class LivesHUD : MonoBehaviour {

	void Awake()
	{
		if(GameControl.difficulty <= 2)
			gameObject.SetActive(false);
	}

}
