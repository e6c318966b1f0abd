/*
 * Runs a boss character whose public active flag is set by a separate trigger script. Each frame
 * it picks talk, idle, run or jump animations from the rigidbody velocity and the dialogue queue,
 * and copies active onto its movement, bouncing and spawner components. When active turns true it
 * swaps the shared music player to its own clip, and it restores the earlier clip when active
 * turns false or the object is destroyed. Start also stores the localized defeat line in
 * CriticExit's static dialog.
 */
using UnityEngine;

public class Critic : MonoBehaviour
{
    public bool active;

    tk2dSpriteAnimator animator;

    Rigidbody2D body;
    WalkingEnemyScript enemyScript;
    BouncingScript jumpScript;
    Spawner spawner;

    public AudioClip music;
    bool musicPlaying;
    AudioClip previousMusic;

    public string defeatDialog;
    public int defeatDialogId;

    public AudioClip fallSound;
    public AudioClip landSound;
    bool landed;

    // Use this for initialization
    void Start()
    {        
        animator = GetComponentInChildren<tk2dSpriteAnimator>();

        body = GetComponent<Rigidbody2D>();
        enemyScript = GetComponent<WalkingEnemyScript>();
        jumpScript = GetComponent<BouncingScript>();
        spawner = GetComponentInChildren<Spawner>();

        // Keeps the character inert until Update copies the active flag onto these three
        // components.
        jumpScript.enabled = spawner.enabled = enemyScript.enabled = false;

        // For example, a defeatDialogId of 3 reads the string under the key freddead-3.
        CriticExit.dialog = LocalizedText.strings["freddead-" + defeatDialogId];        
    }

    void OnEnable()
    {
        GetComponent<AudioSource>().PlayOneShot(fallSound);
    }

    // Update is called once per frame
    void Update()
    {
        // Falling gives a negative vertical speed, so the first frame with zero or upward speed
        // counts as the landing; landed is never reset, so the sound plays once per component.
        if (!landed && body.velocity.y >= 0.0f)
        {
            GetComponent<AudioSource>().PlayOneShot(landSound);
            landed = true;
        }

        if (body.velocity.y == 0.0f)
        {
            // Exactly zero vertical speed counts as grounded, and an inactive critic never shows
            // the run animation, even while it slides.
            if (body.velocity.x == 0.0f || !active)
            {
                // Talks only while the front queued line is being written, comes from a speaker
                // whose name contains CRITIC or FRED, and is not an ellipsis.
                if (DialogueScript.instance.isWriting && DialogueScript.instance.dialogueQueue.Count > 0
                    && (DialogueScript.instance.dialogueQueue[0].character.Contains("CRITIC") || DialogueScript.instance.dialogueQueue[0].character.Contains("FRED"))
                    && DialogueScript.instance.dialogueQueue[0].text != "..." )
                {
                    animator.Play("Critic Talk");
                }
                else
                {
                    animator.Play("Critic Idle");
                }
            }
            else if (active)
            {
                animator.Play("Critic Run");
            }
        }
        else
        {
            animator.Play("Critic Jump");
        }

        jumpScript.enabled = spawner.enabled = enemyScript.enabled = active;

        // musicPlaying works as an edge detector: the swap runs once when active turns true, and
        // the block below undoes it once when active turns false.
        if (active && !musicPlaying)
        {
            previousMusic = MusicPlayer.instance.music.clip;

            MusicPlayer.instance.music.Stop();
            MusicPlayer.instance.music.clip = music;
            MusicPlayer.instance.music.Play();
            MusicPlayer.instance.resetOnDeath = true;

            musicPlaying = true;
        }
        if (musicPlaying && !active)
        {
            MusicPlayer.instance.music.Stop();
            MusicPlayer.instance.music.clip = previousMusic;
            MusicPlayer.instance.music.Play();
            MusicPlayer.instance.resetOnDeath = false;

            musicPlaying = false;
        }
    }

    void OnDestroy()
    {
        // Restores the earlier clip if the critic is destroyed while its music plays, and is
        // skipped when no music player instance remains.
        if (musicPlaying && MusicPlayer.instance != null)
        {
            MusicPlayer.instance.music.Stop();
            MusicPlayer.instance.music.clip = previousMusic;
            MusicPlayer.instance.music.Play();
            MusicPlayer.instance.resetOnDeath = false;

            musicPlaying = false;
        }
    }
}
