/*
 * Marks one stage on the map, identified by worldAndStage as (world, stage). On start it reads the
 * completion and perfect flags from GameControl, picks a sprite, and shows a question mark over
 * completed tiles whose upgrade is still missing. Its triggers tell MapCursor which tile the
 * cursor stands on, which the cursor uses for blocking, labels and entering the level.
 */
using UnityEngine;

public class LevelTile : MonoBehaviour
{
    public Vector2 worldAndStage;
    public bool completed, perfect;
    public string nameOfStage; //Only used for AVGN1 levels
    public bool avgn1;
    public string avgn1Scene; //Only used for AVGN1 levels
    public GameObject questionMark;
    public Upgrade upgrade;
    public enum Upgrade { none, powerGlove, proPad, cape, laserScope, superScope }

    void Start()
    {
        // Both components are truncated to ints and used directly as array indices.
        int world = (int)worldAndStage.x, stage = (int)worldAndStage.y;
        //if no story mode, simply don't show the player's progress and don't unlock
        if (!GameControl.demoMode)
        {
            // In demo mode completed and perfect keep their inspector values.
            completed = GameControl.levelsCompleted[world, stage];
            perfect = GameControl.perfectLevels[world, stage];
        }
        if (completed)
        {
            GetComponent<tk2dSprite>().SetSprite(avgn1 ? "level/6" : "level/0");
        }
        // Checked after completed, so the perfect sprite wins; AVGN1 tiles use "level/6" in both
        // cases.
        if (perfect)
        {
            GetComponent<tk2dSprite>().SetSprite(avgn1 ? "level/6" : "level/perfect");
        }

        if (questionMark != null)
        {
            //Hide by defaut because sometimes the child objects are active/inactive on runtime
            questionMark.SetActive(false);

            // The mark appears only for completed tiles whose upgrade flag is still false; none
            // falls to the default case and logs an error.
            if (completed)
            {
                switch (upgrade)
                {
                    case Upgrade.powerGlove:
                        questionMark.SetActive(!GameControl.upgrade_PowerGlove);
                        break;
                    case Upgrade.proPad:
                        questionMark.SetActive(!GameControl.upgrade_ProPad);
                        break;
                    case Upgrade.cape:
                        questionMark.SetActive(!GameControl.upgrade_Cape);
                        break;
                    case Upgrade.laserScope:
                        questionMark.SetActive(!GameControl.upgrade_LaserScope);
                        break;
                    case Upgrade.superScope:
                        questionMark.SetActive(!GameControl.upgrade_SuperScope);
                        break;
                    default: Debug.LogError("No upgrade specified for question mark icon " + transform.parent.gameObject + ": " + gameObject); break;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerEnter2D(Collider2D theCollider)
    {
        if (theCollider.gameObject == MapCursor.instance.gameObject)
        {
            MapCursor.instance.currentLevelTile = this;
        }
    }
    void OnTriggerExit2D(Collider2D theCollider)
    {
        if (theCollider.gameObject == MapCursor.instance.gameObject)
        {
            // Clears only if this tile is still the current one, so leaving an older tile after
            // entering a neighbour does not wipe the newer one.
            if (MapCursor.instance.currentLevelTile == this)
                MapCursor.instance.currentLevelTile = null;
        }
    }
}
