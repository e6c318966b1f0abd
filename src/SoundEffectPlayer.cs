/*
 * Keeps one sound player alive across scene loads, and any duplicate destroys itself in Start.
 * Play swaps the clip on its AudioSource. A clip marked uninterruptable blocks ordinary Play calls
 * until it ends or Stop is called.
 */
using UnityEngine;
using System.Collections;

public class SoundEffectPlayer : MonoBehaviour
{
    public static SoundEffectPlayer instance;
    bool invoked;
    bool uninterruptableSoundPlaying;

    void Start ()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        
        instance = this;
        
        DontDestroyOnLoad(gameObject);
    }

    public void Play (AudioClip clip, bool uninterruptable = false)
    {
    	// An uninterruptable clip can still be replaced by another uninterruptable one.
    	if (!uninterruptableSoundPlaying || uninterruptable)
    	{
    		GetComponent<AudioSource>().clip = clip;
        	GetComponent<AudioSource>().Play();

        	if (uninterruptable)
        		StartCoroutine(WaitForSoundFinish());
        }
    }

    public void Stop ()
    {
		GetComponent<AudioSource>().Stop();
		uninterruptableSoundPlaying = false;
    }

    IEnumerator WaitForSoundFinish ()
    {
    	uninterruptableSoundPlaying = true;
    
    	// Polled each frame; the flag clears as soon as the source stops for any reason.
    	while (GetComponent<AudioSource>().isPlaying)
    		yield return null;
    
    	uninterruptableSoundPlaying = false;
    }
}
