/*
 * Keeps the mine at its starting x and never lets it rise above its starting y, so it can only
 * move down. The links follow it from this object's position with compressed spacing.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChainedMine : MonoBehaviour {

	public Transform mine;
	public GameObject chainLinkPrefab;
	public float chainLinkDistance;
	private float chainLength;
	
	private List<GameObject> chain = new List<GameObject>();
	private Vector2 mineStartPos;
	private Transform transform;

	void Awake()
	{
		transform = gameObject.transform;
		mineStartPos = mine.position;
		chainLength = mineStartPos.y - transform.position.y;

		for (int i = 1; i < (chainLength / chainLinkDistance); i++)
		{
			chain.Add(Instantiate(chainLinkPrefab) as GameObject);
			chain[chain.Count - 1].transform.parent = transform;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (mine != null)
		{
			Vector3 minePos = mine.position;
			minePos.y = Mathf.Min(minePos.y, mineStartPos.y);
			minePos.x = mineStartPos.x;
			mine.position = minePos;

			// When the mine's local y equals chainLength, stretch is 1 and the links keep their
			// normal spacing. At half that height, stretch is 2 and each gap halves.
			float stretch = chainLength / mine.localPosition.y;
			Vector3 basePos = transform.position;
		
			for (int i = 0; i < chain.Count; i++)
			{
				Vector3 linkPos = basePos;
				linkPos.y += (i + 1) * chainLinkDistance / stretch;
				chain[i].transform.position = linkPos;
			}
		}
	}
}
