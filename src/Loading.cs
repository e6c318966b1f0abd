using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{ // attach this script to empty GameObject
    public static new string sceneToLoad = "Title";
    public tk2dTextMesh textObject;
    float timer = 0;
    public float speed;
    public bool dontLoadAScene;
    void Start()
    {
        if (!dontLoadAScene)
            StartCoroutine(LoadScene());
    }

    void Update()
    {
        if (Time.timeSinceLevelLoad > 1f)
        {
            // Cycles 0-3 dots, each count held for speed worth of timer. Example: speed 0.5 gives
            // dots = 2 when timer is 1.2.
            int dots = Mathf.FloorToInt((timer % (speed * 4)) / speed);
            textObject.text = LocalizedText.strings["loading"] + new string('.', dots);
            // Timer advances a fixed 1/60 per frame, so the dot speed follows frame rate rather
            // than real time.
            timer += 1f / 60;
        }
        else
            textObject.text = " ";
    }

    IEnumerator LoadScene()
    {
        AsyncOperation loadingScene = SceneManager.LoadSceneAsync(sceneToLoad);
        // Activation is held back; Unity reports progress stopping at 0.9 until activation is
        // allowed, which is why the loop waits for 0.9.
        loadingScene.allowSceneActivation = false;

        while (loadingScene.progress < 0.9f)
        {
            yield return null;
        }
        loadingScene.allowSceneActivation = true;
    }

}
