/*
 * Runs the tutorial as one coroutine that waits on the static tutorialProgress counter, which
 * other scripts raise as the player advances; for example, TutorialMonster sets it to 2. At each
 * milestone the coroutine may freeze the player, play localized dialogue and release control
 * again. Whether level (0, 0) is completed chooses between the first-time lines and the
 * returning-player lines. The static helpers reformat button name strings.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour {

    public static int tutorialProgress;
    public GameObject tutorialMonster;
    private PlayerScript player;
    public Mike checkpointMike;
    [HideInInspector]
    public Mike mike;

    private bool isXboxController;
    private static string jumpButtonName;
    private static string shootButtonName;
    private static string useButtonName;
    private static string aimLockButtonName;

    public static bool allowQuit;
    public static bool firstTimeEver;
    public GameObject nesPad;

	void Start () {
        player = PlayerScript.instance;  
        tutorialMonster.SetActive(false);

        // Progress survives only a respawn in this same scene. Arriving from another scene, or
        // having no respawn point, restarts at 0, so finished steps are skipped only after a
        // respawn.
        if (GameControl.respawnPoint == null || GameControl.previousScene != UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex)
            tutorialProgress = 0;

        GameControl.currentLevel = Vector2.zero;

        // Completion of level (0, 0) allows quitting and turns off the first-time dialogue.
        allowQuit = GameControl.levelsCompleted[0, 0];
		firstTimeEver = !allowQuit;

        if(firstTimeEver)
        {
            InventoryNerd.gotTutorialPiece = false;
        }

        StartCoroutine(TutorialScenes());
	}

    void OnDestroy()
    {
        // The field is static, so it is restored here; otherwise a first-time run would leave
        // quitting disabled after the tutorial scene is gone.
        allowQuit = true;
    }

	IEnumerator TutorialScenes()
	{
		// Each milestone checks for an exact value, so a step whose number was already passed,
		// while waiting or before a respawn, is skipped rather than replayed.
		if(tutorialProgress == 0)
		{
			player.state = PlayerScript.State.CutScene;
			player.overrideAnimations = true;
			player.anim.Play("Sitting");
			yield return new WaitForSeconds(0.5f);

			//Dialogue
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["tut2-1"]));
			yield return StartCoroutine(DialogueScript.instance.WaitForText());
			if(firstTimeEver)
			{
                DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["tut2-2"]));
				yield return StartCoroutine(DialogueScript.instance.WaitForText());
                DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["tut2-3"]));
				yield return StartCoroutine(DialogueScript.instance.WaitForText());
			}
			else
			{
                DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["tut2-4"]));
				yield return StartCoroutine(DialogueScript.instance.WaitForText());
                DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["tut2-5"]));
				yield return StartCoroutine(DialogueScript.instance.WaitForText());
			}
			
			// The player stays in CutScene until the stand-up animation has had 0.75 seconds, then
			// the loop waits for another script to raise progress to 1.
			player.anim.Play("Stand-Up");
			yield return new WaitForSeconds(0.75f);
			player.overrideAnimations = false;
			player.state = PlayerScript.State.Normal;
			while(tutorialProgress < 1)
			{
				yield return null;
			}
		}

        if(tutorialProgress == 1)
        {
            // The monster appears only when progress is exactly 1; its bullet hit sets progress to
            // 2 and spawns mike.
            tutorialMonster.SetActive(true);
            yield return new WaitForSeconds(1f);
        }
		
        while(tutorialProgress < 2)
        {
            yield return null;
        }

        if(tutorialProgress == 2)
        {
            player.state = PlayerScript.State.CutScene;
            player.body.velocity = Vector2.zero;
            // mike is set by TutorialMonster in the same call that sets progress to 2, so it is
            // assigned before this runs.
            mike.scared = true;
            yield return new WaitForSeconds(2f);
            
            //Dialogue
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_mike"], Colors.CornflowerBlue, Colors.CadetBlue, LocalizedText.strings["tut2-6"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText());
            if(!firstTimeEver)
            {
                DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["tut2-7"]));
                yield return StartCoroutine(DialogueScript.instance.WaitForText());
            }
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["tut2-8"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText());
            mike.scared = false;
            
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_mike"], Colors.CornflowerBlue, Colors.CadetBlue, LocalizedText.strings["tut2-9"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText());
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["tut2-10"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText());
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_mike"], Colors.CornflowerBlue, Colors.CadetBlue, LocalizedText.strings["tut2-11"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText());
            if(!firstTimeEver)
            {
                DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["tut2-12"]));
                yield return StartCoroutine(DialogueScript.instance.WaitForText());
            }

            player.state = PlayerScript.State.Normal;
        }

        while(tutorialProgress < 3)
        {
            yield return null;
        }

        if(tutorialProgress == 3)
        {
            player.state = PlayerScript.State.CutScene;
            player.body.velocity = Vector2.zero;

            if(!firstTimeEver)
            {
                DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["tut2-13"]));
                yield return StartCoroutine(DialogueScript.instance.WaitForText());
            }

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["tut2-14"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText());

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_mike"], Colors.CornflowerBlue, Colors.CadetBlue, LocalizedText.strings["tut2-15"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(true));

            // The last line stays on screen while the player moves again. checkpointMike stays
            // scared for seven seconds before the coroutine goes on to wait for step 4.
            checkpointMike.scared = true;
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["tut2-16"]));
            player.state = PlayerScript.State.Normal;
            yield return new WaitForSeconds(7f);
            checkpointMike.scared = false;
        }

        // Steps 4, 5, 7, 8, 9, 11 and 12 have no scene here; these loops only keep the order until
        // the next scripted milestone.
        while(tutorialProgress < 4)
        {
            yield return null;
        }

        while(tutorialProgress < 5)
        {
            yield return null;
        }

        while(tutorialProgress < 6)
        {
            yield return null;
        }

        if(tutorialProgress == 6)
        {
            // The player is not put in CutScene here, so control stays with them while these lines
            // play; which lines play depends on whether the loafers upgrade is owned.
            if(!GameControl.upgrade_Loafers)
            {
                DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_mike"], Colors.CornflowerBlue, Colors.CadetBlue, LocalizedText.strings["tut2-17"]));
                yield return StartCoroutine(DialogueScript.instance.WaitForText());
            }
            else
            {
                DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_mike"], Colors.CornflowerBlue, Colors.CadetBlue, LocalizedText.strings["tut2-18"]));
                yield return StartCoroutine(DialogueScript.instance.WaitForText(true));

                DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["tut2-19"]));
                yield return StartCoroutine(DialogueScript.instance.WaitForText());
            }
        }

        while(tutorialProgress < 7)
        {
            yield return null;
        }

        while(tutorialProgress < 8)
        {
            yield return null;
        }

        while(tutorialProgress < 10)
        {
            yield return null;
        }

        if(tutorialProgress == 10)
        {
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_mike"], Colors.CornflowerBlue, Colors.CadetBlue, LocalizedText.strings["tut2-20"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(true));

            // Shown without waiting, so the coroutine goes straight on to watch for step 11.
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["tut2-21"]));
        }

        while(tutorialProgress < 11)
        {
            yield return null;
        }

        while(tutorialProgress < 13)
        {
            yield return null;
        }

		//Victory
		if(tutorialProgress == 13)
		{
			player.state = PlayerScript.State.CutScene;
			player.body.velocity = Vector2.zero;
			DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_mike"], Colors.CornflowerBlue, Colors.CadetBlue, LocalizedText.strings["tut2-22"]));
			yield return StartCoroutine(DialogueScript.instance.WaitForText());
			DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["tut2-23"]));
            player.state = PlayerScript.State.Normal;
            // Moves progress past 13; the last line is displayed without waiting for it.
            tutorialProgress = 14;
        }

		yield return null;
	}

	static public string XboxButtonName(string actionName)
	{
		return actionName.ToUpper();
	}

	static public string joystickButtonName(string buttonName)
	{
		// Keeps the text after Button; for example, Joystick1Button3 gives button 3.
		if(buttonName.Contains("Button"))
		{
			int numberStart = buttonName.IndexOf("Button") + 6;
			return "button " + buttonName.Substring(numberStart);
		}
		else if(buttonName.StartsWith("Joystick"))
		{
			if ((buttonName.Substring(8, 1) == "1")||(buttonName.Substring(8, 1) == "2")||(buttonName.Substring(8, 1) == "3")||(buttonName.Substring(8, 1) == "4"))
				return buttonName.Substring(9);
			else
				return buttonName.Substring(8);
		}
		else if(buttonName.StartsWith("Joy "))
		{
			// Replaces the Joy prefix, so Joy 2 becomes Joystick 2.
			return "Joystick " + buttonName.Substring(4);
		}
		else
			return buttonName;
	}
}
