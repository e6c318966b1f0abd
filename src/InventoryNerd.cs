/*
 * Keeps the inventory screen in step with global progress. Awake and OnEnable register this object
 * as the static instance, and OnEnable shows the pieces already earned. While the parent object is
 * active, Update sets the item icons and their labels every frame from the GameControl upgrade
 * flags and difficulty.
 */
using UnityEngine;

public class InventoryNerd : MonoBehaviour
{
    public GameObject zapper;
    public GameObject glove;
    public GameObject turboPad;
    public GameObject cape;
    public GameObject scouter;
    public GameObject scope;
    public tk2dTextMesh zapperText;
    public tk2dTextMesh gloveText;
    public tk2dTextMesh turboPadText;
    public tk2dTextMesh capeText;
    public tk2dTextMesh scouterText;
    public tk2dTextMesh loafersText;
    public tk2dTextMesh difficultyText;
    public GameObject[] sexforcePieces;

    public static InventoryNerd instance;
    public tk2dSprite zapperSprite;

    /// <summary>
    /// Static, so it lasts across scenes and is read whenever the inventory is enabled.
    /// </summary>
    public static bool gotTutorialPiece = false;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        instance = this;

        // Pieces 1 to 5 are switched on when levelsCompleted[i, 4] is true; this loop only turns
        // them on and never hides them.
        for (int i = 1; i < 6; i++)
        {
            if (GameControl.levelsCompleted[i, 4])
            {
                sexforcePieces[i].SetActive(true);
            }
        }

        // Piece 0 depends on levelsCompleted[0, 0] or gotTutorialPiece, and it is also hidden when
        // neither holds.
        sexforcePieces[0].SetActive((GameControl.levelsCompleted[0, 0] || gotTutorialPiece));
    }

    void Update()
    {
        if (transform.parent.gameObject.activeSelf)
        {
            // The zapper and scope icons never show together: the super scope upgrade replaces the
            // zapper.
            zapper.SetActive(!GameControl.upgrade_SuperScope);
            glove.SetActive(GameControl.upgrade_PowerGlove);
            turboPad.SetActive(GameControl.upgrade_ProPad);
            cape.SetActive(GameControl.upgrade_Cape);
            scouter.SetActive(GameControl.upgrade_LaserScope);
            scope.SetActive(GameControl.upgrade_SuperScope);

            // The sprite name carries the difficulty number, so difficulty 3 gives
            // "inventory/zapper3".
            zapperSprite.SetSprite("inventory/zapper" + GameControl.difficulty);
            zapperText.text = (GameControl.upgrade_SuperScope) ? LocalizedText.strings["inv_scope"] : LocalizedText.strings["inv_zapper"];
            // Items not yet owned are labelled "???".
            gloveText.text = (GameControl.upgrade_PowerGlove) ? LocalizedText.strings["inv_glove"] : "???";
            turboPadText.text = (GameControl.upgrade_ProPad) ? LocalizedText.strings["inv_pad"] : "???";
            capeText.text = (GameControl.upgrade_Cape) ? LocalizedText.strings["inv_cape"] : "???";
            scouterText.text = (GameControl.upgrade_LaserScope) ? LocalizedText.strings["inv_scout"] : "???";
            loafersText.text = (GameControl.upgrade_Loafers) ? LocalizedText.strings["inv_shoes"] : "???";
            difficultyText.text = LocalizedText.strings["inv_diff"] + ": " + GameControl.difficultyNames[GameControl.difficulty];
        }
    }
}
