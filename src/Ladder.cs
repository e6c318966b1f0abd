using UnityEngine;

/// <summary>
/// A ladder: a trigger on the Ladders layer. While the player is inside it, it is in his canClimb
/// list, so up or down there climbs it.
/// </summary>
public class Ladder : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.tag == "Player" && !PlayerScript.instance.canClimb.Contains(gameObject))
		{
			PlayerScript.instance.canClimb.Add(gameObject);
		}
	}

	void OnTriggerExit2D(Collider2D collider)
	{
		if (collider.gameObject.tag == "Player")
		{
			PlayerScript.instance.canClimb.Remove(gameObject);
		}
	}
}
