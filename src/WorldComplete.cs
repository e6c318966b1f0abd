/*
 * End-of-stage screen. When enabled, it freezes the player, stops the music and records the best
 * time and perfect flag for GameControl.currentLevel. EndStage then writes the time and death
 * count and blinks the record and perfect labels until a transition starts. StageFinish marks the
 * level completed, saves, and hands off to GameControl.LevelComplete.
 */
using UnityEngine;
using System.Collections;

public class WorldComplete : MonoBehaviour {
	public tk2dTextMesh statsText;
	public GameObject newRecordText;
	public GameObject perfectText;
	public float levelTime;
	public bool newRecord;
    public bool disableNewRecord;
    bool lockPosition;
    public Vector3 lockPos;

    void OnEnable()
    {
        if(PlayerScript.instance.state == PlayerScript.State.Shmup)
        {
            // In Shmup state, Update pins the player 0.0625 below this position every frame.
            lockPos = PlayerScript.instance.transform.position + (Vector3.down * 0.0625f);
            lockPosition = true;
        }

        PlayerScript.instance.state = PlayerScript.State.CutScene;
		PlayerScript.instance.body.velocity = Vector2.zero;
		
		MusicPlayer.instance.music.Stop();
		levelTime = GameControl.totalSceneTime;
		float currentBest = GameControl.bestTimes[(int)GameControl.currentLevel.x, (int)GameControl.currentLevel.y];
		// A stored best of 0 means no record yet, so the first clear stores its time without the
		// new-record label. By contrast, a best of 80 beaten by 75 stores 75 and sets newRecord.
		if(levelTime < currentBest || currentBest == 0)
		{
            GameControl.bestTimes[(int)GameControl.currentLevel.x, (int)GameControl.currentLevel.y] = levelTime;

            if(currentBest != 0)
                newRecord = true;
		}
        if(GameControl.levelDeaths == 0)
        {
            GameControl.perfectLevels[(int)GameControl.currentLevel.x, (int)GameControl.currentLevel.y] = true;
			Achievements.instance.UnlockAchievement("PERFECT1");
		}
        Achievements.instance.PerfectAchievement();
		StartCoroutine(EndStage());
	}

    void Update()
    {
        if(lockPosition)
        {
            PlayerScript.instance.transform.position = lockPos;
        }
    }

	IEnumerator EndStage()
	{
        statsText.text = "";
		if(GameControl.language == "english")
			statsText.text += "TIME: ";
        statsText.text += Mathf.FloorToInt(levelTime / 60f).ToString("00") + ":" + (levelTime % 60f).ToString("00.00") + "    ";
		if(GameControl.language != "english")
			statsText.text += "     ";
		statsText.text += LocalizedText.strings["death_count"] + ": " + GameControl.levelDeaths.ToString("00");
		MusicPlayer.instance.music.PlayOneShot(MusicPlayer.instance.stageClearMusic);
		float timer = 0;
		while(!GameControl.transitioning)
		{
                timer += Time.deltaTime;
            if(newRecord)
            {
                if(!disableNewRecord)
                    newRecordText.SetActive(timer % 1 > 0.5f);
            }
            if(GameControl.levelDeaths == 0)
            {
                perfectText.SetActive(timer % 1 > 0.5f);
            }
			yield return null;
		}
	}

	void StageFinish()
	{
        GameControl.levelsCompleted[(int)GameControl.currentLevel.x, (int)GameControl.currentLevel.y] = true;
		GameControl.Save();
        GameControl.LevelComplete(false);
	}
}
