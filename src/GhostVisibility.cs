/*
 * Sets a ghost sprite's alpha every frame from its distance to the player. By default alpha falls
 * linearly with distance, while platformStyle instead eases it toward fully shown inside the
 * invisibility radius and hidden outside it. The sprite is overrideSprite if set, else one on this
 * object or its children.
 */
using UnityEngine;

public class GhostVisibility : MonoBehaviour {
	private tk2dSprite sprite;
	private float translucency;
	private EnemyScript enemyScript;
	public bool becomeOpaque;
	public bool platformStyle;
	public tk2dSprite overrideSprite;
	public float invisibility = 12.0f;
	
	//Generate the sprite
	void Awake () {
		if (overrideSprite == null) {
			sprite = GetComponent<tk2dSprite>();
			if (sprite == null) sprite = GetComponentInChildren<tk2dSprite>(); //If for clone
		} else {
			sprite = overrideSprite;
		}
		// Only the direct parent is checked for an EnemyScript.
		if (transform.parent != null && transform.parent.GetComponent<EnemyScript>() != null) {
			enemyScript = transform.parent.GetComponent<EnemyScript>();
		}
	}
	
	//When sprite is supposed to appear
	void Update () {
		float dist = Vector2.Distance(transform.position, PlayerScript.instance.transform.position);
		if (!platformStyle) {
			//Calculate sprite transparency according to distance from player
			Color color = sprite.color;
			// With invisibility 12 and distance 6, alpha is 0.5 when becoming opaque, else 0.25;
			// it reaches zero at distance 12 or 9 respectively.
			color.a = becomeOpaque ? 1 - dist / invisibility : 0.75f - (dist / invisibility);
			// While the parent enemy flashes from a hit, this replaces the distance-based alpha
			// with a fixed 0.5.
			if (enemyScript != null && enemyScript.isFlashing) {
				color.a = 0.5f;
			}
			sprite.color = color;
		} else {
			bool condition = dist < invisibility;
			Color color = sprite.color;
			// Fades in at 2 alpha per second and out at 1, so a full fade-in takes half a second
			// and a fade-out one second.
			color.a = Mathf.MoveTowards(color.a, condition ? 1 : 0, (condition ? 2 : 1)*Time.deltaTime);
			sprite.color = color;
		}
	}
}
