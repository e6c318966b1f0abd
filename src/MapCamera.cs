/*
 * Keeps the map camera following the player object inside a dead zone, optionally held within a
 * tile map's bounds, and handles the map's pause toggle. In finalTower mode only the vertical axis
 * follows. ScreenShake starts a coroutine that nudges the position each frame with Perlin noise.
 * Unless ignore is set, Update keeps easing the camera back toward its target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapCamera : MonoBehaviour
{
    public GameObject player;
    public Vector2 screenSize;
    public float movementSpeed;
    public Vector2 gridCoordinates;
    public Vector2 deadZone;
    public Vector2 offset;
    public bool ignore;
    public GameObject pauseScreen;
    public tk2dTileMap clampToTileMap;

    public bool finalTower;

    // Use this for initialization
    void Start()
    {
        Vector3 startingPos = transform.position;
        if (!finalTower)
        {
            startingPos.x = player.transform.position.x;
        }
        // Starts on the player's position without the vertical offset; outside the tower both axes
        // are set.
        startingPos.y = player.transform.position.y;
        transform.position = startingPos;
    }

    // Update is called once per frame
    void Update()
    {
        if (!ignore)
        {
            Vector3 targetPos = transform.position;
            if (!finalTower)
            {
                // The camera moves only when the player leaves the dead zone: with deadZone.x 2,
                // player x 10 and camera x 7, the target becomes 8.
                targetPos.x = Mathf.Clamp(transform.position.x,
                                          player.transform.position.x - deadZone.x,
                                          player.transform.position.x + deadZone.x);
            }
            targetPos.y = Mathf.Clamp(transform.position.y,
                                      player.transform.position.y + offset.y - deadZone.y,
                                      player.transform.position.y + offset.y + deadZone.y);

            // Keeps the target 10 units inside each side of the tile map. Maps taller than 11.25
            // keep y 5.625 inside the top and bottom; shorter ones pin y at 5 above the map's
            // origin.
            if (clampToTileMap != null)
            {
                targetPos.x = Mathf.Clamp(targetPos.x, 
                    clampToTileMap.transform.position.x + 10f,
                    clampToTileMap.transform.position.x + clampToTileMap.width - 10f);
                if (clampToTileMap.height > 11.25f)
                    targetPos.y = Mathf.Clamp(targetPos.y,
                    clampToTileMap.transform.position.y + 5.625f,
                    clampToTileMap.transform.position.y + clampToTileMap.height - 5.625f);
                else
                    targetPos.y = clampToTileMap.transform.position.y + 5f;
            }

            // movementSpeed is a step per frame and is not scaled by deltaTime.
            transform.position = Vector3.MoveTowards(transform.position, targetPos, movementSpeed);
        }

        if (ReadControls.start && !GameControl.transitioning && !GameControl.ignorePause)
        {
            GameControl.gamePaused = !GameControl.gamePaused;
        }

        // A timeScale of 0 freezes time-scaled movement while paused; holding P while unpaused
        // runs at one eighth speed.
        if (GameControl.gamePaused)
        {
            pauseScreen.SetActive(true);
            Time.timeScale = 0;
        }
        else
        {
            pauseScreen.SetActive(false);
            Time.timeScale = 1;
            if (Input.GetKey(KeyCode.P))
                Time.timeScale = 0.125f;
            
        }
        // Pauses all audio while the game is paused.
        AudioListener.pause = GameControl.gamePaused;
    }
    /// <summary>
    /// Makes the screen shake by modulating the screen position
    /// </summary>
    /// <param name="intensity">How far the screen deviates from its start position</param>
    /// <param name="speed">How fast it should shake</param>
    /// <param name="time">How long it should shake for</param>
    public void ScreenShake(float intensity, float speed, float time)
    {
        StartCoroutine(CoScreenShake(intensity, speed, time));
    }
    IEnumerator CoScreenShake(float intensity, float speed, float time)
    {

        while (time > 0)
        {
            float xPos, yPos;
            //1-D noise
            xPos = Mathf.PerlinNoise(Time.time * speed, 0) - .5f;
            yPos = Mathf.PerlinNoise(0, Time.time * speed) - .5f;

            Vector3 newPosition = new Vector3(xPos * intensity, yPos * intensity, 0);
            // While paused, no offset is applied and time does not count down, so the shake
            // resumes afterwards with its remaining duration. PerlinNoise minus 0.5 gives offsets
            // of roughly ±intensity/2, added to the current position each frame.
            if (Time.timeScale > 0)
            {
                transform.position += newPosition;
                time -= Time.deltaTime;
            }
            yield return null;
        }
    }
}
