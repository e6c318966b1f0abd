/*
 * Keeps the most recently awakened ClearScreen in a static field.
 */
using UnityEngine;

public class ClearScreen : MonoBehaviour {
	public static ClearScreen instance;
	void Awake () {
		instance = this;
	}
}
