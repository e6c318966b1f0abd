/*
 * Shows one option submenu at a time by activating one GameObject from menus and deactivating the
 * others. The current and previous indexes are static, so they outlive this object, and GoBack
 * returns to whichever menu was shown before the last switch. Any second instance destroys itself
 * in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainOptions : MonoBehaviour
{
    public List<GameObject> menus = new List<GameObject>();
    static int currentMenu;
    static int previousMenu;

    public static MainOptions instance;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    void OnEnable()
    {
        // Re-enabling reopens the last menu shown.
        GoToMenu(currentMenu);
    }

    void Update()
    {
        // Keeps the static index valid if menus holds fewer entries than before.
        currentMenu = Mathf.Clamp(currentMenu, 0, menus.Count - 1);
    }

    public void GoToMenu(int menuNumber)
    {
        foreach (GameObject menu in menus)
        {
            menu.SetActive(false);
        }
        // Only one step of history is kept: going from 0 to 2 and then calling GoBack shows 0 and
        // sets previous to 2.
        previousMenu = currentMenu;
        currentMenu = menuNumber;
        menus[currentMenu].SetActive(true);
    }

    public void GoBack()
    {
        GoToMenu(previousMenu);
    }

}
