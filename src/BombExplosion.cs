/*
 * Runs a bomb explosion that tells any Enemy-layer collider it touches that it was hit. It counts
 * down a lifetime, turns off its circle hit box once all child effects are gone, and destroys
 * itself when both the children are gone and the lifetime has run out.
 */
using UnityEngine;

public class BombExplosion : MonoBehaviour
{
    public float lifetime;
    
    CircleCollider2D hitBox;
    
    void Start ()
    {
    	hitBox = GetComponent<CircleCollider2D>();
    }

    void Update ()
    {        
        lifetime -= Time.deltaTime;
        

        // Only the children disappearing turns off the hit box; the lifetime running out alone
        // never does.
        if (transform.childCount == 0)
        {
        	hitBox.enabled = false;
        }
        
        if (transform.childCount == 0 && lifetime <= 0f)
            Destroy(gameObject);
    }

    void OnEnable()
    {
        // Each piece, including this root transform, grows by its own random factor between 1 and
        // 1.25 every time the object is enabled.
        foreach (Transform child in GetComponentsInChildren<Transform>())
        {
            child.localScale *= Random.Range(1f, 1.25f);
        }
    }

	void OnTriggerEnter2D (Collider2D theCollider)
	{
		if (theCollider.gameObject.layer == LayerMask.NameToLayer("Enemy"))
		{
			theCollider.SendMessageUpwards("ExplosionHit", SendMessageOptions.DontRequireReceiver);
		}
	}
}
