/*
 * Moves the player's map cursor between MapNode neighbours and enters the level of whichever
 * LevelTile it stands on. Awake places it on the node matching GameControl.mapPosition, which is
 * saved again when a level is entered so the cursor returns there. Input is read only while the
 * cursor rests on its node; a move picks the neighbour and the cursor then slides to it. LevelTile
 * and Lock triggers set currentLevelTile and blockedByLock through the static instance. These
 * drive blocking, the level name and best-time labels, and level entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapCursor : MonoBehaviour
{

    public float animationTime, movementSpeed;
    public AudioClip selectSound, errorSound, enterLevelSound, lifeRefillSound;
    /// <summary>
    /// blockedByLevel is recomputed every unpaused frame; blockedByLock is set by Lock triggers.
    /// </summary>
    public bool blockedByLevel, blockedByLock;
    public LevelTile currentLevelTile;
    MapNode currentNode;
    AudioSource sounds;
    /// <summary>
    /// Set in Awake; LevelTile and Lock reach the cursor through it.
    /// </summary>
    public static MapCursor instance;
    public bool ignorePlayer; //Ignore the player for a screenshot
    public tk2dTextMesh levelNameText, bestTimeText;
    /// <summary>
    /// Stays false until the cursor moves, or until a second has passed with confirm released. This
    /// keeps a confirm held from the previous scene from starting a level at once.
    /// </summary>
    bool canStartLevel;
    public LivesCounterScript livesCounter;
    public bool avgn1, finalTower;

    void Awake()
    {
        sounds = GetComponent<AudioSource>();
        instance = this;
        // Zero means no saved position, so the cursor's placed position becomes the start.
        if (GameControl.mapPosition == Vector2.zero)
            GameControl.mapPosition = transform.position;

        //find the node that the player should start at
        foreach (MapNode node in FindObjectsOfType<MapNode>())
        {
            // A node must sit at the saved position. If none does, an error is logged and
            // currentNode stays null, which turns off all movement and level entry in Update.
            if ((Vector2)node.transform.position == GameControl.mapPosition)
            {
                currentNode = node;
                break;
            }
        }
        if (currentNode == null)
            Debug.LogError("The player's starting position doens't match any node on the map!!");
        else
            transform.position = currentNode.transform.position;
        // On difficulty 3, lives refill on the map. The coroutine is started by name so that
        // StopCoroutine("RefillLives") can end it when a level is entered.
        if (GameControl.difficulty == 3)
            StartCoroutine("RefillLives");
        StartCoroutine(AnimatePlayer());
    }
    void Start()
    {
        Plunger.onPlunger = false;
        if (!avgn1 && !finalTower)
            Achievements.instance.PerfectAchievement();
    }

    void Update()
    {
        // A tile blocks onward movement when its world is not 0, it is unfinished and cheat is
        // off. The moves below then refuse only the direction stored in mapDirection, the way the
        // cursor came in, so it can still turn back.
        if (!GameControl.gamePaused)
        {
            //Don't allow the player to skip levels, the GameControl variable "cheat" disables this
            blockedByLevel = currentLevelTile != null && currentLevelTile.worldAndStage.x != 0 && !currentLevelTile.completed && !GameControl.cheat;

            if (!ignorePlayer && currentNode != null)
            {
                // Input is read only once the cursor has reached its node; otherwise the else
                // branch slides it there at movementSpeed units per second.
                if (transform.position == currentNode.transform.position)
                {
                    //Up movement
                    if (ReadControls.controlTap.y > 0)
                    {
                        // Only upward moves check blockedByLock.
                        if (!blockedByLock && currentNode.upNode != null)
                        {
                            if (!blockedByLevel || GameControl.mapDirection != Vector2.up)
                            {
                                currentNode = currentNode.upNode;
                                sounds.PlayOneShot(selectSound);
                                GameControl.mapDirection = Vector2.up;
                                canStartLevel = true;
                            }
                            else
                            {
                                sounds.PlayOneShot(errorSound);
                            }
                        }
                        else
                        {
                            sounds.PlayOneShot(errorSound);
                        }
                    }
                    //Down movement
                    else if (ReadControls.controlTap.y < 0)
                    {
                        if (currentNode.downNode != null)
                        {
                            if (!blockedByLevel || GameControl.mapDirection != -Vector2.up)
                            {
                                currentNode = currentNode.downNode;
                                sounds.PlayOneShot(selectSound);
                                GameControl.mapDirection = -Vector2.up;
                                canStartLevel = true;
                            }
                            else
                            {
                                sounds.PlayOneShot(errorSound);
                            }
                        }
                        else
                        {
                            sounds.PlayOneShot(errorSound);
                        }
                    }
                    //Left movement
                    else if (ReadControls.controlTap.x < 0)
                    {
                        if (currentNode.leftNode != null)
                        {
                            if (!blockedByLevel || GameControl.mapDirection != -Vector2.right)
                            {
                                currentNode = currentNode.leftNode;
                                sounds.PlayOneShot(selectSound);
                                GameControl.mapDirection = -Vector2.right;
                                canStartLevel = true;
                            }
                            else
                            {
                                sounds.PlayOneShot(errorSound);
                            }
                        }
                        else
                        {
                            sounds.PlayOneShot(errorSound);
                        }
                    }
                    //Right movement
                    else if (ReadControls.controlTap.x > 0)
                    {
                        if (currentNode.rightNode != null)
                        {
                            if (!blockedByLevel || GameControl.mapDirection != Vector2.right)
                            {
                                currentNode = currentNode.rightNode;
                                sounds.PlayOneShot(selectSound);
                                GameControl.mapDirection = Vector2.right;
                                canStartLevel = true;
                            }
                            else
                            {
                                sounds.PlayOneShot(errorSound);
                            }
                        }
                        else
                        {
                            sounds.PlayOneShot(errorSound);
                        }
                    }
                    if (Time.timeSinceLevelLoad > 1f && !ReadControls.ok)
                        canStartLevel = true;

                    //Enter level
                    if (ReadControls.okPress && currentLevelTile != null && canStartLevel && !GameControl.sceneChanging && !GameControl.transitioning)
                    {
                        // Entering a level stops the refill, sets lives straight to startLives and
                        // saves this position for the return to the map.
                        StopCoroutine("RefillLives");
                        GameControl.playerLives = GameControl.startLives;
                        GameControl.mapPosition = transform.position;
                        if (!avgn1)
                        {
                            GameControl.currentLevel = currentLevelTile.worldAndStage;
                            // Scene names follow "world - stage", so worldAndStage (3, 2) loads "3
                            // - 2". A name missing from the build only logs an error.
                            string sceneToLoad = ((int)currentLevelTile.worldAndStage.x).ToString() + " - " + ((int)currentLevelTile.worldAndStage.y).ToString();
                            if (Application.CanStreamedLevelBeLoaded(sceneToLoad))
                            {
                                // ignorePlayer stops further input while the level loads.
                                ignorePlayer = true;
                                SoundEffectPlayer.instance.Play(enterLevelSound, false);
                                GameControl.StartNewLevel();
                                GameControl.GoToScene(sceneToLoad, GameControl.Transition.pixelate);
                            }
                            else
                                Debug.LogError("Level not yet linked!");
                        }
                        else
                        {
                            // AVGN1 tiles load the scene named on the tile rather than a built
                            // name.
                            GameControl.currentLevel = currentLevelTile.worldAndStage;
                            string sceneToLoadAVGN1 = currentLevelTile.avgn1Scene;
                            GameControl.StartNewLevel();
                            GameControl.GoToScene(sceneToLoadAVGN1, GameControl.Transition.pixelate);
                        }

                    }
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, currentNode.transform.position, movementSpeed * Time.deltaTime);
                }
            }
            if (currentLevelTile != null)
            {
                if (!avgn1)
                {
                    // The label is the localized world name, then the stage number when it is not
                    // zero, then any "lvl_world-stage" subtext on a new line, e.g. key "lvl_3-2".
                    levelNameText.text = LocalizedText.strings["world" + ((int)currentLevelTile.worldAndStage.x).ToString()];
                    if (currentLevelTile.worldAndStage.y != 0)
                        levelNameText.text += " " + ((int)currentLevelTile.worldAndStage.y).ToString();
                
                    //message subtext
                    string subtext = "";
                    if (LocalizedText.strings.TryGetValue("lvl_" + ((int)currentLevelTile.worldAndStage.x).ToString() +
                                          "-" + ((int)currentLevelTile.worldAndStage.y).ToString(), out subtext))
                    {
                        levelNameText.text += ":\n" + subtext;
                    }
                }
                else
                    levelNameText.text = currentLevelTile.nameOfStage.ToUpper();
            }
            else
            {
                levelNameText.text = "";
            }

            //best time text
            if (currentLevelTile != null)
            {
                float bestTime = GameControl.bestTimes[(int)currentLevelTile.worldAndStage.x, (int)currentLevelTile.worldAndStage.y];
                // A best time of 125.5 seconds shows as "02:05.50".
                bestTimeText.text = Mathf.FloorToInt(bestTime / 60).ToString("00") + ":" + (bestTime % 60).ToString("00.00");
            }
            else
            {
                bestTimeText.text = "";
            }
        }
    }

    /// <summary>
    /// Flips the sprite horizontally every animationTime seconds for as long as the object lives.
    /// </summary>
    IEnumerator AnimatePlayer()
    {
        while (true)
        {
            yield return new WaitForSeconds(animationTime);
            //Mirror the sprite
            Vector3 flippedScale = transform.localScale;
            flippedScale.x = -transform.localScale.x;
            transform.localScale = flippedScale;
        }
    }

    IEnumerator RefillLives()
    {
        yield return new WaitForSeconds(0.5f);
        // After half a second, adds one life every 0.1 s until startLives is reached, playing a
        // sound and refreshing the counter each time.
        while (GameControl.playerLives < GameControl.startLives)
        {
            GameControl.playerLives++;
            yield return new WaitForSeconds(0.1f);
            SoundEffectPlayer.instance.Play(lifeRefillSound, false);
            livesCounter.UpdateCounter();
        }
    }
}
