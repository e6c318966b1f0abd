/*
 * The platform stays still until the player comes within 5 units. From then on it tracks the
 * player's x minus 1.5 every frame, clamped between its starting x and xMax.
 */
using UnityEngine;

public class BoobiePlatform : MonoBehaviour {
	
	public float xMax;
	private float xMin;
	
	public bool active;
	
	void Awake()
	{
		xMin = transform.position.x;
	}
	
	// Update is called once per frame
	void Update () {
		if (active)
		{
			Vector3 pos = transform.position;
			
			pos.x = Mathf.Clamp(PlayerScript.instance.transform.position.x - 1.5f, xMin, xMax);
			
			transform.position = pos;	
		}
		else if (Vector3.Distance(transform.position, PlayerScript.instance.transform.position) < 5)
		{
			active = true;
		}

	}
}
