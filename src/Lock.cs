/*
 * While the map cursor overlaps this trigger, MapCursor.blockedByLock is true. MapCursor checks
 * that flag only for upward moves, so a lock blocks going up from there.
 */
using UnityEngine;

public class Lock : MonoBehaviour
{
    public MapCursor player;
    public MapCamera mainCamera;

    void OnTriggerEnter2D(Collider2D theCollider)
    {
        if (theCollider.gameObject == MapCursor.instance.gameObject)
        {
            MapCursor.instance.blockedByLock = true;
        }
    }
    void OnTriggerExit2D(Collider2D theCollider)
    {
        if (theCollider.gameObject == MapCursor.instance.gameObject)
        {
                MapCursor.instance.blockedByLock = false;
            }
        }
}
