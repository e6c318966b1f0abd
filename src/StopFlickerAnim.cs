/*
 * Turns off the sprite animator every time the object is enabled while the no-flicker option is
 * on.
 */
using UnityEngine;

public class StopFlickerAnim : MonoBehaviour
{
	tk2dSpriteAnimator anim;

	void Awake ()
	{
		anim = GetComponent<tk2dSpriteAnimator>();
	}

	void OnEnable ()
	{
		if (GameControl.options.noFlicker)
			anim.enabled = false;
	}
}
