using UnityEngine;

/// <summary>
/// A trigger along the tutorial's path: the player entering it raises Tutorial.tutorialProgress to
/// progress, so the tutorial goes on to that stage. Progress is never lowered, so walking back
/// through an earlier trigger does nothing.
/// </summary>
public class TutorialTrigger : MonoBehaviour
{
	public int progress;

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.tag == "Player" && Tutorial.tutorialProgress < progress)
		{
			Tutorial.tutorialProgress = progress;
		}
	}
}
