using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DialogueScript : MonoBehaviour 
{
	public float delayBetweenLetters; // The time between each letter appearing.
	public float delayAfterFinish; // How long the player has to wait after finishing the message before it goes away (skippable).
	public int lineLength; // How many characters can a line hold before it goes to the next line?
	public AudioClip soundEffect; // The sound that plays when a letter appears on the screen.
	public GameObject background; // What background would you like the text box to have?

	public List<Dialogue> dialogueQueue = new List<Dialogue>(); // A list of dialogue. Put this in empty msgbox objects to initialize.
	public bool isWriting; // Is the text box writing text?
	public string whoseTalking; // Useful if you'd like to display who is currently talking.

	public static DialogueScript instance;

	[HideInInspector] public bool instantReply;

	[HideInInspector] public bool skipped;
	[HideInInspector] public bool skippedWait;
	bool finished;

	tk2dTextMesh textMesh; // The text mesh that we will be animating.
	AudioSource audiosource; // Used for sound effect of letters appearing.
	int totalTextLength; // For naming.
	bool waiting;

	public tk2dTiledSprite boxGraphic;
	Vector2 boxDimensions;
	Vector3 boxPosition;
	Vector3 textPosition;

	void Awake ()
	{
		// Only one dialogue box lives at a time; a later copy destroys itself and leaves the
		// existing instance in place.
		if(instance != null && instance != this)
			Destroy(gameObject);
		else
			instance = this;

		textMesh = GetComponent<tk2dTextMesh>();
        audiosource = GetComponent<AudioSource>();

        // The starting box size and positions are stored so addLineBreaks can grow the box from
        // them and shrink it back.
        boxDimensions = boxGraphic.dimensions;
		boxPosition = boxGraphic.transform.localPosition;
		textPosition = textMesh.transform.localPosition;

        if(background != null)
			background.SetActive(false);

		// WriteText runs for the object's whole life and idles while the queue is empty.
		StartCoroutine("WriteText");
	}

	/******************************************
	/**  Function to Display a Piece of Text
	/******************************************/
	public void DisplayText(Dialogue dialogue)
	{
		// The coroutine is restarted so the new dialogue replaces the one being typed instead of
		// waiting behind it.
		StopCoroutine("WriteText"); 
		if(dialogueQueue.Count > 0)
			dialogueQueue.RemoveAt(0);
		dialogueQueue.Insert(0, dialogue);
		finished = false;
		StartCoroutine("WriteText");
	}

	public void AddText(Dialogue dialogue)
	{
		dialogueQueue.Add(dialogue);
	}

	public void RestartText(Dialogue dialogue)
	{
		dialogueQueue.Clear();
		DisplayText(dialogue);
	}

	public void ClearText()
	{
		StopCoroutine("WriteText");
        dialogueQueue.Clear();
        StartCoroutine("WriteText");
	}

	/// <summary>
	/// Wraps words at lineLength characters and resizes the box for every line past three. Each
	/// extra line adds 12 to the box height, so five lines add 24.
	/// </summary>
	string addLineBreaks(string inputText)
	{
		string outputText = "";
		int cursor = 0;
		int lines = 0;

		string[] paragraphs = inputText.Split('\n');

		lines = paragraphs.Length;

		foreach(string paragraph in paragraphs)
		{
			foreach(string word in paragraph.Split(' '))
			{
				// A single word longer than lineLength still goes on one line and is not split.
				if(cursor + word.Length > lineLength)
				{
					outputText += "\n";
					cursor = 0;
					lines++;
				}
				// Each word keeps a trailing space, so the cursor counts that space too.
				outputText += word + " ";
				cursor += word.Length + 1;
			}
			outputText += "\n";
			cursor = 0;
		}
		if(lines > 3)
		{
			boxGraphic.dimensions = boxDimensions + Vector2.up * ((lines - 3) * 12);
			boxGraphic.transform.localPosition = boxPosition + Vector3.up * 0.375f * (lines - 3);
			textMesh.transform.localPosition = textPosition + Vector3.up * 0.625f * (lines - 3);
		}
		else
		{
			boxGraphic.dimensions = boxDimensions;
			boxGraphic.transform.localPosition = boxPosition;
			textMesh.transform.localPosition = textPosition;
		}
		return outputText;
	}

	IEnumerator WriteText()
	{
		while(true)
		{
			// Waiting one frame lets DisplayText or AddText fill the queue before this loop checks
			// it.
			yield return null;

			isWriting = false;

			while(dialogueQueue.Count > 0)
			{
				string completeText = addLineBreaks(dialogueQueue[0].text); // Record the complete message so that we can look at characters one at a time.
				int cursor = 0;
				textMesh.text = ""; // Clear the text box.
				skipped = false;
				skippedWait = false;
				totalTextLength = 0; // Reset the length.
				bool allowSkip = false;

				if(background != null)
						background.SetActive(true);

				totalTextLength = completeText.Length; // Set length to complete text length.

				while(cursor < totalTextLength) // While we haven't written the entire message..
				{
					isWriting = true;

					// If the letter isn't a space or a skip, play the sound effect.
					if(completeText[cursor] != ' ' && completeText[cursor] != '\n' && !skipped)
						audiosource.PlayOneShot(soundEffect);

					string t = "";
					// A dialogue with no speaker name gets no colour codes at all.
					if(dialogueQueue[0].character != "")
					{
						if(cursor == 0)
						{
							// The gradient code goes in front of the first letter, and the colour
							// is reset once the letter count equals the speaker name's length.
							t += "^G" + ToHex(dialogueQueue[0].color) + "FF" + ToHex(dialogueQueue[0].color2) + "FF";
						}
						else if (cursor == dialogueQueue[0].character.Length) {
							t += "^cffff";
						}
					}
					t +=  completeText[cursor++];

					textMesh.text += t; // Add the next letter onto the end of the existing text.

					// A skip counts only once OK has been released after typing starts, so the
					// press that opened the box doesn't skip it.
					if(!ReadControls.ok)
						allowSkip = true;

					// Wait.
					if(!allowSkip || PlayerScript.instance != null && PlayerScript.instance.state != PlayerScript.State.CutScene || (!ReadControls.ok || cursor <= 4))
						yield return new WaitForSeconds(delayBetweenLetters);
					else
					{
						// While skipping, the remaining letters come out without a wait and
						// without sound.
						skipped = true;
					}
				}

				isWriting = false;

				// finished must be true for SkippableWait to loop, and WaitForText waits on it.
				finished = true;
				if (!instantReply)
				{
					yield return StartCoroutine(SkippableWait(delayAfterFinish));
				}
				else
				{
					instantReply = false;
					yield return StartCoroutine(SkippableWait(delayAfterFinish / 4));
				}

				finished = false;

				cursor = 0;
				textMesh.text = "";
				dialogueQueue.RemoveAt(0);
			}

			if(background != null)
				background.SetActive(false);
			textMesh.text = ""; // Writing is over, clear the text box.
		}
	}

	string ToHex (Color color)
	{
		Color32 color32 = color;
		int r = color32.r;
		int g = color32.g;
		int b = color32.b;
		return r.ToString("X2") + g.ToString("X2") + b.ToString("X2");
	}

	public IEnumerator SkippableWait(float time, bool unskippable = false)
	{
		bool allowSkip = false;

		float startTime = Time.time;
		float finishTime = startTime + time;

		waiting = true;
		while(Time.time < finishTime && finished)
		{
			// Skipping needs OK to be released first and at least 0.25 seconds of waiting.
			if(!ReadControls.ok && !unskippable && Time.time > startTime + 0.25f)
				allowSkip = true;

			if(finished && allowSkip)
			{
                if (PlayerScript.instance == null || PlayerScript.instance.state == PlayerScript.State.CutScene)
                {
                    if (ReadControls.ok && Time.time > startTime + 0.26f)
                    {
                        skippedWait = true;
                        break;
                    }
                }
			}
			yield return null;
		}

		// If DisplayText cleared finished during the wait, the wait ends at once.
		if(!finished)
		{
			waiting = false;
			yield break;
		}
		waiting = false;
		yield return null;
	}

	public IEnumerator WaitForText(bool interrupted = false)
	{
		while(!finished)
		{
			yield return null;
		}

		if(interrupted)
		{
			yield return new WaitForSeconds(0.25f);
			yield break;
		}
		// When not interrupted, this waits until the after-message pause ends or is skipped.
		while (waiting && !skippedWait)
			yield return null;
		yield return null;
	}
}
/******************************************
/**  Dialogue Class
/******************************************/
public class Dialogue
{
	public string character;
	public Color color;
	public Color color2;
	public string text;

	public Dialogue(string theText, bool noCharacter = false)
	{
		// Without the flag, the text gets the "NERD" speaker prefix in yellow to red.
		character = !noCharacter ? "NERD" : "";
		color = Color.yellow;
		color2 = Color.red;
		text = "";
		if(!noCharacter)
			text += character + ": ";
		text += theText;
	}
	// Dialogue 1 gradient colored text
	public Dialogue(string theCharacter, Color theColor, Color theColor2, string theText)
	{
		character = theCharacter;
		color = theColor;
		color2 = theColor2;
		text = character + ": " + theText;
	}
	// Dialogue 2 single colored text
	public Dialogue(string theCharacter, Color theColor, string theText)
	{
		character = theCharacter;
		color = theColor;
		color2 = theColor;
		text = character + ": " + theText;
	}
}
