/*
 * While enabled, puts the player in vvvvvv mode and shows tutorial lines as gravity flips: one on
 * the first reversal, then others after three and eight flips.
 */
using UnityEngine;

public class VVVVVVMode : MonoBehaviour
{
	/// <summary>
	/// Static, so stages already shown are not repeated when a new instance is created.
	/// </summary>
	public static int dialogueStage;

	private bool wasGravityJustReversed;

	private int timesJumped;

	public PlayerScript player;

	private void OnEnable()
	{
		player.vvvvvvMode = true;
		// Seeded from the current gravity so enabling does not count as a flip.
		wasGravityJustReversed = player.reverseGravity;
	}

	private void OnDisable()
	{
		player.vvvvvvMode = false;
	}

	private void OnDestroy()
	{
		player.vvvvvvMode = false;
	}

	private void Update()
	{
		if (dialogueStage == 0 && PlayerScript.instance.reverseGravity)
		{
			DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["vvv-1"]));
			dialogueStage = 1;
		}
		if (dialogueStage == 1 && timesJumped >= 3)
		{
			DialogueScript.instance.AddText(new Dialogue(LocalizedText.strings["vvv-2"]));
			dialogueStage = 2;
		}
		if (dialogueStage == 2 && timesJumped >= 8)
		{
			DialogueScript.instance.AddText(new Dialogue(LocalizedText.strings["vvv-3"]));
			dialogueStage = 3;
		}
		// Each change of reverseGravity, in either direction, counts as one jump.
		if (wasGravityJustReversed != player.reverseGravity)
		{
			timesJumped++;
		}
		wasGravityJustReversed = player.reverseGravity;
	}
}
