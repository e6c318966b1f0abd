/*
 * On the player's first valid contact, sends a localised dialogue line to DialogueScript. It can
 * add a speaker name and colour, interrupt or queue the line, and queue a reply after it. Start
 * only logs missing or unknown localisation keys.
 */
using UnityEngine;

public class DialogTrigger : MonoBehaviour {
	public string theDialogue;
	public string stringId;
	public bool specifyCharacter;
	public string characterName;
	public string nameStringId;
	public Color characterColor;
	public bool interrupt;
	public bool resetQueue;
	public string nerdsReply;
	public string replyStringId;
	public bool instantReply;
	/// <summary>
	/// Set once the line is sent, so the trigger fires once.
	/// </summary>
	public bool triggered;
	public bool mustBeFacingRight;
	public string demoVersion;
	public bool ignoreInDemo;

	void Start () {
		if (stringId == "") {
			Debug.LogError("Missing Localisation ID! Text: " + theDialogue);
		}
		else if (!LocalizedText.strings.ContainsKey(stringId)) {
			Debug.LogError(stringId + " key doesn't exist in the localisation file.");
		}
		if (nerdsReply != "" && replyStringId == "") {
			Debug.LogError("Missing Localisation ID in reply! Text: " + nerdsReply);
		}
		else if (replyStringId != "" && !LocalizedText.strings.ContainsKey(replyStringId)) {
			Debug.LogError(replyStringId + " key doesn't exist in the localisation file.");
		}
	}

	void OnTriggerEnter2D (Collider2D theCollider) {
		if (theCollider.gameObject.tag == "Player" && !triggered) {
			if (GameControl.demoMode) {
				// Demo text replaces theDialogue, and is shown in place of the stringId line.
				if (demoVersion != "") theDialogue = demoVersion;
				// These returns happen before triggered is set, so ignoreInDemo and facing checks
				// are tested again on each entry.
				if (ignoreInDemo) return;
			}

			if (mustBeFacingRight && PlayerScript.instance.facingDirection != 1) {
				return;
			}
			string text = GameControl.demoMode && demoVersion != "" ? demoVersion : LocalizedText.strings[stringId];
			Dialogue inputText = new Dialogue(text, false);
			if (specifyCharacter) {
				// The name comes from nameStringId when given, otherwise from characterName.
				inputText = new Dialogue((nameStringId != "" ? LocalizedText.strings[nameStringId] : characterName), characterColor, text);
			}
			DialogueScript.instance.instantReply = instantReply;
			if (resetQueue) {
				DialogueScript.instance.ClearText();
			}
			// interrupt shows the line at once, otherwise it is queued after current text.
			if (interrupt) {
				DialogueScript.instance.DisplayText(inputText);
			}
			else {
				DialogueScript.instance.AddText(inputText);
			}
			// The reply is always queued, after the main line.
			if (replyStringId != "") DialogueScript.instance.AddText(new Dialogue(LocalizedText.strings[replyStringId], false));
			
			triggered = true;
		}
	}
}
