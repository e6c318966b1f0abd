/*
 * Each frame, eases this object's local position toward an offset aimed at the player, capped at
 * irisMovementRadius, at movementSpeed units per second.
 */
using UnityEngine;

public class IrisTrackPlayer : MonoBehaviour
{
    private Transform playerTransform;
    public float movementSpeed;
    public float irisMovementRadius = 1;

    void Start()
    {
        playerTransform = PlayerScript.instance.transform;
    }

    void Update()
    {
        Vector3 pointInRadius = playerTransform.position - transform.position;
        // Only offsets longer than one unit are normalised, so a player within one unit gives a
        // shorter, proportional offset.
        if (pointInRadius.magnitude > 1)
        {
            pointInRadius.Normalize();
        }
        pointInRadius *= irisMovementRadius;
        Vector3 positionToMoveTowards = Vector2.MoveTowards(transform.localPosition, pointInRadius, movementSpeed * Time.deltaTime);
        positionToMoveTowards.z = transform.localPosition.z;
        transform.localPosition = positionToMoveTowards;
    }
}
