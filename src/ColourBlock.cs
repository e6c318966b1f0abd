using UnityEngine;

public class ColourBlock : MonoBehaviour {
	public GameObject colourBlock;
	public Renderer theRenderer;
	
	// Update is called once per frame
	void Update ()
	{
		// Both flags are static, so every block follows whichever switch set them.
		colourBlock.SetActive(ColourSwitch.colourized);
		theRenderer.enabled = ColourSwitch.colourVisible;
	}
}
