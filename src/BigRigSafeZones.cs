/*
 * Keeps this strip centred on the camera horizontally and tints its tiled child sprites black,
 * with an alpha that rises as the darkness overlay fades, capped at 0.4.
 */
using UnityEngine;

public class BigRigSafeZones : MonoBehaviour {

	private tk2dTiledSprite[] sprites;

	public tk2dSprite darknessSprite;

	float prevDarkAlpha;

	void Awake ()
	{
		sprites = GetComponentsInChildren<tk2dTiledSprite>();
	}
	
	void Update () {
		Vector3 pos = transform.position;
		pos.x = Camera.main.transform.position.x;
		transform.position = pos;

		// Recolours only when the overlay's alpha changed; for example an overlay alpha of 0.8
		// gives a tint of 0.2.
		if (darknessSprite.color.a != prevDarkAlpha)
		{
			foreach (tk2dTiledSprite sprite in sprites)
			{
				sprite.color = new Color(0f, 0f, 0f, Mathf.Min(0.4f, 1f - darknessSprite.color.a));
			}
		}
		prevDarkAlpha = darknessSprite.color.a;
	}
}
