/*
 * Replaces its own object with one randomly chosen prefab at the same position, then destroys
 * itself.
 */
using UnityEngine;

public class SpawnRandomEnemy : MonoBehaviour
{
    public GameObject[] enemies;

	// Use this for initialization
	void Awake()
    {
        GameObject enemy = Instantiate(enemies[Random.Range(0, enemies.Length)], transform.position, Quaternion.identity) as GameObject;
        if(enemy.layer == LayerMask.NameToLayer("Items"))
        {
            Rigidbody2D rigid = enemy.GetComponent<Rigidbody2D>();
            if(rigid != null)
            {
                // The int overload of Random.Range excludes 5, so the leftward push is 3, 6, 9 or
                // 12.
                rigid.velocity += (Vector2.left * (Random.Range(1, 5) * 3));
            }
        }
        Destroy(gameObject);
	}
}
