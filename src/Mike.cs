using UnityEngine;

/// <summary>
/// Mike in the tutorial: idle, or scared while the tutorial says so.
/// </summary>
public class Mike : MonoBehaviour
{
	public bool scared;

	tk2dSpriteAnimator anim;

	void Awake()
	{
		anim = GetComponentInChildren<tk2dSpriteAnimator> ();
	}

	void Update()
	{
		anim.Play (scared ? "mike-scared" : "mike-idle");
	}
}
