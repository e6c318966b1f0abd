using UnityEngine;

/// <summary>
/// Picks a fart sound at random from its list, never the same one twice in a row.
/// </summary>
public class FartRandomizer : MonoBehaviour
{
	public AudioClip[] farts;

	int lastFart = -1;

	public AudioClip FartSound()
	{
		if (farts.Length == 0)
			return null;
		int fart = Random.Range (0, farts.Length);
		if (fart == lastFart && farts.Length > 1)
			fart = (fart + 1) % farts.Length;
		lastFart = fart;
		return farts [fart];
	}
}
