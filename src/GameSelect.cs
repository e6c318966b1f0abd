/*
 * Runs the game-select screen. Left and right step between the entries in selections, the camera
 * slides sideways to the chosen one, confirm starts that game and cancel goes back to the
 * save-select scene. SetSelection recolours the old and new entries, sets their bobbing, toggles
 * the arrows and the tower hint, then calls UpdateDetails. UpdateDetails adds up progress from
 * GameControl's static arrays into the time, cart, percentage and pickle texts. Index 0 leads to
 * the AVGN1 scenes and 1 to the map. Index 2 leads to the tower, which stays black and refuses
 * entry until both other games are beaten.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameSelect : MonoBehaviour
{
    public Transform[] selections;
    /// <summary>
    /// Index into selections. Start sets it through SetSelection(0), and later changes in Update
    /// also go through SetSelection, so colours, arrows and details stay in step with it.
    /// </summary>
    private int selected;
    public Color deselectedColor;
    public tk2dSprite nerdsprite;
    public Transform gun;
    public AudioSource sounds;
    public AudioClip changeSound;
    public AudioClip selectSound;
    public AudioClip deniedSound;
    public string avgn1Scene;
    public string avgn2Scene;
    /// <summary>
    /// cameraX starts at 0, so on load the camera slides from x 0 to the first entry.
    /// </summary>
    private float cameraX, gunAngle = 45f;
    public float scrollSpeed;
    public GameObject arrows;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public float wiggleAmount;
    public bool towerUnlocked;
    public GameObject unlockText;

    public tk2dTextMesh timeText;
    public tk2dTextMesh cartsText;
    public tk2dTextMesh percentageText;
    public tk2dTextMesh shitpicklesText;

    public tk2dSprite gguy;
    public tk2dSprite mike;
    public tk2dSprite bsman;
    public tk2dSprite loafers;
    public tk2dSprite glove;
    public tk2dSprite proPad;
    public tk2dSprite cape;
    public tk2dSprite scouter;
    public tk2dSprite superScope;

    /// <summary>
    /// Recomputed at the end of each Update; while true, left and right input is ignored and the
    /// arrows are hidden.
    /// </summary>
    bool cameraMoving;

    public GameObject avgn1Only, avgn2Only;


    void Awake()
    {
        // MapCursor.Awake treats a zero map position as unset and uses the cursor's placed
        // position, so the next map starts from its default node rather than the node last saved
        // here.
        GameControl.mapPosition = Vector2.zero;
        PlayerScript.currentCharacter = 0;
    }

    // Use this for initialization
    void Start()
    {
        // The tower entry (index 2) opens only when both games are beaten; otherwise it is drawn
        // black and unlockText stays visible.
        towerUnlocked = GameControl.avgn1Beaten && GameControl.avgn2Beaten;

        if (!towerUnlocked)
        {
            selections[2].GetComponent<tk2dSprite>().color = Color.black;
        }
        else
        {
            unlockText.SetActive(false);
        }
        // Runs at load, so the timeSinceLevelLoad check in SetSelection skips the change sound for
        // this call.
        SetSelection(0);
    }

    // Update is called once per frame
    void Update()
    {
        if (!cameraMoving)
        {
            if (ReadControls.controlTap.x < 0)
            {
                // Stops at the ends instead of wrapping; SetSelection hides the arrow on that side
                // to match.
                if (selected > 0)
                {
                    SetSelection(selected - 1);
                }
            }
            if (ReadControls.controlTap.x > 0)
            {
                if (selected < selections.Length-1)
                {
                    SetSelection(selected + 1);
                }
            }
        }
        // Return counts on the frame it is pressed, so holding it does not repeat the choice; the
        // sceneChanging/transitioning checks are what stop repeated scene loads.
        if (ReadControls.okPress || Input.GetKeyDown(KeyCode.Return))
        {
            if (!GameControl.sceneChanging && !GameControl.transitioning)
            {
                if (selected == 0)
                {
                    // A first launch of AVGN1 is detected by world 7 stage 0 being unfinished. In
                    // that case the current level is set to it and the intro scene plays;
                    // otherwise the player goes straight to "Game Land".
                    bool noProgress = !GameControl.levelsCompleted[7, 0];
                    if (noProgress)
                    {
                        GameControl.currentLevel = new Vector2(7, 0);
                    }
                    GameControl.StartNewLevel();
                    GameControl.GoToScene(noProgress ? "Intro AVGN1" : "Game Land", GameControl.Transition.pixelate);
                    SoundEffectPlayer.instance.Play(selectSound);
                }
                else if (selected == 1)
                {
                    // Same pattern for the second game, keyed on world 0 stage 0 and choosing
                    // between the intro and the map.
                    bool noProgress = !GameControl.levelsCompleted[0,0];
                    if (noProgress)
                    {
                        GameControl.currentLevel = new Vector2(0, 0);
                    }
                    GameControl.StartNewLevel();
                    GameControl.GoToScene(noProgress ? "Intro" : "Map", GameControl.Transition.pixelate);
                    SoundEffectPlayer.instance.Play(selectSound);
                }
                else if (selected == 2)
                {
                    // The tower checks world 9 stage 1 to decide on its intro; while locked,
                    // confirm only plays the denied sound and no scene starts.
                    bool noProgress = !GameControl.levelsCompleted[9, 1];
                    if (towerUnlocked)
                    {
                        GameControl.StartNewLevel();
                        GameControl.GoToScene(noProgress ? "Final Tower Intro" : "Tower Map", GameControl.Transition.pixelate);
                        SoundEffectPlayer.instance.Play(selectSound);
                    }
                    else
                    {
                        SoundEffectPlayer.instance.Play(deniedSound);
                    }
                }
            }
        }
        if (ReadControls.cancelPress || Input.GetKeyDown(KeyCode.Escape))
        {
            // Skipped while Return is held or while a scene change or transition is under way, so
            // cancel cannot cut across a load that confirm started.
            if (!Input.GetKey(KeyCode.Return) && !GameControl.sceneChanging && !GameControl.transitioning)
                SceneManager.LoadScene("Save Select");
        }
        // Eases cameraX toward the chosen entry at scrollSpeed units per second. MoveTowards lands
        // exactly on the target, so cameraMoving turns false once it arrives.
        float target = selections[selected].transform.position.x;
        cameraX = Mathf.MoveTowards(cameraX, target, scrollSpeed * Time.deltaTime);

        Vector3 newPos = Camera.main.transform.position;
        newPos.x = cameraX;
        Camera.main.transform.position = newPos;

        cameraMoving = cameraX != target;
        arrows.SetActive(!cameraMoving);
    }

    void SetSelection(int select)
    {
        // Clamping keeps any index inside selections. The old entry is restored before selected
        // changes, then the new one is lit.
        select = Mathf.Clamp(select, 0, selections.Length - 1);

        // The previous entry gets a dimmed purple and stops bobbing; the locked tower stays black
        // instead.
        selections[selected].GetComponent<tk2dSprite>().color = (selected == 2 && !towerUnlocked) ? Color.black : new Color(0.30f, 0.2f, 0.7f, 1);
        selections[selected].GetComponent<LocalMovingScript>().yDistance = 0;
        selected = select;
        selections[selected].GetComponent<tk2dSprite>().color = Color.white;
        selections[selected].GetComponent<LocalMovingScript>().yDistance = wiggleAmount;
        // Keeps the locked tower black even while it is chosen, overriding the white set just
        // above.
        if (selected == 2 && !towerUnlocked)
        {
            selections[2].GetComponent<tk2dSprite>().color = Color.black;
        }
        if(!towerUnlocked)
            unlockText.SetActive(selected == 2);
        // Suppresses the change sound for the call from Start right after load.
        if (Time.timeSinceLevelLoad > 0.1f)
            sounds.PlayOneShot(changeSound);
        selected = select;

        leftArrow.SetActive(selected > 0);
        rightArrow.SetActive(selected < selections.Length - 1);

        UpdateDetails();
    }

    void UpdateDetails()
    {
        // The defaults describe the second game (worlds 1-6). Entry 0 switches to worlds 7-8 and
        // the AVGN1 play time, entry 2 to world 9 and the tower play time. The achievement values
        // feed both the percentage total and the cart denominator.
        int startWorld = 1;
        int endWorld = 6;
        int startAchievements = 22;
        int endAchievements = 60;
        float playTime = GameControl.totalPlayTime;
        if (selected == 0)
        {
            startWorld = 7;
            endWorld = 8;
            startAchievements = 10;
            endAchievements = 32;
            playTime = GameControl.avgn1TotalPlayTime;
        }
        else if (selected == 2)
        {
            startWorld = 9;
            endWorld = 9;
            startAchievements = 4;
            endAchievements = 12;
            playTime = GameControl.towerTotalPlayTime;
        }

        //Calculate how many levels completed
        int levelsCompleted = 0;
        int cartsCount = 0;
        // Counts finished stages (stages 0-5 in each world) and collected carts (four slots per
        // stage). For worlds 7-8 that is 12 stage slots and 48 cart slots.
        for (int w = startWorld; w <= endWorld; w++)
            for (int s = 0; s <= 5; s++)
            {
                if (GameControl.levelsCompleted[w, s])
                    levelsCompleted++;

                for (int c = 0; c < 4; c++)
                {
                    if (GameControl.nerdCarts[w, s, c])
                        cartsCount++;
                }
            }


        //Calculate the percentage of completion
        int percentage = 0;
        float totalCategories = 0;
        float categoriesCompleted = 0;
        int shitpicklesCount = 0;
        if (selected == 0)
        {
            for (int sp = 0; sp < GameControl.shitPickles.Length; sp++)
            {
                if (GameControl.shitPickles[sp])
                    shitpicklesCount++;
            }

            int avgn1CharsUnlocked = 0;
            avgn1CharsUnlocked += GameControl.avgn1Characters[1] ? 1 : 0;
            avgn1CharsUnlocked += GameControl.avgn1Characters[2] ? 1 : 0;
            avgn1CharsUnlocked += GameControl.avgn1Characters[3] ? 1 : 0;

            // For AVGN1 the total is 10 + 32 + 8 + 3 = 53. The completed count adds levels, carts,
            // pickles and the three unlockable characters at indices 1-3.
            totalCategories = startAchievements + endAchievements + 8 + 3;
            categoriesCompleted = levelsCompleted + cartsCount + shitpicklesCount + avgn1CharsUnlocked;
        }
        else if (selected == 1)
        {
            int upgradesUnlocked = 0;
            upgradesUnlocked += GameControl.upgrade_Cape ? 1 : 0;
            upgradesUnlocked += GameControl.upgrade_LaserScope ? 1 : 0;
            upgradesUnlocked += GameControl.upgrade_Loafers ? 1 : 0;
            upgradesUnlocked += GameControl.upgrade_PowerGlove ? 1 : 0;
            upgradesUnlocked += GameControl.upgrade_ProPad ? 1 : 0;
            upgradesUnlocked += GameControl.upgrade_SuperScope ? 1 : 0;

            // For the second game the total is 22 + 60 + 6 = 88; for example, 10 levels, 20 carts
            // and 3 upgrades give a completed count of 33.
            totalCategories = startAchievements + endAchievements + 6;
            categoriesCompleted = levelsCompleted + cartsCount + upgradesUnlocked;
        }
        else if (selected == 2)
        {
            // The tower total is 4 + 12 = 16, counting only levels and carts.
            totalCategories = startAchievements + endAchievements;
            categoriesCompleted = levelsCompleted + cartsCount;
        }


        // Both operands are floats, so the ratio is not truncated before scaling: 33 / 88 gives
        // 37.5, floored to 37.
        percentage = Mathf.FloorToInt((categoriesCompleted / totalCategories) * 100);

        // Example: 3725 s shows as 01:02:05; the seconds are floored like the hours and minutes.
        timeText.text = Mathf.FloorToInt(playTime / 3600).ToString("00") + ":" +
            (Mathf.FloorToInt(playTime / 60) % 60).ToString("00") + ":" +
            Mathf.FloorToInt(playTime % 60).ToString("00");
        // Shows carts found over endAchievements, e.g. "20/60" for the second game.
        cartsText.text = cartsCount.ToString("0") + "/" + endAchievements.ToString("00");
        percentageText.text = percentage.ToString("0") + "%";
        shitpicklesText.text = shitpicklesCount.ToString("0") + "/8";

        // Only the current game's unlock panel is shown, but the sprites in both panels are
        // refreshed from GameControl every time.
        avgn1Only.SetActive(selected == 0);
        ShowHideSprite(gguy, GameControl.avgn1Characters[1]);
        ShowHideSprite(mike, GameControl.avgn1Characters[2]);
        ShowHideSprite(bsman, GameControl.avgn1Characters[3]);

        avgn2Only.SetActive(selected == 1);
        ShowHideSprite(loafers, GameControl.upgrade_Loafers);
        ShowHideSprite(glove, GameControl.upgrade_PowerGlove);
        ShowHideSprite(proPad, GameControl.upgrade_ProPad);
        ShowHideSprite(cape, GameControl.upgrade_Cape);
        ShowHideSprite(scouter, GameControl.upgrade_LaserScope);
        ShowHideSprite(superScope, GameControl.upgrade_SuperScope);
    }

    /// <summary>
    /// An unlocked item shows its sprite in white with a blank label. A locked one makes the sprite
    /// fully transparent and sets the child label to "?". The sprite must have a tk2dTextMesh among
    /// its children.
    /// </summary>
    void ShowHideSprite(tk2dSprite sprite, bool show)
    {
        sprite.color = show ? Color.white : Color.clear;
        sprite.GetComponentInChildren<tk2dTextMesh>().text = show ? " " : "?";
    }
}
