/*
 * Drives a rabbit boss that starts dormant; the first Update launches IntroScene. On the first
 * visit (static seenDialogue), the intro locks the player in a cutscene, plays a scripted
 * exchange, starts the boss music and frees the player. In either case it then marks the boss
 * active, shows the health bar and enables bouncing, then enables the spawners two seconds later.
 * While active, Update picks the jump or idle animation and turns the rabbit near xMin and xMax,
 * and LateUpdate clamps x into that range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rabbit : MonoBehaviour
{
	public bool active;
	/// <summary>
	/// Set at the top of IntroScene so the coroutine starts only once, even though active stays
	/// false until the dialogue ends.
	/// </summary>
	private bool sceneStarted;
	public Transform bossTransform;
	public AudioClip bossMusic;
	public int numberOfJumps = 5;
	public Color dialogueColour;
	public tk2dSpriteAnimator anim;
	private Rigidbody2D body;
	public float xMin, xMax;
	private BouncingScript bounceScript;
	private EnemyScript enemyScript;
	private bool landed;
	public Transform fireballSpawnPoint;
	public AudioClip attackSound;
	public AudioSource sounds;
	public Spawner[] spawners;
	/// <summary>
	/// Static, so it outlives this object and scene reloads; any later visit skips straight to the
	/// fight.
	/// </summary>
	public static bool seenDialogue;


	void Start()
	{
		// Hidden until IntroScene turns it back on when the fight begins.
		BossHealthBar.instance.gameObject.SetActive(false);
		body = GetComponent<Rigidbody2D>();
		bounceScript = GetComponent<BouncingScript>();
		enemyScript = GetComponent<EnemyScript>();


	}

	void Update()
	{
		if (!active && !sceneStarted)
		{
			StartCoroutine(IntroScene());
		}

		if (active)
		{

			// Any vertical motion, up or down, counts as airborne.
			if (body.velocity.y != 0)
			{
				anim.Play("Rabbit-Jump");
			}
			else
			{
				anim.Play("Rabbit-Idle");
			}

			// At or past an edge the direction flips at once, airborne or not.
			if (bossTransform.position.x <= xMin)
			{
				bounceScript.facingDirection = 1;
			}
			else if (bossTransform.position.x >= xMax)
			{
				bounceScript.facingDirection = -1;
			}

			// On the ground the turn margin widens by 2 units. With xMin at -8, a landing at -6.5
			// is at or below -6, so it already turns right before the next jump.
			if (body.velocity.y == 0)
			{
				if (bossTransform.position.x <= xMin + 2f)
				{
					bounceScript.facingDirection = 1;
				}
				else if (bossTransform.position.x >= xMax - 2f)
				{
					bounceScript.facingDirection = -1;
				}
			}
		}


	}

    void LateUpdate()
    {
        if (active)
		{
			Vector3 pos = bossTransform.position;
			// Runs after Update, so an overshoot past either edge is pulled back before the frame
			// renders.
			pos.x = Mathf.Clamp(pos.x, xMin, xMax);
			bossTransform.position = pos;
		}
    }

	IEnumerator IntroScene()
	{
		sceneStarted = true;

        if (!seenDialogue)
        {
            PlayerScript.instance.state = PlayerScript.State.CutScene;

            MusicPlayer.instance.music.Stop();

            yield return new WaitForSeconds(0.5f);

            DialogueScript.instance.DisplayText(new Dialogue("???", dialogueColour, LocalizedText.strings["rabbit-1"]));
            // Each WaitForText holds the script until that line finishes, so the lines play one at
            // a time in order.
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["rabbit-2"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue("???", dialogueColour, LocalizedText.strings["rabbit-3"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["rabbit-4"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            anim.Play("Rabbit-Awake");
            DialogueScript.instance.DisplayText(new Dialogue("???", dialogueColour, LocalizedText.strings["rabbit-5"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["rabbit-6"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_rabbit"], dialogueColour, LocalizedText.strings["rabbit-7"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["rabbit-8"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_rabbit"], dialogueColour, LocalizedText.strings["rabbit-9"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_rabbit"], dialogueColour, LocalizedText.strings["rabbit-10"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["rabbit-11"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_rabbit"], dialogueColour, LocalizedText.strings["rabbit-12"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["rabbit-13"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            // Resetting time before Play starts the boss track from its beginning.
            MusicPlayer.instance.music.clip = bossMusic;
            MusicPlayer.instance.music.time = 0f;
            MusicPlayer.instance.music.Play();
            MusicPlayer.instance.resetOnDeath = true;
            PlayerScript.instance.state = PlayerScript.State.Normal;

            seenDialogue = true;
        }

		active = true;

		BossHealthBar.instance.gameObject.SetActive(true);
		bounceScript.enabled = true;

		yield return new WaitForSeconds(2f);

		foreach (Spawner s in spawners)
		{
			// Sets the component's enabled flag, unlike GiantRabbit, which sets Spawner.active.
			s.enabled = true;
		}
	}

}
