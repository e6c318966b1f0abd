/*
 * Hides the arrow while the player is in playerState (when hideWhenInState is set) and otherwise
 * shows it, blinking it on a timer if flash is on.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    public PlayerScript.State playerState;
    public bool hideWhenInState = true;
    public bool flash = true;

    Renderer theRenderer;

    void Awake ()
    {
        theRenderer = GetComponent<Renderer>();
    }

    void Update ()
    {
        theRenderer.enabled = !hideWhenInState || PlayerScript.instance.state != playerState;

        if (theRenderer.enabled && flash)
        {
            // With noFlicker the arrow is visible only in the second half of each one-second
            // cycle, e.g. at 3.6s since load (0.6 > 0.499); otherwise it toggles every quarter
            // second.
            if (GameControl.options.noFlicker)
                theRenderer.enabled = Time.timeSinceLevelLoad % 1f > 0.499f;
            else
                theRenderer.enabled = Time.timeSinceLevelLoad % 0.5f > 0.249f;
        }
    }
}
