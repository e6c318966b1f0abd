/*
 * One node on the level map. On Start it reads saved progress from GameControl arrays indexed by
 * worldAndStage, with x as the world and y as the stage, then shows the matching carts, best time,
 * perfect label, pickle and future-nerd count. Completed ordinary nodes switch to their clear
 * sprite. The final node instead checks that stages 1 to 4 of worlds 7 and 8 are all completed,
 * and if so calls UnlockFinal, which also makes it GameLandSelect's current selection.
 */
using UnityEngine;

public class GameLandLevel : MonoBehaviour {

	public Transform left;
	public Transform right;
	public Transform up;
	public Transform down;
	tk2dSprite sprite;
	public string sceneToLoad;
	public Vector2 worldAndStage;
	public bool completed;
	
	public bool perfect;
	
	public bool finalLevel;
	public GameObject connectionLines;
	public GameObject rainbowRings;
	public AudioClip finalMusic;
	public GameObject[] NERDCarts;
	[HideInInspector] public bool finalUnlocked;
	public tk2dTextMesh bestTime;
	public int shitPickleId;
	public GameObject shitPickle;
	public GameObject perfectText;
	public GameObject futureNerds;
	public int[] futureNerdIds;
	tk2dTextMesh futureNerdCounter;
    public bool smallIcon;

	void Start()
	{
		int w = (int)worldAndStage.x;
		int s = (int)worldAndStage.y;
		// In demo mode, sprite stays unset and completed and perfect keep their Inspector values.
		if(!GameControl.demoMode)
		{
			sprite = transform.parent.GetComponent<tk2dSprite>();
			completed = GameControl.levelsCompleted[w,s];
			perfect = GameControl.perfectLevels[w,s];
		}
		if(!finalLevel && sceneToLoad != "Quit" && sceneToLoad != "Tutorial")
		{
			// NERDCarts needs at least four entries on every ordinary node; a cart shows only once
			// the level is completed and its own flag is set.
			for(int c = 0; c < 4; c++)
			{
				NERDCarts[c].SetActive(completed && GameControl.nerdCarts[w,s,c]);
			}
		}
		if(bestTime != null)
		{
			if(completed)
			{
				float time = GameControl.bestTimes[w,s];
				// Formats seconds as MM:SS.SS; for example, 125.5 gives 2 whole minutes and 5.5
				// seconds, shown as 02:05.50.
				bestTime.text = Mathf.FloorToInt(time / 60f).ToString("00") + ":" + (time % 60f).ToString("00.00");
			}
			else
				bestTime.text = "";
		}
		if(perfectText != null)
		{
			perfectText.SetActive(perfect);
		}
		if(shitPickle != null)
		{
			shitPickle.SetActive(GameControl.shitPickles[shitPickleId]);
		}
		if(futureNerds != null)
		{
			futureNerdCounter = futureNerds.GetComponentInChildren<tk2dTextMesh>();
			int NERDs = 0;
			foreach(int i in futureNerdIds)
			{
				if(GameControl.futureNerds[i])
					NERDs++;
			}
			// The count is written even if the panel is hidden below; for example, three ids with
			// two flags set shows 2/3.
			futureNerdCounter.text = NERDs.ToString() + "/" + futureNerdIds.Length.ToString();
			if(!GameControl.metFutureNerd || !completed)
			{
				futureNerds.SetActive(false);
			}
		}
		if(completed && !finalLevel && sceneToLoad != "Quit" && sceneToLoad != "Tutorial")
		{
			sprite.SetSprite(sprite.GetCurrentSpriteDef().name + "-clear");
			sprite.color = new Color(1,1,1,0.575f);
		}
		if(finalLevel && !GameControl.demoMode)
		{
			finalUnlocked = true;
			for(int world = 7; world <= 8; world++)
			{
				for(int stage = 1; stage <= 4; stage++)
				{
					if(!GameControl.levelsCompleted[world,stage])
					{
						finalUnlocked = false;
						// Break leaves only the stage loop, but finalUnlocked stays false through
						// the rest of the check.
						break;
					}
				}
			}
			if(finalUnlocked)
			{
				UnlockFinal();
			}
		}
	}

	void Update()
	{
		if(finalLevel)
		{
			if(GameControl.debugMode && !finalUnlocked && Input.GetKeyDown(KeyCode.F))
			{
				UnlockFinal();
				finalUnlocked = true;
			}
		}
	}

	void UnlockFinal()
	{
		sprite.color = Color.white;
		sprite.SetSprite("ljn");
		connectionLines.SetActive(true);
		GameLandSelect.instance.currentSelection = transform;
		rainbowRings.SetActive(true);
		MusicPlayer.instance.music.Stop();
		MusicPlayer.instance.music.clip = finalMusic;
		MusicPlayer.instance.music.Play();
	}
}
