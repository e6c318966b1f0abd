/*
 * Lists six difficulty rows. Choosing one stores selection + 1 as GameControl.difficulty, applies
 * it, resets lives, starts a new level and loads the "Game Select" scene, while Update toggles the
 * extra death blocks by the highlighted row.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DifficultyMenu : MenuScript
{
    public AudioClip goSound;
    public GameObject[] extraDeathBlocks;

    private tk2dSprite cursorSprite;

    void Start()
    {
        AddMenuItem("EASY", "diff_1");
        AddMenuItem("NORMAL", "diff_2");
        AddMenuItem("OLD SCHOOL", "diff_3");
        AddMenuItem("HARD AS BALLS", "diff_4");
        AddMenuItem("FUCKING INSANE", "diff_5");
        AddMenuItem("ONE CREDIT CHAMP", "diff_6");
    }

    void OnItemSelected(int selection)
    {
        GameControl.difficulty = selection + 1;
        GameControl.instance.SetDifficulty();
        GameControl.playerLives = GameControl.startLives;
        SoundEffectPlayer.instance.Play(goSound);
        // Rows at index 0 to 4 save and reload the current save slot; the last row (index 5) skips
        // both.
        if (selection < 5)
        {
            GameControl.Save();
            GameControl.LoadGame(GameControl.saveSlot);
        }
        GameControl.StartNewLevel();

        SceneManager.LoadScene("Game Select");
    }

    public override void Update()
    {
        base.Update();

        foreach (GameObject item in extraDeathBlocks)
        {
            // The blocks are active from index 2 onward, meaning the third row and every row after
            // it.
            item.SetActive((currentSelection > 1));
        }
    }
}
