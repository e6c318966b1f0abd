using UnityEngine;

/// <summary>
/// Makes a copy of its prefab at its own position every interval seconds while active and enabled.
/// It spawns from Update, so turning the component off stops it at once. Copies are tagged
/// "Spawned", so bosses can find and clear them.
/// </summary>
public class Spawner : MonoBehaviour
{
	public bool active = true;
	public GameObject prefab;
	public float interval = 2f;

	float timer;

	void Update()
	{
		if (!active)
			return;
		timer += Time.deltaTime;
		if (timer >= interval)
		{
			timer -= interval;
			GameObject spawned = Instantiate (prefab, transform.position, transform.rotation);
			spawned.tag = "Spawned";
		}
	}
}
