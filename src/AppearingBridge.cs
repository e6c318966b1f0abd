/*
 * Hides every child of the object on Awake. BuildBridge then reveals the children one at a time,
 * waiting appearSpeed seconds before each one and playing appearSound on that child's AudioSource.
 */
using UnityEngine;
using System.Collections;

public class AppearingBridge : MonoBehaviour {
	
	public float appearSpeed;
	public AudioClip appearSound;
	private Transform[] bridgeObjects;
	public bool built;

	// Use this for initialization
	void Awake () {
		// The children are cached before they are deactivated. The array also holds this object's
		// own transform, which both loops skip.
		bridgeObjects = GetComponentsInChildren<Transform>();
		
		foreach (Transform t in bridgeObjects)
		{
			if (t != transform){
				t.gameObject.SetActive(false);
			}
		}
	}
	
	public void BuildBridge()
	{
		if (!built)
		{
			StartCoroutine(BridgeAppear());
			// This is set right after the coroutine starts, so later calls do nothing even while
			// the reveal is still running.
			built = true;
		}
	}

	IEnumerator BridgeAppear()
	{
		foreach (Transform t in bridgeObjects)
		{
			if (t != transform)
			{
				Debug.Log(t);
				yield return new WaitForSeconds(appearSpeed);
				t.gameObject.SetActive(true);
				t.GetComponent<AudioSource>().PlayOneShot(appearSound);
			}
		}
	}
}
