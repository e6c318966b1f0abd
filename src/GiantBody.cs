/*
 * Walks the giant left while its x is above 0. On reaching x ≤ 0, it stops and, once no cutscene
 * is playing, starts every hand's TrackPlayer coroutine a single time. Walking also requires Go
 * without a later Stop, and wait unset.
 */
using UnityEngine;

public class GiantBody : MonoBehaviour 
{
	[Range(-1, 1)] public int direction;
	public float walkingSpeed;
	public bool walking;
	public AudioClip stompSound;
	bool started;
	bool moving;
	public bool wait;

	DeathMwuathzyx mainScript;
	Animator anim;
	[HideInInspector] public GiantHand[] hands;
	public bool handsActive;
	public bool stomping;
	public float stompVolume;

	void Awake()
	{
		anim = GetComponent<Animator>();
		hands = GetComponentsInChildren<GiantHand>();
		mainScript = GetComponent<DeathMwuathzyx>();
	}

	void Update() 
	{
		if(!started)
		{
			if(transform.position.x > 0)
			{
				direction = -1;
				anim.SetBool("isWalking", true);
				walking = true;
			}
			else
			{
				anim.SetBool("isWalking", false);
				walking = false;
				if(!mainScript.playingCutscene)
				{
					started = true;

					foreach(GiantHand h in hands)
						h.StartCoroutine("TrackPlayer");
				}
			}
		}

		if(direction == 0)
			direction = -1;

		if(walking && moving && !wait && transform.position.x > 0)
			transform.Translate(Vector3.right * walkingSpeed * direction * Time.deltaTime);
	}

	public void Go()
	{
		moving = true;
	}

	public void Stop()
	{
		moving = false;
	}

	/// <summary>
	/// Each audible stomp raises stompVolume by 0.1 toward 1, so a volume of 0.5 gives 0.6 on the
	/// next stomp.
	/// </summary>
	public void Stomp()
	{
		if(stomping)
		{
			GetComponent<AudioSource>().PlayOneShot(stompSound, stompVolume);
			CameraScript.mainCamera.ScreenShake(0.5f, 30f, 0.4f);
			stompVolume = Mathf.MoveTowards(stompVolume, 1, .1f);
		}
	}
}
