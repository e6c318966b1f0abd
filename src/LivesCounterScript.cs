using UnityEngine;

public class LivesCounterScript : MonoBehaviour 
{
	// Basically the score counter but for lives I guess?
	public static LivesCounterScript instance;

	tk2dTextMesh textMesh;

	public string prefix;

	void Awake()
	{
		instance = this;
		textMesh = GetComponent<tk2dTextMesh>();
	    UpdateCounter();
	}
	// Pretty much the score counter, but with lives.
	public void UpdateCounter()
    {
            // The lives count is padded to two digits, so 3 shows as "03".
            textMesh.text = prefix + GameControl.playerLives.ToString("00");
    }

}
