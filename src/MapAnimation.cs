/*
 * Steps the map sprite through four frames in time with the music's playback position, three beats
 * per second. Unless finalTower is set, it also swaps the cloud and its shadow on each beat.
 */
using UnityEngine;

public class MapAnimation : MonoBehaviour
{
    public tk2dSprite cloud;
    public tk2dSprite cloudShadow;
    AudioSource musicPlayer;
    tk2dSprite mapSprite;
    int beat;
    public bool finalTower;
    void Start()
    {
        mapSprite = GetComponent<tk2dSprite>();
        musicPlayer = MusicPlayer.instance.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (musicPlayer != null)
        {
            int newBeat = beat;
            // For example, time 61.5 wraps to 1.5, giving beat 4 and frame Repeat(4, 4) = 0.
            // newBeat holds the previous beat, so a change is seen once per beat.
            beat = Mathf.FloorToInt((musicPlayer.time % 60) * 3);
            if (beat != newBeat)
            {
                string pathToSprite = (finalTower ? "tower_transparent_version/" : "map/") + ((int)Mathf.Repeat(beat, 4)).ToString();
                mapSprite.SetSprite(pathToSprite);
                if (!finalTower)
                {
                    cloud.SetSprite(cloud.CurrentSprite.name == "bigcloud/0" ? "bigcloud/1" : "bigcloud/0");
                    cloudShadow.SetSprite(cloud.CurrentSprite.name);
                }
            }
        }
    }
}
