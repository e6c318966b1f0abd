/*
 * Spawns link objects between this object and linkedObject, and each LateUpdate spaces them evenly
 * along the straight line between the two. The count comes from chainLength divided by
 * chainLinkDistance; for example, a length of 2 with a spacing of 0.4375 gives 4.57, so i runs
 * from 1 to 4 and makes 4 links.
 */
using UnityEngine;
using System.Collections.Generic;

public class Chain : MonoBehaviour {
	public Transform linkedObject;
	public GameObject chainLinkPrefab;
	public float chainLinkDistance = 0.4375f; //dimensions of the sprite
	public float chainLength;
	public bool active = true;
	public int orderInLayer;
	public bool dontParentLinks;

	public List<GameObject> chain = new List<GameObject>();

	void Awake()
	{
		// With a length of zero, only the vertical distance to linkedObject is measured.
		if (chainLength == 0)
		{
			chainLength = Mathf.Abs (linkedObject.position.y - transform.position.y);
		}
		for (int i = 1; i < (chainLength / chainLinkDistance); i++)
		{
			chain.Add(Instantiate(chainLinkPrefab) as GameObject);
			if (!dontParentLinks)
			{
				chain[chain.Count - 1].transform.parent = transform;
			}
		}
		
		if (orderInLayer > 0)
		{
			foreach (GameObject link in chain)
			{
				link.GetComponent<tk2dSprite>().SortingOrder = orderInLayer;
			}
		}
	}

	void LateUpdate()
	{
		if (active && linkedObject != null)
		{
			for (int i = 0; i < chain.Count; i++)
			{
				// Link i sits (i + 1) / Count of the way along, so the last link lands exactly on
				// linkedObject.
				Vector3 distance = transform.position - (transform.position - linkedObject.transform.position) / chain.Count * (i + 1);
				
				chain[i].transform.position = distance;
			}
		}

		foreach (GameObject g in chain)
		{
			g.SetActive(active);
		}
	}
}
