using UnityEngine;

/// <summary>
/// The second campaign's HUD of the four characters' heads: heads not yet unlocked are black, the
/// current character's is lit, the others dimmed.
/// </summary>
public class CharacterHeads : MonoBehaviour
{
	public tk2dSprite[] heads;

	void Start()
	{
		UpdateSprites ();
	}

	public void UpdateSprites()
	{
		for (int i = 0; i < heads.Length; i++)
		{
			if (!GameControl.avgn1Characters [i])
				heads [i].color = Color.black;
			else
				heads [i].color = i == PlayerScript.currentCharacter ? Color.white : Color.gray;
		}
	}
}
