/*
 * Shakes the camera when enabled. After half a second of its own lifetime it starts its animator
 * once and shows the defeat line that Critic stored in dialog, and an animation event then removes
 * the object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CriticExit : MonoBehaviour
{
    public Animator anim;
    float timeAlive;
    public static string dialog;

    void OnEnable()
    {
        CameraScript.mainCamera.ScreenShake(0.3f, 30f, 0.75f);
    }

    // Update is called once per frame
    void Update()
    {        
        timeAlive += Time.deltaTime;

        if (timeAlive >= 0.5f && !anim.enabled)
        {
            anim.enabled = true;
            DialogueScript.instance.DisplayText(new Dialogue("FRED", Colors.SlateGray, Colors.DarkSlateGray, dialog));
        }
    }

    // To be called by animator
    public void Destroy()
    {
        Destroy(gameObject);
    }
}
