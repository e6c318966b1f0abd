/*
 * A reusable vertical menu: subclasses add items with AddMenuItem, and each frame Update reads
 * keyboard and ReadControls input, moves currentSelection, and places the cursor and items.
 * Confirming calls OnItemSelected on this GameObject, and left or right calls OnSwitch with +1 or
 * -1, so each subclass supplies both handlers. After every move, IgnoreInput blocks input for a
 * short real-time spell. ShakeMenuItem gives the focused item a brief jitter, and a shared
 * itemShaking flag stops two shakes from running together. ScaleItem narrows long localised text
 * and runs whenever item text changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuScript : MonoBehaviour
{
	/// <summary>
	/// Vertical spacing in local units. Update puts item i at y = -i * leading, so with 0.75 the
	/// third item sits at -1.5, and the scroll band is sized in the same steps.
	/// </summary>
	public float leading = 0.75f;
	public GameObject menuItemPrefab;
	public GameObject cursorPrefab;
	public List<GameObject> menuItems = new List<GameObject>();
	public AudioClip cursorMoveSound;
	public AudioClip errorSound;
	/// <summary>
	/// Update clamps this to 0..Count-1 each frame and then indexes menuItems with it, so at least
	/// one item must exist before Update runs.
	/// </summary>
	public int currentSelection = 0;
	public bool ignoreInput = false;
	public bool resetCursorOnExit = false;
	public float cursorOffset = 0.5f;
	public AudioSource sounds;
	[HideInInspector]
	public GameObject cursor;
	/// <summary>
	/// Half-height of the band around the camera's y, counted in rows of leading, that the cursor
	/// may leave before the menu scrolls. Zero or less turns scrolling off.
	/// </summary>
	public int scrollDeadZone = 6;
	/// <summary>
	/// Moving the selection clears this flag, so the newly focused item can shake at once.
	/// </summary>
	bool itemShaking = false;
	public float itemShakeSpeed = 25f;
	public float itemShakeIntensity = 0.2f;
	float timeOpened;
	/// <summary>
	/// Set on enable when ReadControls.ok is true and cleared by the next ReadControls.aUp. Because
	/// the select check runs before the clear in Update, that first release only clears the flag
	/// and selects nothing.
	/// </summary>
	bool cantSelect = false;
	public bool scaleDownForLocalisation = false;
	public int maxWidth;
    void Awake()
    {
        // Needs an AudioSource on this object. ignoreListenerPause lets menu sounds play while the
        // AudioListener is paused, and the bypass flags keep effects off them.
        sounds = GetComponent<AudioSource>();
        sounds.ignoreListenerPause = true;
        sounds.bypassEffects = true;
        sounds.bypassListenerEffects = true;
        // A cursor assigned in the Inspector is reused; otherwise one is spawned from cursorPrefab
        // and placed cursorOffset to the left of the menu origin.
        if (cursor == null)
        {
            cursor = Instantiate(cursorPrefab, transform.position, transform.rotation);
        }
        cursor.transform.parent = transform;
        cursor.layer = gameObject.layer;
        cursor.transform.localPosition = new Vector2(-cursorOffset, 0);
    }
    void OnDisable()
    {
        if (resetCursorOnExit)
        {
            currentSelection = 0;
        }
    }
	void OnEnable()
	{
        // Unscaled time stamp that Update uses to refuse selection for the first 0.5 seconds after
        // the menu opens, even when Time.timeScale is 0.
        timeOpened = Time.realtimeSinceStartup;
		if(ReadControls.ok)
		{
			cantSelect = true;
		}
        if (cursor == null)
        {
            cursor = Instantiate(cursorPrefab, transform.position, transform.rotation);
        }
        cursor.transform.parent = transform;
        cursor.layer = gameObject.layer;
        cursor.transform.localPosition = new Vector2(-cursorOffset, 0);
    }
	public virtual void Update ()
	{
		// Input
		if (!ignoreInput)
		{
			// Selection is skipped on any frame with an up or down arrow press, so navigating and
			// confirming never happen on the same frame.
			if (!Input.GetKeyDown (KeyCode.DownArrow) && !Input.GetKeyDown (KeyCode.UpArrow))
			{
				if ((ReadControls.aUp || (!GameControl.gamePaused && ReadControls.startUp) || Input.GetKeyUp (KeyCode.Return)) && Time.realtimeSinceStartup > timeOpened + 0.5f && !cantSelect)
				{
					StartCoroutine (ShakeMenuItem (menuItems[currentSelection], 0.15f));
					SendMessage ("OnItemSelected", currentSelection);
				}
			}
			if (ReadControls.aUp)
			{
				cantSelect = false;
			}
			// While Return is held, no navigation is read.
			if (!Input.GetKey (KeyCode.Return))
			{
				if (ReadControls.controlTap.y < 0 || Input.GetKeyDown (KeyCode.DownArrow))
				{
					// At the last item the index stays put and the error sound plays. The shake
					// below then starts only if none is already running, because the flag is not
					// cleared on this path.
					if (currentSelection < menuItems.Count - 1)
					{
						currentSelection += 1;
						sounds.PlayOneShot (cursorMoveSound);
						itemShaking = false;
					}
					else
					{
						sounds.PlayOneShot (errorSound);
					}
					// Input is blocked for 0.075 s after each move, so one tap moves the cursor
					// one row.
					StartCoroutine (IgnoreInput (0.075f));
					StartCoroutine (ShakeMenuItem(menuItems[currentSelection], 0.15f));
				}
				else if(ReadControls.controlTap.y > 0 || Input.GetKeyDown (KeyCode.UpArrow))
				{
					if (currentSelection > 0)
					{
						currentSelection -= 1;
						sounds.PlayOneShot (cursorMoveSound);
						itemShaking = false;
					}
					else
					{
						sounds.PlayOneShot (errorSound);
					}
					StartCoroutine (IgnoreInput (0.075f));
					StartCoroutine (ShakeMenuItem(menuItems[currentSelection], 0.15f));
				}
                else if(ReadControls.controlTap.x > 0 || Input.GetKeyDown(KeyCode.RightArrow))
				{
					// Left and right never move the cursor; they only hand the direction to the
					// subclass's OnSwitch.
					SendMessage ("OnSwitch", 1);
					StartCoroutine (IgnoreInput (0.075f));
					StartCoroutine (ShakeMenuItem(menuItems[currentSelection], 0.15f));
                }
                else if(ReadControls.controlTap.x < 0 || Input.GetKeyDown(KeyCode.LeftArrow))
				{
					SendMessage ("OnSwitch", -1);
					StartCoroutine (IgnoreInput (0.075f));
					StartCoroutine (ShakeMenuItem(menuItems[currentSelection], 0.15f));
				}
			}
			currentSelection = Mathf.Clamp (currentSelection, 0, menuItems.Count - 1);
			// Move Transform 
			cursor.transform.localPosition = new Vector3 (-cursorOffset, menuItems [currentSelection].transform.localPosition.y, 0);
			// Item Placement
			if (scrollDeadZone > 0)
			{
				// The root slides one leading step toward the cursor at 8 units per second. The
				// target is recomputed every frame, so it keeps moving until the cursor is back
				// within scrollDeadZone * leading of the camera, e.g. 6 * 0.75 = 4.5 units.
				if (cursor.transform.position.y < Camera.main.transform.position.y - (scrollDeadZone * leading))
				{
					transform.position = Vector2.MoveTowards (transform.position, new Vector2 (transform.position.x, transform.position.y + leading), 8 * Time.deltaTime);
				}
				else if (cursor.transform.position.y > Camera.main.transform.position.y + (scrollDeadZone * leading))
				{
					transform.position = Vector2.MoveTowards (transform.position, new Vector2 (transform.position.x, transform.position.y - leading), 8 * Time.deltaTime);
				}
			}
		}
		// Layout runs even while input is ignored and snaps each item back to its slot. Coroutines
		// resume after Update, so a shake offset set later in the same frame still shows.
		for (int i = 0; i < menuItems.Count; i ++)
		{
			Vector3 newPosition = menuItems [i].transform.localPosition;
			newPosition.x = 0;
			newPosition.y = (-i) * leading;
			menuItems [i].transform.localPosition = newPosition;
		}
	}
	public IEnumerator IgnoreInput (float time)
	{
		ignoreInput = true;
		yield return StartCoroutine(MenuControl.WaitForRealSeconds(time));
		ignoreInput = false;
	}
    public void AddMenuItem(string name, string textId)
    {
        Vector3 spawnPosition = transform.position;
        // Each new item spawns one leading step below the last, and the order of calls fixes its
        // index. Subclasses match items by the name given here, while the shown text comes from
        // LocalizedText.strings.
        spawnPosition.y -= menuItems.Count * leading;
        GameObject newItem = Instantiate(menuItemPrefab, spawnPosition, transform.rotation);
        newItem.transform.parent = transform;
        newItem.layer = gameObject.layer;
        newItem.name = name;
		tk2dTextMesh newItemMesh = newItem.GetComponent<tk2dTextMesh>();
		newItemMesh.text = LocalizedText.strings [textId];
		ScaleItem (newItemMesh);
        menuItems.Add(newItem);
    }
	public void SetItemText(int item, string text)
	{
        // Rescales after every text change, because the width check depends on the text length.
        tk2dTextMesh itemText = menuItems[item].GetComponent<tk2dTextMesh>();
        itemText.text = text;
		ScaleItem (itemText);
    }
	public void ScaleItem (tk2dTextMesh item)
	{
		// Reset to unit scale first, so repeated calls never compound the shrink.
		item.transform.localScale = Vector3.one;
		if (GameControl.language != "english" && scaleDownForLocalisation && item.text.Length > maxWidth)
		{
			Vector3 localScale = item.transform.localScale;
			// Only x shrinks, by maxWidth / length: with maxWidth 20 and 25 characters, x becomes
			// 0.8.
			localScale.x *= (float)maxWidth / (float)item.text.Length;
			item.transform.localScale = localScale;
		}
	}
    public IEnumerator ShakeMenuItem(GameObject item, float time)
    {
        if (!itemShaking)
        {
            // Position and scale are captured after ScaleItem, so the restore at the end returns
            // to the localised width.
            itemShaking = true;
            Vector3 startPosition = item.transform.localPosition;
			ScaleItem(item.GetComponent<tk2dTextMesh>());
            Vector3 startScale = item.transform.localScale;
            while (time > 0)
            {
                float timeDifference = Time.realtimeSinceStartup;
                yield return null;
                // Two Perlin samples give x and y noise of roughly -0.5 to 0.5. With intensity 0.2
                // the item strays about 0.1 units, and both scale axes follow the x noise.
                float noise = Mathf.PerlinNoise(Time.realtimeSinceStartup * itemShakeSpeed, 0) - 0.5f;
                float noise2 = Mathf.PerlinNoise(0, Time.realtimeSinceStartup * itemShakeSpeed) - 0.5f;
                item.transform.localPosition = startPosition + new Vector3(noise * itemShakeIntensity, noise2 * itemShakeIntensity);
                item.transform.localScale = startScale + new Vector3(noise * itemShakeIntensity, noise * itemShakeIntensity);
                // The countdown uses real elapsed seconds, so the 0.15 s shake finishes even at
                // timeScale 0.
                time -= (Time.realtimeSinceStartup - timeDifference);
            }
            item.transform.localPosition = startPosition;
            item.transform.localScale = startScale;
            ScaleItem(item.GetComponent<tk2dTextMesh>());
            itemShaking = false;
        }
        else
        {
            yield return null;
        }
    }
}
