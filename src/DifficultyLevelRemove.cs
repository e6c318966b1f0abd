/*
 * Destroys its object at start when the game difficulty reaches removeAtDifficultyLevel.
 */
using UnityEngine;

public class DifficultyLevelRemove : MonoBehaviour {
	[Range(2, 6)]
	public int removeAtDifficultyLevel = 4;

	void Start () {
		if (GameControl.difficulty >= removeAtDifficultyLevel) {
			Destroy(gameObject);
		}
	}
}
