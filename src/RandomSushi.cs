/*
 * Sets one of three sprites, sushi/0 to sushi/2, at random.
 */
using UnityEngine;

public class RandomSushi : MonoBehaviour {

	void Start () {
		GetComponent<tk2dSprite> ().SetSprite ("sushi/" + UnityEngine.Random.Range (0, 3));
	}
}
