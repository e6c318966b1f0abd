using UnityEngine;
using System.Collections;

/// <summary>
/// Shows on the map the Sexforce pieces collected: piece 0 from the tutorial (level 0-0), pieces 1
/// to 5 from stage 4 of worlds 1 to 5. The piece of the world just beaten flashes in, then
/// worldJustBeaten goes back to 0. The gate opens once all six are collected.
/// </summary>
public class SexforceGate : MonoBehaviour
{
	public static int worldJustBeaten;

	public GameObject[] pieces;
	public GameObject gate;
	public AudioClip pieceSound;

	void Start()
	{
		bool allCollected = true;
		for (int i = 0; i < pieces.Length; i++)
		{
			bool collected = i == 0 ? GameControl.levelsCompleted [0, 0] : GameControl.levelsCompleted [i, 4];
			pieces [i].SetActive (collected && i != worldJustBeaten);
			allCollected &= collected;
		}
		if (gate != null)
			gate.SetActive (!allCollected);
		if (worldJustBeaten > 0 && worldJustBeaten < pieces.Length)
			StartCoroutine (ShowNewPiece (pieces [worldJustBeaten]));
		worldJustBeaten = 0;
	}

	IEnumerator ShowNewPiece(GameObject piece)
	{
		yield return new WaitForSeconds (1f);
		AudioSource sounds = GetComponent<AudioSource> ();
		if (sounds != null)
			sounds.PlayOneShot (pieceSound);
		for (int i = 0; i < 8; i++)
		{
			piece.SetActive (!piece.activeSelf);
			yield return new WaitForSeconds (0.125f);
		}
		piece.SetActive (true);
	}
}
