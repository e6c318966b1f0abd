using UnityEngine;

/// <summary>
/// A switch the player shoots: a bullet hit (BulletScript lets bullets hit the Switches layer)
/// sends OnSwitchPressed to its object. It shows its on or off sprite from on.
/// </summary>
public class Switch : MonoBehaviour
{
	public bool on;
	public string onSprite;
	public string offSprite;

	tk2dSprite sprite;

	void Awake()
	{
		sprite = GetComponentInChildren<tk2dSprite> ();
	}

	public virtual void Update()
	{
		string spriteName = on ? onSprite : offSprite;
		if (sprite != null && spriteName != "")
			sprite.SetSprite (spriteName);
	}

	void OnBulletHit(GameObject bullet)
	{
		SendMessage ("OnSwitchPressed", SendMessageOptions.DontRequireReceiver);
	}
}
