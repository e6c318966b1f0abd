/*
 * Shows or hides one HUD cart icon each frame from GameControl.tempNerdCarts, indexed by the
 * current level's x and y and by this icon's cartNumber, which ranges from 0 to 3.
 */
using UnityEngine;

public class NERDCartsHUD : MonoBehaviour
{
    [Range(0, 3)]
    public int cartNumber;

    private Renderer theRenderer;
    private void Awake()
    {
        theRenderer = GetComponentInChildren<Renderer>();
    }

    void Update()
    {
        theRenderer.enabled = GameControl.tempNerdCarts[(int)GameControl.currentLevel.x, (int)GameControl.currentLevel.y, cartNumber];
    }
}
