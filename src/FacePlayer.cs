/*
 * Each frame, sets the sign of the horizontal scale so the sprite points toward the player, while
 * keeping the scale's size.
 */
using UnityEngine;

public class FacePlayer : MonoBehaviour
{

    public bool spriteFacesLeft;
    void Update()
    {
        float xScale;
        if(PlayerScript.instance.transform.position.x > transform.position.x)
        {
            xScale = Mathf.Abs(transform.localScale.x);
        }
        else
        {
            xScale = Mathf.Abs(transform.localScale.x) * -1;
        }
        // Art drawn facing left needs the opposite sign.
        if(spriteFacesLeft)
        {
            xScale *= -1;
        }
        Vector3 theScale = transform.localScale;
        theScale.x = xScale;
        transform.localScale = theScale;
    }
}
