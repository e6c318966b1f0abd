using UnityEngine;

/// <summary>
/// Pops up "skin unlocked" for each flag GameControl.UnlockSkins sets, one at a time, then clears
/// the flag. The flags may be set before any Notification exists.
/// </summary>
public class Notification : MonoBehaviour
{
	public static bool[] skinUnlockNotifications = new bool[3];

	public tk2dTextMesh text;
	public float showTime = 3f;

	int showing = -1;
	float shownAt;

	void Update()
	{
		// Counted in real seconds, so a popup also ends while the game is paused.
		if (showing >= 0 && Time.realtimeSinceStartup - shownAt >= showTime)
		{
			skinUnlockNotifications [showing] = false;
			showing = -1;
			text.gameObject.SetActive (false);
		}
		if (showing < 0)
		{
			for (int i = 0; i < skinUnlockNotifications.Length; i++)
			{
				if (skinUnlockNotifications [i])
				{
					showing = i;
					shownAt = Time.realtimeSinceStartup;
					text.gameObject.SetActive (true);
					text.text = LocalizedText.strings ["skin_unlk"];
					break;
				}
			}
		}
	}
}
