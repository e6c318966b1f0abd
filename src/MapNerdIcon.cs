/*
 * Each frame, shows the map icon's upgrade overlays only for collected upgrades while the nerd
 * skin is active. It also picks the gun sprite: the super scope if owned, else a gun numbered by
 * difficulty such as "avgn-gun2". With another skin the overlays hide and the gun sprite is left
 * as it was.
 */
using UnityEngine;

public class MapNerdIcon : MonoBehaviour
{

    public tk2dSprite gunSprite;
    public GameObject gloveSprite;
    public GameObject proPadSprite;
    public GameObject capeSprite;
    public GameObject laserScopeSprite;

    // Update is called once per frame
    void Update()
    {
        gloveSprite.SetActive(GameControl.upgrade_PowerGlove && PlayerScript.currentSkin == PlayerScript.Skin.nerd);
        proPadSprite.SetActive(GameControl.upgrade_ProPad && PlayerScript.currentSkin == PlayerScript.Skin.nerd);
        capeSprite.SetActive(GameControl.upgrade_Cape && PlayerScript.currentSkin == PlayerScript.Skin.nerd);
        laserScopeSprite.SetActive(GameControl.upgrade_LaserScope && PlayerScript.currentSkin == PlayerScript.Skin.nerd);

        if (PlayerScript.currentSkin == PlayerScript.Skin.nerd)
        {
            if (GameControl.upgrade_SuperScope)
            {
                gunSprite.SetSprite("avgn-superscope");
            }
            else
            {
                gunSprite.SetSprite("avgn-gun" + GameControl.difficulty.ToString());
            }
        }
    }

}
