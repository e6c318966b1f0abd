using UnityEngine;

/// <summary>
/// A label that shows a string from the loaded language table, and shows it again whenever a table
/// is loaded (LocalizedText sets changedLanguage). The flag is cleared a frame after a label first
/// sees it, so every label has an Update with it set, whatever the order of updates.
/// </summary>
public class StaticText : MonoBehaviour
{
	public static bool changedLanguage;
	// The frame in which a label first saw changedLanguage set, or -1.
	static int changeSeen = -1;

	public string textId;

	void Start()
	{
		SetText ();
	}

	void Update()
	{
		if (changedLanguage)
		{
			SetText ();
			if (changeSeen < 0)
				changeSeen = Time.frameCount;
		}
	}

	// Runs after every label's Update.
	void LateUpdate()
	{
		if (changeSeen >= 0 && Time.frameCount > changeSeen)
		{
			changedLanguage = false;
			changeSeen = -1;
		}
	}

	void SetText()
	{
		GetComponent<tk2dTextMesh> ().text = LocalizedText.strings [textId];
	}
}
