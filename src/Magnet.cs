/*
 * While active, pulls the player's x toward the magnet at strength units per second each frame.
 */
using UnityEngine;

public class Magnet : MonoBehaviour {

	public bool active;
	public float strength;

	void Start () 
	{
	}
	
	void Update()
	{
		if(active)
		{
			Vector3 playerPos = PlayerScript.instance.transform.position;
			playerPos.x = Mathf.MoveTowards(playerPos.x, transform.position.x, strength * Time.deltaTime);
			PlayerScript.instance.transform.position = playerPos;
		}
	}
}
