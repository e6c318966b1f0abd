/*
 * Shows a localized description of the difficulty highlighted in difficultyMenu, reading
 * currentSelection every frame to pick one of six strings loaded in Start from keys desc_diff1 to
 * desc_diff6.
 */
using UnityEngine;

public class DifficultyDescription : MonoBehaviour
{
    public MenuScript difficultyMenu;

    private tk2dTextMesh textMesh;

    string[] difficultyDescriptions = new string[6];

    void Start()
    {
        textMesh = GetComponent<tk2dTextMesh>();
        for (int i = 0; i < difficultyDescriptions.Length; i++)
        {
            difficultyDescriptions[i] = LocalizedText.strings["desc_diff" + (i + 1).ToString()];
        }
    }

    void Update()
    {
        textMesh.text = difficultyDescriptions[difficultyMenu.currentSelection];
    }
}
