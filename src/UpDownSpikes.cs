/*
 * Spikes cycle forever after startTime through an optional wind-up peek, then fully up for timeUp,
 * then down for timeDown. MoveSpikes only sets the target height. Update slides the sprite toward
 * it at moveSpeed, clips the hidden part and toggles the hitboxes. Each phase waits longer while
 * EnemyScript.glitching is set.
 */
using System.Collections;
using UnityEngine;

public class UpDownSpikes : MonoBehaviour
{
	public tk2dClippedSprite spikes;

	public AudioClip toggleSound;

	public AudioClip windUpSound;

	public float windUp;

	public float timeUp;

	public float timeDown;

	public float startTime;

	public float moveSpeed;

	private float height;

	private Renderer theRenderer;

	private Collider2D[] hitBoxes;

	public float extraHeight = 0f;

	public bool noDownSound;

	private void Start()
	{
		theRenderer = GetComponentInChildren<Renderer>();
		hitBoxes = GetComponentsInChildren<Collider2D>();
		Vector3 localPosition = spikes.transform.localPosition;
		// Starts fully retracted, one unit plus extraHeight below rest.
		localPosition.y = -1f - extraHeight;
		spikes.transform.localPosition = localPosition;
		height = spikes.transform.localPosition.y;
		StartCoroutine(MoveSpikes());
	}

	private void Update()
	{
		Vector3 localPosition = spikes.transform.localPosition;
		localPosition.y = Mathf.MoveTowards(localPosition.y, height, moveSpeed * Time.deltaTime);
		spikes.transform.localPosition = localPosition;
		Rect clipRect = spikes.ClipRect;
		// Depth divided by full travel: with extraHeight 0 and y at -0.75, clipRect.y is 0.75, so
		// the lower three quarters are hidden.
		clipRect.y = Mathf.Clamp01((-spikes.transform.localPosition.y) / (1f + extraHeight));
		spikes.ClipRect = clipRect;
		foreach (Collider2D hitBox in hitBoxes)
		{
			// The wind-up height of -0.75 lies below this -0.5 threshold, so a wind-up peek never
			// enables the hitboxes.
			hitBox.enabled = spikes.transform.localPosition.y > -0.5f - extraHeight;
		}
	}

	private IEnumerator MoveSpikes()
	{
		yield return new WaitForSeconds(startTime);
		while (true)
		{
			if (windUp > 0f)
			{
				if (theRenderer.isVisible)
				{
					SoundEffectPlayer.instance.Play(windUpSound);
				}
				height = -0.75f - extraHeight;
				yield return new WaitForSeconds(windUp);
				while (EnemyScript.glitching)
				{
					yield return null;
				}
			}
			height = 0f;
			if (theRenderer.isVisible)
			{
				SoundEffectPlayer.instance.Play(toggleSound);
			}
			yield return new WaitForSeconds(timeUp);
			while (EnemyScript.glitching)
			{
				yield return null;
			}
			height = -1f - extraHeight;
			if (theRenderer.isVisible && !noDownSound)
			{
				SoundEffectPlayer.instance.Play(toggleSound);
			}
			yield return new WaitForSeconds(timeDown);
			while (EnemyScript.glitching)
			{
				yield return null;
			}
		}
	}
}
