using UnityEngine;

/// <summary>
/// A label that shows a string from the loaded language table, and shows it again whenever a table
/// is loaded (LocalizedText sets changedLanguage); the flag is cleared once every label has
/// refreshed.
/// </summary>
public class StaticText : MonoBehaviour
{
	public static bool changedLanguage;

	public string textId;

	void Start()
	{
		SetText ();
	}

	void Update()
	{
		if (changedLanguage)
			SetText ();
	}

	// Runs after every label's Update.
	void LateUpdate()
	{
		changedLanguage = false;
	}

	void SetText()
	{
		GetComponent<tk2dTextMesh> ().text = LocalizedText.strings [textId];
	}
}
