/*
 * Map cursor that moves between GameLandLevel nodes along their left, right, up and down links and
 * loads the selected node's scene. Awake publishes the instance that GameLandLevel.UnlockFinal
 * writes to. Start restores the node whose worldAndStage equals the static lastSelectedLevel,
 * which outlives the scene. Each frame the cursor follows currentSelection, so that transform must
 * be set before the first Update.
 */
using UnityEngine;

public class GameLandSelect : MonoBehaviour {

    public Transform currentSelection;
	public AudioClip changeSound, selectSound;
	public static GameLandSelect instance;
	public static Vector2 lastSelectedLevel;
    public tk2dTextMesh subtitle;
    public tk2dSprite sprite;
	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// Vector2.zero counts as no saved choice, so the Inspector selection stays.
		if(lastSelectedLevel != Vector2.zero)
		{
			GameLandLevel[] levels = (GameLandLevel[])FindObjectsOfType(typeof(GameLandLevel));
			foreach(GameLandLevel l in levels)
			{
				if(l.worldAndStage == lastSelectedLevel)
				{
					currentSelection = l.transform;
				}
			}
		}
        
		if(GameControl.language == "english")
			subtitle.gameObject.SetActive(false);

        SetSubtitle();
    }
	
	void Update()
    {
        transform.position = currentSelection.position;
        if(ReadControls.controlTap != Vector2.zero)
        {
			GameLandLevel currentLevel = currentSelection.GetComponent<GameLandLevel>();
            // Horizontal input is tested first, so a tap with both x and y set moves only left or
            // right. A missing link leaves the selection and subtitle unchanged and plays no
            // sound.
            if(ReadControls.controlTap.x < 0)
            {
                if(currentLevel.left != null)
                {
					currentSelection = currentLevel.left;
                    SetSubtitle();
                    PlaySound();
                }
            }
            else if(ReadControls.controlTap.x > 0)
            {
                if(currentLevel.right != null)
                {
					currentSelection = currentLevel.right;
                    SetSubtitle();
                    PlaySound();
                }
            }
            else if(ReadControls.controlTap.y < 0)
            {
                if(currentLevel.down != null)
                {
					currentSelection = currentLevel.down;
                    SetSubtitle();
                    PlaySound();
                }
            }
            else if(ReadControls.controlTap.y > 0)
            {
                if(currentLevel.up != null)
                {
					currentSelection = currentLevel.up;
                    SetSubtitle();
                    PlaySound();
                }
            }
			currentLevel = currentSelection.GetComponent<GameLandLevel>();
            // Chosen after every tap, whether the selection moved or not, from the current node's
            // smallIcon flag.
            sprite.SetSprite(currentLevel.smallIcon ? "mapselect-small" : "mapselect");
        }
        if(ReadControls.okPress || ReadControls.start)
        {
            // Presses are ignored while GameControl reports a scene change or a transition.
            if(!GameControl.sceneChanging && !GameControl.transitioning)
            {
				GameLandLevel currentLevel = currentSelection.GetComponent<GameLandLevel>();
				string currentScene = currentLevel.sceneToLoad;
				GameControl.currentLevel = currentLevel.worldAndStage;
                if(currentScene == "Quit")
                {
					// Quit destroys the map music player and returns to Game Select with no
					// transition.
					Destroy(MusicPlayer.instance.gameObject);
                    GameControl.StartNewLevel();
                    GameControl.GoToScene("Game Select", GameControl.Transition.none);
                    return;
                }
                // A node with an empty scene does nothing. A locked final node plays no sound and
                // loads nothing, but it is still remembered in lastSelectedLevel.
                if(currentScene != "")
                {
					if(!currentLevel.finalLevel || currentLevel.finalUnlocked)
                    {
						SoundEffectPlayer.instance.Play(selectSound,false);
                        GameControl.StartNewLevel();
                        GameControl.GoToScene(currentScene, GameControl.Transition.pixelate);
                    }
					lastSelectedLevel = currentLevel.worldAndStage;
                }
            }
        }
    }

    void PlaySound()
    {
        GetComponent<AudioSource>().PlayOneShot(changeSound);
    }

    void SetSubtitle()
    {
		GameLandLevel currentLevel = currentSelection.GetComponent<GameLandLevel>();
		if(currentLevel.finalLevel && !currentLevel.finalUnlocked)
		{
			subtitle.text = "???";
			return;
        }
        // A node with no scene has no name. The lookup key uses the first three letters of the
        // scene name in lower case.
        if(currentLevel.sceneToLoad == "")
        {
            subtitle.text = "";
            return;
        }
        // sceneToLoad must have at least three characters, since Substring(0, 3) throws on shorter
        // names; for example, a scene named Forest2 looks up lvl_for.
        subtitle.text = LocalizedText.strings["lvl_" + currentLevel.sceneToLoad.Substring(0, 3).ToLower()];
    }
}
