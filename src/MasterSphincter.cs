/*
 * Moves an enemy left at constant speed while easing its height toward -1.875. At the camera's
 * left edge it dies and rolls for its drops.
 */
using UnityEngine;

public class MasterSphincter : EnemyScript
{
    public float xSpeed;
    public Rigidbody2D body;
    private bool killedByScreenEdge = false;

    void Update()
    {
        body.velocity = new Vector2(-xSpeed, 0);
        Vector2 position = transform.position;
        position.y = Mathf.Lerp(transform.position.y, -1.875f, 2.334f * Time.deltaTime);
        transform.position = position;
        bool passedCameraEdge = transform.position.x >= CameraScript.mainCamera.bounds.xMax - 1.5f;
        // This is a global layer setting, so near the right camera edge, bullets pass through
        // every object on the Enemy layer, not only this one.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Enemy"), LayerMask.NameToLayer("Bullets"), passedCameraEdge);
        if (transform.position.x <= CameraScript.mainCamera.bounds.xMin && !killedByScreenEdge)
        {
            // The flag keeps the kill, sound and drops from repeating on later frames spent past
            // the edge.
            killedByScreenEdge = true;
            SoundEffectPlayer.instance.Play(killSound, false);
            KillEnemy();
            //Make the items
            foreach (GameObject obj in drops)
            {
                if (Random.Range(0, 99) < dropLikelihood)
                {
                    GameObject item = Instantiate(obj, transform.position + deathEffectCenter, Quaternion.identity);
                    if (item.GetComponent<Rigidbody2D>() != null)
                    {
                        item.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-4, 4), 20);
                    }
                    if (item.GetComponent<SexForce>() != null)
                    {
                        item.GetComponent<SexForce>().boss = gameObject;
                    }
                }
            }
        }
    }
}
