/*
 * Spawns one random power-up at a time here while the ending's rabbit enemy exists. It starts 7
 * seconds after level load and waits timeBetweenSpawns between spawns. Once the rabbit is gone, it
 * removes the item and empties the inventory box.
 */
using UnityEngine;

public class HellEndingSpawners : MonoBehaviour 
{
	public FinishHimEnding endingScript;
	public GameObject[] powerUps;
	public GameObject replacesItem;
	public float timeBetweenSpawns;
	float lastSpawnTime;

	void Update()
	{
		if (endingScript.rabbitEnemy != null && Time.timeSinceLevelLoad >= 7f && replacesItem == null && Time.time - lastSpawnTime > timeBetweenSpawns)
		{
			GameObject itemToSpawn = Instantiate (powerUps [Random.Range (0, powerUps.Length)], transform.position, Quaternion.identity);
			replacesItem = itemToSpawn;
			lastSpawnTime = Time.time;
		}
		if (endingScript.rabbitEnemy == null && replacesItem != null)
		{
			Destroy (replacesItem);
			InventoryBox.instance.currentItem = InventoryBox.Item.None;
			InventoryBox.instance.ammo = 0;
		}
	}
}
